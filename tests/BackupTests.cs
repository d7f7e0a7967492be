/*
 * xUnit tests for PeldazoBackup run against the fake install, which the constructor resets before
 * each test because xUnit creates a new instance per test. The tests cover a round trip of the
 * install's mod list through an XML file and a quick backup into a deleted backups folder. They
 * also check that closing the save and open selectors without a choice leaves the file blank.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameLib;
using GameLib.Fallout3;
using Peldazo.Backups;
using Peldazo.Preferences;
using Peldazo.Templates;
using Xunit;

namespace Peldazo.Tests
{
    public class BackupTests
    {
        public BackupTests()
        {
            FakeInstall.Reset();
        }

        [Fact]
        public void BackupToXmlAndRestore()
        {
            // The template is applied before the backup, and the restored Beta.esp is later
            // expected to carry the title "Beta Mod" that Default.xml gives it.
            new PeldazoTemplate(Path.Combine(FakeInstall.TemplateDir, "Default.xml")).Populate(FakeInstall.Game.InstalledMods, FakeInstall.Game.ModDir);
            string file = Path.Combine(FakeInstall.Root, "order.xml");
            new PeldazoBackup(file, (ModCollection<Fallout3Mod>)FakeInstall.Game.InstalledMods).Backup();

            PeldazoBackup backup = new PeldazoBackup(file);
            // The count of 5 matches the plugins FakeInstall writes. The expected order puts both
            // masters first, so Early.esp, dated before every master, still follows them, and
            // Beta.esp precedes the newer Alpha.esp.
            Assert.Equal(5, backup.Restore());
            Assert.Equal(file, backup.File);
            Assert.Equal(new[] { "Fallout3.esm", "Anchorage.esm", "Early.esp", "Beta.esp", "Alpha.esp" }, backup.Mods.Select(m => m.Id).ToArray());
            Fallout3Mod beta = backup.Mods["Beta.esp"];
            Assert.Equal("Beta Mod", beta.Title);
            Assert.Same(FakeInstall.Game, beta.Owner);
        }

        [Fact]
        public void QuickBackupCreatesTheBackupsFolder()
        {
            // Deleting the folder first means Backup must create it itself; the backslashes become
            // slashes so the stored path also works on a Unix file system.
            Directory.Delete(PeldazoPreferences.Default.BackupPreferences.BackupDir.Replace('\\', '/'), true);
            PeldazoBackup backup = new PeldazoBackup(PeldazoBackup.NewBackupFile(), (ModCollection<Fallout3Mod>)FakeInstall.Game.InstalledMods);
            backup.Backup();
            Assert.True(File.Exists(backup.File));
        }

        [Fact]
        public void ACancelledDialogLeavesTheFileBlank()
        {
            // WinForms timer ticks run while a modal dialog pumps messages on this thread, and
            // each tick closes every open form, so the selectors below end without a file being
            // chosen.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    form.Close();
            };
            timer.Start();
            try
            {
                // Closing a selector without a choice leaves File as an empty string, not null.
                Assert.Equal("", new PeldazoBackup(new SaveBackupSelector()).File);
                Assert.Equal("", new PeldazoBackup(new OpenBackupSelector()).File);
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
