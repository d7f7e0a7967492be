/*
 * Checks the shared preferences object: defaults, folders that resolve against the app folder,
 * change events, and persistence across a new Prefs instance. It also covers per-mod preferences
 * kept in their own XML file. This class does not reset the fake install, so the test that changes
 * preferences restores each value it sets in a finally block to keep the defaults test valid.
 */
using System.Drawing;
using System.IO;
using GameLib;
using Peldazo.Preferences;
using Xunit;

namespace Peldazo.Tests
{
    public class PreferencesTests
    {
        /// <summary>
        /// Every fact goes through the same default instance, so a value set in one fact is seen by
        /// the others.
        /// </summary>
        private static Prefs Prefs { get { return PeldazoPreferences.Default; } }

        [Fact]
        public void DefaultsAndFoldersRelativeToAppDir()
        {
            Assert.Equal("backup.xml", Prefs.BackupPreferences.BackupFile);
            Assert.True(Prefs.BackupPreferences.AutoBackupOnSort);
            Assert.Equal("Default.xml", Prefs.TemplatePreferences.TemplateFile);
            Assert.Equal(10240, Prefs.LogPreferences.LogSizeLimit);
            Assert.Equal(Color.FromArgb(248, 131, 121), Prefs.GuiPreferences.ConflictBackColor);
            Assert.Equal(FakeInstall.AppDir + "\\templates", Prefs.TemplatePreferences.TemplateDir);
            Assert.Equal(FakeInstall.AppDir + "\\backups", Prefs.BackupPreferences.BackupDir);
            // Relative folder settings read back joined to the app folder with a backslash, so the
            // stored "logs" becomes the app folder plus \logs.
            Assert.Equal(FakeInstall.AppDir + "\\logs", Prefs.LogPreferences.LogDir);
        }

        [Fact]
        public void ChangesAreKeptAndReported()
        {
            string changed = null;
            // Records the key of the most recent change raised by the GUI preferences.
            Prefs.GuiPreferences.AddPreferenceHandler((sender, e) => changed = e.Key);
            try
            {
                Prefs.GuiPreferences.MessageBackColor = Color.FromArgb(1, 2, 3);
                Assert.Equal(Color.FromArgb(1, 2, 3), Prefs.GuiPreferences.MessageBackColor);
                // The reported key is the stored setting name, not the property name.
                Assert.Equal("messageColor1B", changed);
                Prefs.LogPreferences.LogDir = FakeInstall.Root;
                Assert.Equal(FakeInstall.Root, Prefs.LogPreferences.LogDir);
                Prefs.TemplatePreferences.TemplateFile = "Other.xml";
                // A fresh Prefs reads the new values back without any save call, so the setters
                // persist them.
                Prefs restarted = new Prefs();
                Assert.Equal(FakeInstall.Root, restarted.LogPreferences.LogDir);
                Assert.Equal("Other.xml", restarted.TemplatePreferences.TemplateFile);
            }
            finally
            {
                // Puts back the values the defaults fact expects; LogDir returns to the relative
                // form so it again resolves under the app folder.
                Prefs.GuiPreferences.MessageBackColor = Color.FromArgb(173, 255, 47);
                Prefs.LogPreferences.LogDir = "logs";
                Prefs.TemplatePreferences.TemplateFile = "Default.xml";
            }
        }

        /// <summary>
        /// An empty subclass, so the abstract base can be instantiated; all behaviour under test
        /// comes from the base.
        /// </summary>
        private class XmlModPreferences : AbstractModPreferences
        {
        }

        [Fact]
        public void ModPreferencesKeepTheirValuesInTheirFile()
        {
            // Without a file path the rating defaults to -1, and the same holds for a path whose
            // file was just deleted.
            Assert.Equal(-1, new XmlModPreferences().Rating);
            string file = Path.Combine(FakeInstall.Root, "mod-preferences.xml");
            File.Delete(file);
            XmlModPreferences preferences = new XmlModPreferences { FilePath = file };
            Assert.Equal(-1, preferences.Rating);
            preferences.Rating = 4;
            preferences.IgnoredConflictPatterns = new[] { "a.esp" };
            ModOrderingInformation ordering = new ModOrderingInformation("group", 2, 3);
            ordering.LoadAfter.Add("b.esp");
            preferences.OrderingInformation = ordering;

            Assert.Equal(4, preferences.Rating);
            Assert.Equal(new[] { "a.esp" }, preferences.IgnoredConflictPatterns);
            IModOrderingInformation read = preferences.OrderingInformation;
            Assert.Equal("group", read.Group);
            Assert.Equal(2, read.Index);
            Assert.Equal(3, read.Priority);
            Assert.Equal(new[] { "b.esp" }, read.LoadAfter);
            // Save writes the values so that a new object on the same path reads rating 4 back.
            preferences.Save();
            Assert.Equal(4, new XmlModPreferences { FilePath = file }.Rating);
            // A rating of 6 is outside the allowed range, so the setter throws the range exception
            // instead of storing it.
            Assert.Throws<IntegerOutOfRangeException>(() => preferences.Rating = 6);
        }
    }
}
