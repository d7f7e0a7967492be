/*
 * Saves and restores a list of Fallout3Mod entries as an XML file, either from a given path or
 * from a path picked in an open or save dialog that the two selector classes wrap. A PeldazoBackup
 * holds the path, the mod collection and a creation time. Backup writes the whole object to its
 * path. Restore reads a second instance from the file, re-links the mods to their owners, and then
 * takes over that instance's mods and time. Both selectors start in the backup folder from
 * preferences, and the save selector also proposes a name from NewBackupFile.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using GameLib;
using GameLib.Fallout3;
using Peldazo.Preferences;

namespace Peldazo.Backups
{
	/// <summary>
	/// These XmlInclude entries let XmlSerializer write and read these concrete types where a
	/// member is declared with a more general type.
	/// </summary>
	[XmlInclude(typeof(ModConflict<IMod>))]
	[XmlInclude(typeof(ModDependency<IMod>))]
	[XmlInclude(typeof(ModMessage<IMod>))]
	[XmlInclude(typeof(Fallout3Mod))]
	public class PeldazoBackup
	{
        public PeldazoBackup(string file, ModCollection<Fallout3Mod> mods)
        {
            File = file;
            Mods = mods;
            Created = DateTime.Now;
        }
        public PeldazoBackup(string file)
        {
            File = file;
            Created = DateTime.Now;
        }
		/// <summary>
		/// XmlSerializer needs this parameterless constructor; Restore later replaces Created with
		/// the stored value.
		/// </summary>
		public PeldazoBackup()
		{
			Created = DateTime.Now;
		}
		/// <summary>
		/// The dialog is shown at once; File takes the chosen name, or stays blank when the user
		/// cancels.
		/// </summary>
		public PeldazoBackup(OpenBackupSelector openSelector)
		{
            File = openSelector.Show() == DialogResult.OK ? openSelector.Dialog.FileName : "";
			Created = DateTime.Now;
		}
        /// <summary>
        /// The chained constructor shows the dialog first; Mods is assigned afterwards even when
        /// the user cancels.
        /// </summary>
        public PeldazoBackup(OpenBackupSelector openSelector, ModCollection<Fallout3Mod> mods)
            : this(openSelector)
        {
            Mods = mods;
        }
		public PeldazoBackup(SaveBackupSelector saveSelector)
		{
            File = saveSelector.Show() == DialogResult.OK ? saveSelector.Dialog.FileName : "";
			Created = DateTime.Now;
		}
        public PeldazoBackup(SaveBackupSelector saveSelector, ModCollection<Fallout3Mod> mods)
            : this(saveSelector)
        {
            Mods = mods;
        }
		[XmlIgnore]
		public string File { get; set; }
		/// <summary>
		/// Dir and FileName only have getters, so XmlSerializer leaves them out of the file.
		/// </summary>
		public string Dir { get { return Path.GetDirectoryName(File); } }
		public string FileName { get { return Path.GetFileName(File); } }
		/// <summary>
		/// Both accessors go through Mods, so Mods must already be set before this property is
		/// used.
		/// </summary>
		[XmlIgnore]
        public Fallout3Mod[] ModArray
		{
			get { return Mods.ToArray(); }
			set { Mods.FromArray(value); }
		}
		public ModCollection<Fallout3Mod> Mods { get; set; }
		public DateTime Created { get; set; }
		public static string BackupFilter { get { return "XML Backup|*.xml"; } }
		/// <summary>
		/// The target folder is created first; FileMode.Create replaces any existing file, and the
		/// finally block closes the stream even if serialization fails.
		/// </summary>
		public void Backup(string toFile)
		{
			XmlSerializer serializer = new XmlSerializer(GetType());
			Directory.CreateDirectory(Path.GetDirectoryName(toFile));
			FileStream fstream = new FileStream(toFile, FileMode.Create);
			try
			{
				serializer.Serialize(fstream, this);
			}
			finally
			{
				fstream.Close();
			}
		}
		public void Backup()
		{
			Backup(File);
		}
		/// <summary>
		/// With BackupAppendDate on, a BackupFile of "mods.xml" becomes "mods" + yyyy-MM-dd + "-" +
		/// HH-mm-ss + ".xml", because "d" and "t" use the short patterns set below. The dashes keep
		/// characters such as ':' out of the file name.
		/// </summary>
		public static string NewBackupFile()
		{
			var backupDir = PeldazoPreferences.Default.BackupPreferences.BackupDir;
			var backupFile = PeldazoPreferences.Default.BackupPreferences.BackupFile;
			if(PeldazoPreferences.Default.BackupPreferences.BackupAppendDate)
			{
				var dateFormat = new DateTimeFormatInfo();
                dateFormat.ShortDatePattern = "yyyy-MM-dd";
				dateFormat.ShortTimePattern = "HH-mm-ss";
				DateTime now = DateTime.Now;
				return backupDir + @"\" + Path.GetFileNameWithoutExtension(backupFile) +
					now.ToString("d", dateFormat) + "-" + now.ToString("t", dateFormat) +
					Path.GetExtension(backupFile);
				}
			return backupDir + @"\" + backupFile;
		}
		/// <summary>
		/// The file is read into a separate instance, so this object changes only after
		/// deserialization succeeds. Prohibiting DTDs and clearing the resolver keeps the reader
		/// from expanding or fetching external entities.
		/// </summary>
		public int Restore(string fromFile)
		{
            XmlSerializer serializer = new XmlSerializer(GetType());
			FileStream fstream = new FileStream(fromFile, FileMode.Open);
            var game = PeldazoPreferences.Default.AppPreferences.Game;
            int restored = 0;
			try
			{
				var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
				var backup = (PeldazoBackup) serializer.Deserialize(XmlReader.Create(fstream, readerSettings)); 
                // File is marked XmlIgnore, so it is set to the path that was read.
                File = fromFile;
                Created = backup.Created;
                // Each mod gets the current game as its owner, and each conflict, dependency and
                // message is pointed back at its mod before Mods is replaced.
                foreach(Fallout3Mod mod in backup.Mods)
                {
                    mod.Owner = game;
                    foreach(ModConflict<Fallout3Mod> conflict in mod.Conflicts)
                        conflict.Owner = mod;
                    foreach(ModDependency<Fallout3Mod> dependency in mod.Dependencies)
                        dependency.Owner = mod;
                    foreach(ModMessage<Fallout3Mod> message in mod.Messages)
                        message.Owner = mod;
                }
                Mods = backup.Mods;
			    // The return value is the number of mods read, and 0 when the file holds none.
			    restored = Mods.Count;
			}
			finally
			{
				fstream.Close();
			}
		    return restored;
		}
		public int Restore()
		{
			return Restore(File);	
		}
	}
	/// <summary>
	/// Sets up the dialog at construction. Because CheckFileExists is true, the dialog returns OK
	/// only for an existing file.
	/// </summary>
	public class OpenBackupSelector
	{
		public OpenBackupSelector()
		{
            Dialog = new OpenFileDialog();
			SetDefaults();
		}
		public OpenBackupSelector(IWin32Window parent)
		{
            Dialog = new OpenFileDialog();
			Parent = parent;
			SetDefaults();
		}
		public OpenBackupSelector(OpenFileDialog dialog)
		{
			Dialog = dialog;
			SetDefaults();
		}
		public OpenFileDialog Dialog { get; private set; }
		public IWin32Window Parent { get; set; }
		/// <summary>
		/// Reads and writes the dialog's own FileName, so a value set here becomes the dialog's
		/// starting name.
		/// </summary>
		public string BackupFile { get { return Dialog.FileName; } set { Dialog.FileName = value; } }

		public void SetDefaults()
		{
			Dialog.InitialDirectory = PeldazoPreferences.Default.BackupPreferences.BackupDir;
			Dialog.Filter = PeldazoBackup.BackupFilter;
			Dialog.Title = "Restore Backup";
			Dialog.DefaultExt = ".xml";
            Dialog.CheckFileExists = true;
		}
		public DialogResult Show()
		{
			return Dialog.ShowDialog(Parent);	
		}
	}
	/// <summary>
	/// Only the parameterless constructor creates the backup folder before the dialog is set up.
	/// SetDefaults proposes a name from NewBackupFile, so any date in that name is the one at
	/// construction time.
	/// </summary>
	public class SaveBackupSelector
	{
		public SaveBackupSelector()
		{
		    CreateDir();
            Dialog = new SaveFileDialog();
			SetDefaults();
		}
	    private void CreateDir()
	    {
	        var backupDir = PeldazoPreferences.Default.BackupPreferences.BackupDir;
	        if (!Directory.Exists(backupDir))
	        {
	            Directory.CreateDirectory(backupDir);
	        }
	    }
	    public SaveBackupSelector(IWin32Window parent)
		{
		    Dialog = new SaveFileDialog();
			Parent = parent;
			SetDefaults();
		}
		public SaveBackupSelector(SaveFileDialog dialog)
		{
			Dialog = dialog;
			SetDefaults();
		}
		public SaveFileDialog Dialog { get; private set; }
		public IWin32Window Parent { get; set; }
		public string BackupFile { get { return Dialog.FileName; } set { Dialog.FileName = value; } }

		public void SetDefaults()
		{
			Dialog.InitialDirectory = PeldazoPreferences.Default.BackupPreferences.BackupDir;
            Dialog.FileName = Path.GetFileName(PeldazoBackup.NewBackupFile());
			Dialog.Filter = PeldazoBackup.BackupFilter;
			Dialog.Title = "Save Backup";
			Dialog.DefaultExt = ".xml";
		}
		public DialogResult Show()
		{
			return Dialog.ShowDialog(Parent);	
		}
        public void something()
        { }
	}
}
