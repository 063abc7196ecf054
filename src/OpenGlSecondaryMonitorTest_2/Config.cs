/*
 * Keeps the window placement in an XML file. Load deserializes the file into a temporary Config
 * and copies its writable, non-ignored public properties onto this instance. Save writes them back
 * to the same path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace OpenGlSecondaryMonitorTest {
	public class Config {
		private String mPath = "";

		public Config() {}
		
		public void Load(String path) {
			try {
				// The path is stored before opening, so Save can still create the file when it is
				// missing.
				mPath = path;
				
				XmlSerializer s = new XmlSerializer(typeof(Config));
				using(FileStream f = new FileStream(path, FileMode.Open)) {
					Config t = (Config)s.Deserialize(f);
					foreach(var p in this.GetType().GetProperties()) {
						// Only serialized properties are copied; the private path field stays as
						// set above.
						if(p.CanWrite && p.GetCustomAttributes(typeof(System.Xml.Serialization.XmlIgnoreAttribute), false).Length == 0) {
							p.SetValue(this, p.GetValue(t, null), null);
						}
					}
				}
			} catch(FileNotFoundException) {
				// launch without config settings
			}
		}
		
		public void Save() {
			XmlSerializer s = new XmlSerializer(typeof(Config));
			StreamWriter f = new StreamWriter(mPath);
			s.Serialize(f, this);
			f.Close();
		}
		
		public Point LastWindowLocation { get; set; } = new Point(10, 10);
		public Size LastWindowSize { get; set; } = new Size(1024, 768);
		public Boolean WindowMaximized { get; set; } = false;
	}
}
