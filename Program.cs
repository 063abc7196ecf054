using System;
using System.IO;
using System.Windows.Forms;

namespace OpenGlSecondaryMonitorTest {
    /// <summary>
    /// The start of each of the three programs: loads config.xml from beside the program and shows the main window.
    /// </summary>
    public static class Program {
        [STAThread]
        static void Main() {
            // config.xml is looked for beside the program, not in the working directory; without
            // the file the window starts at the Config defaults.
            Application.Run(CreateMainForm(Path.Combine(Application.StartupPath, "config.xml")));
        }

        public static MainForm CreateMainForm(string configPath) {
            Config config = new Config();
            config.Load(configPath);
            return new MainForm(config);
        }
    }
}
