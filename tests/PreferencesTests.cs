using System.Drawing;
using System.Xml;
using GameLib;
using Peldazo.Preferences;
using Xunit;

namespace Peldazo.Tests
{
    public class PreferencesTests
    {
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
            Assert.Equal(FakeInstall.AppDir + "\\logs", Prefs.LogPreferences.LogDir);
        }

        [Fact]
        public void ChangesAreKeptAndReported()
        {
            string changed = null;
            Prefs.GuiPreferences.AddPreferenceHandler((sender, e) => changed = e.Key);
            try
            {
                Prefs.GuiPreferences.MessageBackColor = Color.FromArgb(1, 2, 3);
                Assert.Equal(Color.FromArgb(1, 2, 3), Prefs.GuiPreferences.MessageBackColor);
                Assert.Equal("messageColor1B", changed);
                Prefs.LogPreferences.LogDir = FakeInstall.Root;
                Assert.Equal(FakeInstall.Root, Prefs.LogPreferences.LogDir);
            }
            finally
            {
                Prefs.GuiPreferences.MessageBackColor = Color.FromArgb(173, 255, 47);
                Prefs.LogPreferences.LogDir = "logs";
            }
        }

        private class XmlModPreferences : AbstractModPreferences
        {
            public XmlModPreferences()
            {
                DomDocument = new XmlDocument();
                DomDocument.LoadXml("<preferences />");
            }
        }

        [Fact]
        public void ModPreferencesKeepTheirValuesInTheDocument()
        {
            XmlModPreferences preferences = new XmlModPreferences();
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
            Assert.Throws<IntegerOutOfRangeException>(() => preferences.Rating = 6);
        }
    }
}
