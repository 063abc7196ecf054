/*
 * Keeps window placement settings and stores them as XML. Load reads a file into a temporary
 * instance and copies its settings onto this one. Save writes this instance back to the path that
 * Load remembered.
 */
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Drawing;

namespace OpenGlSecondaryMonitorTest
{
    public class Config
    {
        private string mPath = "";

        public Point LastWindowLocation { get; set; } = new Point(10, 10);
        public Size LastWindowSize { get; set; } = new Size(1024, 768);
        public bool WindowMaximized { get; set; } = false;

        public void Load(string path)
        {
            try
            {
                // The path is stored before the file is opened, so if the file is missing and the
                // defaults stay, a later Save still creates it here.
                mPath = path;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Config));
                using (FileStream fileStream = new FileStream(path, FileMode.Open))
                {
                    Config config = (Config)xmlSerializer.Deserialize(fileStream);
                    foreach (PropertyInfo pi in GetType().GetProperties())
                    {
                        // Only writable properties without XmlIgnore are copied. Values absent
                        // from the file come back as the property initializer defaults.
                        if (pi.CanWrite && pi.GetCustomAttributes(typeof(XmlIgnoreAttribute), false).Length == 0)
                            pi.SetValue(this, pi.GetValue(config, null), null);
                    }
                }
            }
            catch (FileNotFoundException) { }
        }

        public void Save()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Config));
            StreamWriter writer = new StreamWriter(mPath);
            xmlSerializer.Serialize(writer, this);
            writer.Close();
        }
    }
}
