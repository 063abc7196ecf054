/*
 * Runs the same window tests against each of the three programs, which are referenced through the
 * extern aliases Test, Test2 and Test3 and started through their Program.CreateMainForm. Each test
 * instance gets its own temporary directory whose config.xml a test writes, leaves absent or
 * truncates before starting a program, and which Dispose deletes. Show starts a form, shows it and
 * pumps events so the window is laid out and painted before any assertion. AssertOutline checks
 * the GL drawing by copying screen pixels around chosen points of the control.
 */
extern alias Test;
extern alias Test2;
extern alias Test3;

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// One X display serves every window.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OpenGlSecondaryMonitorTest.Tests {
    /// <summary>
    /// Each program's window, started as its Program starts it, under the X display (Xvfb) that the tests run on.
    /// </summary>
    public class MainFormTests : IDisposable {
        /// <summary>
        /// The names double as the keys of the switch in Start, where any name other than "Test"
        /// and "Test 2" starts the third program.
        /// </summary>
        public static readonly TheoryData<string> Programs = new TheoryData<string> { "Test", "Test 2", "Test 3" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh directory and never
        /// sees another test's config.xml.
        /// </summary>
        private readonly string mDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        private string ConfigPath => Path.Combine(mDirectory, "config.xml");

        public void Dispose() {
            Directory.Delete(mDirectory, true);
        }

        [Theory, MemberData(nameof(Programs))]
        public void StartsWhereConfigSays(string program) {
            WriteConfig("<LastWindowLocation><X>120</X><Y>80</Y></LastWindowLocation><LastWindowSize><Width>500</Width><Height>400</Height></LastWindowSize>");
            Form form = Show(program);
            Assert.Equal(new Point(120, 80), form.Location);
            Assert.Equal(new Size(500, 400), form.Size);
            form.Close();
        }

        [Theory, MemberData(nameof(Programs))]
        public void StartsAtDefaultsWithoutConfig(string program) {
            // No config.xml is written here, so the form is expected to fall back to 10,10 and
            // 1024×768.
            Form form = Show(program);
            Assert.Equal(new Point(10, 10), form.Location);
            Assert.Equal(new Size(1024, 768), form.Size);
            form.Close();
        }

        [Theory, MemberData(nameof(Programs))]
        public void ClosingRemembersTheMovedAndResizedWindow(string program) {
            Form form = Show(program);
            form.Location = new Point(200, 150);
            form.Size = new Size(640, 480);
            // Pumping lets the move and resize take effect before Close, so the values saved on
            // closing are the new ones.
            Pump();
            form.Close();

            XmlDocument saved = new XmlDocument();
            saved.Load(ConfigPath);
            // The saved file has a Config root, and the form was never maximized, so
            // WindowMaximized must read false.
            Assert.Equal(new[] { "200", "150", "640", "480", "false" },
                new[] { "LastWindowLocation/X", "LastWindowLocation/Y", "LastWindowSize/Width", "LastWindowSize/Height", "WindowMaximized" }
                    .Select(name => saved.SelectSingleNode("/Config/" + name).InnerText));
        }

        [Theory, MemberData(nameof(Programs))]
        public void MalformedConfigStopsTheStart(string program) {
            File.WriteAllText(ConfigPath, "<Config><LastWindowLocation>");
            // The truncated XML is expected to fail inside CreateMainForm, before any window is
            // shown.
            Assert.Throws<InvalidOperationException>(() => Start(program));
        }

        [Theory, MemberData(nameof(Programs))]
        public void PaintsTheOutlineFittedToTheWindow(string program) {
            WriteConfig("<LastWindowLocation><X>40</X><Y>30</Y></LastWindowLocation><LastWindowSize><Width>600</Width><Height>450</Height></LastWindowSize>");
            Form form = Show(program);
            AssertOutline(program, form);

            // A portrait size checks that the outline refits instead of keeping the 600×450 shape;
            // the pump also covers the control's extra repaint after a resize.
            form.Size = new Size(420, 600);
            Pump();
            AssertOutline(program, form);
            form.Close();
        }

        /// <summary>
        /// Red on the outline's edges, black inside it: the outline spans the 0.1–0.9 square, bottom up.
        /// Test 3 draws an open "^", without the base line.
        /// </summary>
        private static void AssertOutline(string program, Form form) {
            Control gl = form.Controls["TaoMain"];
            Size size = gl.ClientSize;
            Point origin = gl.PointToScreen(Point.Empty);
            // around samples a 5×5 block centred on a point given as fractions of the control,
            // with y counted from the bottom: at width 600, x 0.5 gives columns 298 to 302.
            Func<double, double, Color[]> around = (x, y) => {
                using (Bitmap bitmap = new Bitmap(5, 5)) {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        graphics.CopyFromScreen(origin.X + (int)(x * size.Width) - 2, origin.Y + (int)((1 - y) * size.Height) - 2, 0, 0, bitmap.Size);
                    return Enumerable.Range(0, 25).Select(i => bitmap.GetPixel(i % 5, i / 5)).ToArray();
                }
            };
            // Loose thresholds accept dimmed or blended red at the edges, not only pure red.
            Predicate<Color> red = color => color.R > 128 && color.G < 64 && color.B < 64;
            Action<Color> black = color => Assert.Equal(Color.Black.ToArgb(), color.ToArgb());

            Assert.Contains(around(0.5, 0.9), red);
            // If the sides run from the base corners at 0.1 up to the apex at (0.5, 0.9), they
            // cross y 0.5 at x 0.3 and x 0.7.
            Assert.Contains(around(0.3, 0.5), red);
            Assert.Contains(around(0.7, 0.5), red);
            // The interior must stay black, so a filled shape fails here.
            Assert.All(around(0.5, 0.4), black);
            if (program == "Test 3")
                Assert.All(around(0.5, 0.1), black);
            else
                Assert.Contains(around(0.5, 0.1), red);
        }

        private void WriteConfig(string properties) {
            File.WriteAllText(ConfigPath, "<Config>" + properties + "</Config>");
        }

        private Form Start(string program) {
            switch (program) {
                case "Test":
                    return Test::OpenGlSecondaryMonitorTest.Program.CreateMainForm(ConfigPath);
                case "Test 2":
                    return Test2::OpenGlSecondaryMonitorTest.Program.CreateMainForm(ConfigPath);
                default:
                    return Test3::OpenGlSecondaryMonitorTest.Program.CreateMainForm(ConfigPath);
            }
        }

        private Form Show(string program) {
            Form form = Start(program);
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Handles the window's events for a while, as Application.Run would.
        /// </summary>
        private static void Pump() {
            // Twenty rounds of 25 ms give the X server about half a second to deliver and paint.
            for (int i = 0; i < 20; i++) {
                Application.DoEvents();
                Thread.Sleep(25);
            }
        }
    }
}
