/*
 * Adapts the generic game model to Fallout 3. The install and data directories come from the
 * registry's Installed Path value. The active list is read from and written to plugins.txt under
 * local application data. Installed mods are the .esm and .esp files in the Data folder.
 * Construction fills both collections, installed first and active second, and each import does
 * nothing when no install path is found. Load order on disk is carried by file modification times:
 * ImportInstalledMods sorts by them, and ExportInstalledMods writes them back at fixed steps.
 */
using System;
using System.IO;

using Microsoft.Win32;

namespace GameLib.Fallout3
{
    /// <summary>
    /// Represents Fallout 3, in which mods are named plugins.
    /// </summary>
    [Serializable]
    public class Fallout3Game : AbstractGame<Fallout3Mod>
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public Fallout3Game()
        {
            // Each import is skipped unless IsInstalled finds a game directory, so on a machine
            // without the registry entry neither collection is filled here.
            ImportInstalledMods();
            ImportActiveMods();
        }

        /// <summary>
        /// Gets the name of the plugins file in %LOCALAPPDATA%.
        /// </summary>
        public static string PluginsFile
        {
            get
            {
                // The path is built by string concatenation with a backslash, so it is
                // Windows-style and does not depend on whether the game is installed.
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Fallout3\plugins.txt";
            }
        }

        /// <inheritdoc />
        public override string Id
        {
            // Like every setter in this class, this one rejects assignment, because each value is
            // either fixed or derived from the registry.
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return "Fallout3";
            }
        }

        /// <inheritdoc />
        public override string Title
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return "Fallout 3";
            }
        }

        /// <inheritdoc />
        public override string GameDir
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                string key = null;
                // A 64-bit process reads the Wow6432Node view, which holds the entries written by
                // 32-bit programs. A 4-byte pointer means a 32-bit process, which reads the plain
                // path.
                if (IntPtr.Size == 8)
                {
                    key = @"SOFTWARE\Wow6432Node\Bethesda Softworks\Fallout3";
                }
                else if (IntPtr.Size == 4)
                {
                    key = @"SOFTWARE\Bethesda Softworks\Fallout3";
                }

                using (var registryKey = Registry.LocalMachine.OpenSubKey(key))
                {
                    // A missing key gives an empty string, and a missing value gives null from the
                    // cast. The registry is read again on every access, including reads through
                    // BinDir, DataDir and ModDir.
                    if (registryKey == null)
                    {
                        return string.Empty;
                    }
                    return (string)registryKey.GetValue("Installed Path");
                }
            }
        }

        /// <inheritdoc />
        public override string BinDir
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return GameDir;
            }
        }

        /// <inheritdoc />
        public override string DataDir
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                // Combine adds the directory separator when the registry path lacks one.
                return Path.Combine(GameDir, "Data");
            }
        }

        /// <inheritdoc />
        public override string ModDir
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return DataDir;
            }
        }

        /// <inheritdoc />
        public override string Exe
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return "Fallout3.exe";
            }
        }

        /// <inheritdoc />
        public override string ConfigFile
        {
            set
            {
                throw new NotSupportedException();
            }
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\My Games\Fallout3\FALLOUT.INI";
            }
        }

        /// <inheritdoc />
        public override void ExportActiveMods()
        {
            ActiveMods.Export(PluginsFile, true);
            OnGameChanged(new GameChangedEventArgs(GameChangeType.ActiveModsExported));
        }

        /// <inheritdoc />
        public override void ExportInstalledMods()
        {
            // Uses the fixed start date and 300000 ms, which is five minutes, between mods. Three
            // existing files would get the start time, the start plus 5 minutes, and the start
            // plus 10 minutes.
            ExportInstalledMods(new DateTime(2007, 1, 1), 300000);
        }

        /// <summary>
        /// Exports installed mods using specified parameters.
        /// </summary>
        /// <param name="startDate">Load date of the first mod.</param>
        /// <param name="increment">Amount of ms between each mod.</param>
        public void ExportInstalledMods(DateTime startDate, int increment)
        {
            ExportInstalledMods(startDate, increment, ModDir);
        }

        /// <summary>
        /// Exports installed mods using specified parameters.
        /// </summary>
        /// <param name="startDate">Load date of the first mod.</param>
        /// <param name="increment">Amount of ms between each mod.</param>
        /// <param name="dir">Directory in which mods are located.</param>
        public void ExportInstalledMods(DateTime startDate, int increment, string dir)
        {
            // Walks InstalledMods in collection order, so the stamped times reproduce that order
            // when ImportInstalledMods later sorts by modification time.
            var date = startDate;
            foreach (var mod in InstalledMods)
            {
                string file;
                // File takes precedence, and Id is the fallback name when File is null or empty.
                if (!string.IsNullOrEmpty(mod.File))
                {
                    file = mod.File;
                }
                else
                {
                    file = mod.Id;
                }

                // A relative name is joined to dir with a backslash. With a null or empty dir, the
                // name stays relative and resolves against the current directory.
                if (!Path.IsPathRooted(file))
                {
                    if (!string.IsNullOrEmpty(dir))
                    {
                        file = dir + @"\" + file;
                    }
                }
                // A missing file is skipped without advancing the date. For mods A, B (missing)
                // and C, A gets the start time and C gets the start plus one increment.
                if (File.Exists(file))
                {
                    File.SetLastWriteTime(file, date);
                    date = date.AddMilliseconds(increment);
                }
            }
            OnGameChanged(new GameChangedEventArgs(GameChangeType.InstalledModsExported));
        }

        /// <inheritdoc />
        public override void ImportActiveMods()
        {
            if (IsInstalled())
            {
                // Holding the lock across Clear and Import means another thread that locks the
                // collection never sees it empty midway.
                lock (ActiveMods)
                {
                    ActiveMods.Clear();
                    ActiveMods.Import(PluginsFile);
                }
                OnGameChanged(new GameChangedEventArgs(GameChangeType.ActiveModsReset));
            }
        }

        /// <inheritdoc />
        public override void ImportInstalledMods()
        {
            if (IsInstalled())
            {
                lock (InstalledMods)
                {
                    InstalledMods.Clear();
                    // Masters (*.esm) are loaded first, ordered by modification time.
                    InstalledMods.Import(ModDir, @"*.esm", SortType.TimeModified);
                    // Plugins are sorted on their own and appended, so no plugin goes ahead of a
                    // master.
                    var plugins = new ModCollection<Fallout3Mod>(this);
                    plugins.Import(ModDir, @"*.esp", SortType.TimeModified);
                    foreach (var plugin in plugins)
                        InstalledMods.Add(plugin);
                }
                OnGameChanged(new GameChangedEventArgs(GameChangeType.InstalledModsReset));
            }
        }

        /// <inheritdoc />
        public override void EnableMod(Fallout3Mod theMod)
        {
            // Work happens only on a state change, so enabling an already active mod neither
            // duplicates it nor rewrites the file.
            if (!IsActive(theMod))
            {
                ActiveMods.Add(theMod);
                // ExportActiveMods raises its own ActiveModsExported event, so listeners receive
                // that event before ModEnabled.
                ExportActiveMods();
                OnGameChanged(new GameChangedEventArgs(GameChangeType.ModEnabled, theMod));
            }
        }

        /// <inheritdoc />
        public override void DisableMod(Fallout3Mod theMod)
        {
            if (IsActive(theMod))
            {
                ActiveMods.RemoveMod(theMod);
                // The file is exported before the ModDisabled event is raised, so handlers see the
                // updated file.
                ExportActiveMods();
                OnGameChanged(new GameChangedEventArgs(GameChangeType.ModDisabled, theMod));
            }
        }

        /// <inheritdoc />
        public override bool IsInstalled()
        {
            // This check gates both imports. An empty or null GameDir, from a missing registry key
            // or value, counts as not installed.
            if (string.IsNullOrEmpty(GameDir))
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public override Fallout3Mod CreateMod()
        {
            // The new mod is owned by this game but is not added to either collection.
            return new Fallout3Mod(this);
        }
    }
}
