using System.Linq;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;

namespace OpenGlSecondaryMonitorTest {
    /// <summary>
    /// A simple object that uses XML serialization to read and write
    /// application settings. Whenever you need to add a new global setting
    /// to the program, simply add it to this class, and both the Load()
    /// and Save() functions will handle the rest. You can provide a
    /// default value for the new property by simply assigning a value to it
    /// after it's declared.
    /// Properties that you don't want to be saved to / read from the config.xml
    /// file can be given an XmlIgnore attribute so they will be ignored by
    /// the serialzer.
    /// </summary>
    public class Config {
        private string mPath = "";

        /// <summary>
        /// The location of the main window before it was closed or last moved.
        /// </summary>
        public Point LastWindowLocation { get; set; } = new Point(10, 10);
        /// <summary>
        /// The size of the main window before it was closed or last resized.
        /// </summary>
        public Size LastWindowSize { get; set; } = new Size(1024, 768);
        /// <summary>
        /// Was the main window in the maximized state before it was closed?
        /// </summary>
        public bool WindowMaximized { get; set; } = false;

        /// <summary>
        /// Read the application config file into memory when a file path is passed in.
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path) {
            try {
                // The path is stored before opening, so Save writes to it even when the file does
                // not exist yet.
                mPath = path;

                XmlSerializer serializer = new XmlSerializer(GetType());
                // A missing file throws FileNotFoundException, which leaves every setting at its
                // default.
                using (FileStream file = new FileStream(path, FileMode.Open)) {
                    // Settings missing from the file keep their initializer defaults in the loaded
                    // instance.
                    Config loaded = (Config)serializer.Deserialize(file);

                    //cycle through each of this object's properties, and assign it the value should properly be there.
                    foreach (var prop in GetType().GetProperties()) {
                        // Read-only and XmlIgnore properties are skipped because the file never
                        // supplies them, so copying them from the loaded instance would overwrite
                        // current values with its defaults.
                        if (prop.CanWrite && prop.GetCustomAttributes(typeof(XmlIgnoreAttribute), false).Length == 0) {
                            // XmlSerializer always builds a new object, so its values are copied
                            // onto this instance instead.
                            prop.SetValue(this, prop.GetValue(loaded, null), null);
                        }
                    }
                }
            } catch (FileNotFoundException) {
                //any other exceptions will just propagate back up.
            }
        }

        /// <summary>
        /// Save the in-memory existing config settings to the file path specified in the load call.
        /// </summary>
        public void Save() {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            StreamWriter writer = new StreamWriter(mPath);
            serializer.Serialize(writer, this);
            writer.Close();
        }

    }


}
