/*
 * Logging settings stored in the node, with the folder resolved against AppDir whenever it is
 * read.
 */
using System.IO;
using Nap;

namespace Peldazo.Preferences
{
	public class LogPreferences : AbstractPreferencesNode
	{
        /// <summary>
        /// Keeps the log values under the given node, so they last from one start to the next.
        /// </summary>
        public LogPreferences(IPreferencesNode preferencesNode)
        {
            node = preferencesNode;
        }

		public bool EnableLog {
            get { return node.GetBoolean("enable", true); }
            set { node.set_Value("enable", value); }
		}

		public string LogDir {
            get
            {
				// For example, the default "logs" with AppDir C:\App yields C:\App\logs, while a
				// rooted stored value is returned as it is.
				string dir = node.GetString("dir", "logs");
				if (!Path.IsPathRooted (dir))
				    dir = PeldazoPreferences.Default.AppPreferences.AppDir + "\\" + dir;
                return dir;
                    
            }
            set { node.set_Value("dir", value); }
		}

		public string LogFile {
            get { return node.GetString("file", "log.txt"); }
            set { node.set_Value("file", value); }
		}

        public int LogSizeLimit {
            // The defaults are 10240 for the size limit and 10 for the rotation limit. This class
            // only stores and returns the numbers and checks no range, so zero or negative values
            // pass through.
            get { return node.GetInt32("sizeLimit", 10240); }
			set { node.set_Value("sizeLimit", value); }
		}

        public int LogRotationLimit {
            get { return node.GetInt32("rotationLimit", 10); }
            set { node.set_Value("rotationLimit", value); }
		}
	}
}
