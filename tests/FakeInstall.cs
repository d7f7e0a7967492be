/*
 * Builds a fake Fallout 3 install in the folder that holds the Mono registry. The static
 * constructor, run once, points the game's registry value at it, lays out the files and sets the
 * preferences' AppDir to it. Reset lays everything out again and makes the game reread its
 * installed and active mods. The assembly attribute turns off parallel test runs because every
 * test shares these folders, the registry and the preferences.
 */
using System;
using System.IO;
using GameLib.Fallout3;
using Microsoft.Win32;
using Peldazo.Preferences;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Peldazo.Tests
{
    /// <summary>
    /// A Fallout 3 install faked in a temp folder: the registry value, a Data folder of plugins with
    /// chosen write times, plugins.txt, and an AppDir holding templates. Reset lays it out anew.
    /// </summary>
    public static class FakeInstall
    {
        /// <summary>
        /// The parent of MONO_REGISTRY_PATH, which test.runsettings sets before Mono first reads
        /// the registry.
        /// </summary>
        public static readonly string Root = Path.GetDirectoryName(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"));

        /// <summary>
        /// Beta.esp carries one rule of each kind: a conflict on "alpha", a dependency on
        /// Anchorage.esm, a message on "Fallout3", and an ifMissing message about a plugin that is
        /// never laid out.
        /// </summary>
        public const string DefaultTemplate =
            "<mods type=\"mods\" format=\"1\">" +
            "<mod id=\"Fallout3.esm\" title=\"Fallout 3\" />" +
            "<mod id=\"Alpha.esp\" title=\"Alpha Mod\" requiresFose=\"1\" />" +
            "<mod id=\"Beta.esp\" title=\"Beta Mod\">" +
            "<conflicts><conflict filePattern=\"alpha\">Alpha breaks Beta</conflict></conflicts>" +
            "<dependencies><dependency filePattern=\"Anchorage.esm\">Needs Anchorage</dependency></dependencies>" +
            "<messages><message filePattern=\"Fallout3\">Hello</message>" +
            "<message filePattern=\"Missing.esp\" ifMissing=\"1\">Missing is not there</message></messages>" +
            "</mod></mods>";

        /// <summary>
        /// Gives Beta.esp a different title and lists Early.esp, which Default.xml leaves out.
        /// </summary>
        public const string OtherTemplate =
            "<mods type=\"mods\" format=\"1\"><mod id=\"Beta.esp\" title=\"Other Beta\" /><mod id=\"Early.esp\" /></mods>";

        static FakeInstall()
        {
            // A 64-bit process, with 8-byte pointers, writes under Wow6432Node, the view that
            // 32-bit programs see on 64-bit Windows.
            string key = IntPtr.Size == 8 ? @"SOFTWARE\Wow6432Node\Bethesda Softworks\Fallout3" : @"SOFTWARE\Bethesda Softworks\Fallout3";
            using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(key))
            {
                // The install path is Root/game, so its Data folder is DataDir.
                registryKey.SetValue("Installed Path", Path.Combine(Root, "game"));
            }
            LayOut();
            PeldazoPreferences.Default.AppPreferences.AppDir = AppDir;
        }

        public static string DataDir { get { return Path.Combine(Root, "game", "Data"); } }
        public static string AppDir { get { return Path.Combine(Root, "app"); } }
        public static string TemplateDir { get { return Path.Combine(AppDir, "templates"); } }
        public static string PluginsTxt { get { return Path.Combine(Root, "local", "Fallout3", "plugins.txt"); } }
        /// <summary>
        /// Read through the preferences on each access rather than cached here.
        /// </summary>
        public static Fallout3Game Game { get { return PeldazoPreferences.Default.AppPreferences.Game; } }

        /// <summary>
        /// Masters Fallout3.esm, Anchorage.esm; plugins Early.esp (older than every master),
        /// Beta.esp, Alpha.esp; Fallout3.esm and Beta.esp active.
        /// </summary>
        public static void Reset()
        {
            LayOut();
            // Both imports run after LayOut, so they see the freshly written files.
            Game.ImportInstalledMods();
            Game.ImportActiveMods();
        }

        private static void LayOut()
        {
            // Each folder is deleted with its contents and made again empty, so files from an
            // earlier test, such as a backup, never carry over; this also recreates the backups
            // folder after a test deletes it.
            foreach (string dir in new[] { DataDir, TemplateDir, Path.Combine(AppDir, "backups"), Path.GetDirectoryName(PluginsTxt) })
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
            }
            Plugin("Fallout3.esm", new DateTime(2008, 1, 1));
            Plugin("Anchorage.esm", new DateTime(2008, 1, 3));
            Plugin("Early.esp", new DateTime(2007, 6, 1));
            Plugin("Beta.esp", new DateTime(2008, 1, 4));
            Plugin("Alpha.esp", new DateTime(2008, 1, 5));
            // Lines are separated by CRLF, with no newline after the last one.
            File.WriteAllText(PluginsTxt, "Fallout3.esm\r\nBeta.esp");
            File.WriteAllText(Path.Combine(TemplateDir, "Default.xml"), DefaultTemplate);
            File.WriteAllText(Path.Combine(TemplateDir, "Other.xml"), OtherTemplate);
        }

        private static void Plugin(string name, DateTime time)
        {
            string file = Path.Combine(DataDir, name);
            // Each file's content is just its name; the write time is set after writing because
            // writing the file would replace it.
            File.WriteAllText(file, name);
            File.SetLastWriteTime(file, time);
        }
    }
}
