/*
 * Backup settings read from and written straight to the node, with each getter passing its own
 * default.
 */
using System.IO;
using Nap;

namespace Peldazo.Preferences
{
	public class BackupPreferences : AbstractPreferencesNode
	{
		/// <summary>
		/// Keeps the backup values under the given node, so they last from one start to the next.
		/// </summary>
		public BackupPreferences(IPreferencesNode preferencesNode)
        {
            node = preferencesNode;
        }

		public bool AutoBackupOnSort
		{
			get { return this.node.GetBoolean("autoBackupOnSort", true); }
			set { this.node.set_Value("autoBackupOnSort", value); }
		}

		public string BackupDir
		{
			get
			{
				// A relative dir, including the default "backups", is joined to AppDir on every
				// read, so it follows later AppDir changes; the setter stores the raw value.
				string dir = node.GetString("dir", "backups");
				if (!Path.IsPathRooted(dir))
				    dir = PeldazoPreferences.Default.AppPreferences.AppDir + "\\" + dir;
                return dir;
			}
			set { this.node.set_Value("dir", value); }
		}

		public string BackupFile
		{
			get { return this.node.GetString("file", "backup.xml"); }
			set { this.node.set_Value("file", value); }
		}

		public bool BackupAppendDate
		{
			get { return this.node.GetBoolean("appendDate", true); }
			set	{ this.node.set_Value("appendDate", value); }
		}
	}
}
