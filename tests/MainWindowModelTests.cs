/*
 * Drives the main window model against the reset fake install, checking that it starts with the
 * template list, the default template selected and the installed mods titled from that template.
 * It then replays the steps the window takes to switch templates or reload one from disk. It also
 * checks how a mod's view model and state reflect conflicts, dependencies and messages once other
 * mods are enabled.
 */
using System.IO;
using System.Linq;
using GameLib;
using GameLib.Fallout3;
using Peldazo.Main;
using Peldazo.Templates;
using Xunit;

namespace Peldazo.Tests
{
    public class MainWindowModelTests
    {
        private readonly MainWindowModel model;

        public MainWindowModelTests()
        {
            // The reset must come before the model is built, because the first fact asserts on
            // templates and mods right after construction.
            FakeInstall.Reset();
            model = new MainWindowModel();
        }

        private static Fallout3Game Game { get { return FakeInstall.Game; } }

        [Fact]
        public void StartListsTheInstalledModsWithTheDefaultTemplatesTitles()
        {
            Assert.Equal(new[] { "Default", "Other" }, model.AvailableTemplates.Select(t => t.Name).OrderBy(n => n).ToArray());
            Assert.Equal("Default.xml", model.SelectedTemplate.FileName);
            Assert.Equal(new[] { "Fallout 3", "Anchorage", "Early", "Beta Mod", "Alpha Mod" }, model.Mods.Select(m => m.Title).ToArray());
        }

        [Fact]
        public void SelectingAnotherTemplateAndReloadingOne()
        {
            // As MainWindow.ChangeTemplate does.
            model.SelectedTemplate = model.AvailableTemplates.Single(t => t.Name == "Other");
            // The list is refilled from the installed mods before the newly selected template
            // populates it, which is the order the window uses when it changes template.
            model.Mods.FromArray(Game.InstalledMods.ToArray());
            model.SelectedTemplate.Populate(model.Mods, Game.ModDir);
            Assert.Equal("Other Beta", model.Mods["Beta.esp"].Title);
            // Beta has no conflicts under the other template, so the rules from Default were not
            // carried over.
            Assert.Empty(model.Mods["Beta.esp"].Conflicts);

            // As MainWindow.ReloadTemplate does, after the file changed on disk.
            File.WriteAllText(model.SelectedTemplate.File, FakeInstall.OtherTemplate.Replace("Other Beta", "Reloaded Beta"));
            // Reload re-reads the rewritten file before Populate, so the model picks up the title
            // written just above.
            model.SelectedTemplate.Reload();
            model.Populate();
            Assert.Equal("Reloaded Beta", model.Mods["Beta.esp"].Title);
        }

        [Fact]
        public void TheModWindowListsConflictingActiveModsUnmetDependenciesAndMatchingMessages()
        {
            Fallout3Mod beta = model.Mods["Beta.esp"];
            // This message applies only if its pattern is missing, and Fallout3.esm is active, so
            // it must not appear in the view's messages below.
            beta.AddMessage(new ModMessage<IMod>(beta, null, "Fallout3.esm", "Fallout 3 is there", true));
            // Enabling Alpha makes it an active mod that Beta's conflict rule matches, so it shows
            // in the view's conflict list.
            Game.EnableMod(Game.InstalledMods["Alpha.esp"]);
            ModViewModel view = new ModViewModel(beta);

            Assert.Equal(new[] { "Alpha Mod" }, view.Conflicts.Select(m => m.Title).ToArray());
            // Anchorage.esm is installed but not in the active list, so Beta's dependency on it
            // counts as unmet.
            Assert.Equal(new[] { "Needs Anchorage" }, view.Dependencies.Select(d => d.Message).ToArray());
            Assert.Equal(new[] { "Hello", "Missing is not there" }, view.Messages.Select(m => m.Message).ToArray());
        }

        [Fact]
        public void AnIfMissingMessageWhosePatternIsActiveLeavesTheStateActive()
        {
            Fallout3Mod beta = model.Mods["Beta.esp"];
            beta.Conflicts.Clear();
            beta.Dependencies.Clear();
            beta.Messages.Clear();
            beta.AddMessage(new ModMessage<IMod>(beta, null, "Fallout3.esm", "Fallout 3 is there", true));
            // With every rule cleared, a missing-only message whose pattern names an active mod
            // leaves the state Active; adding one whose pattern matches nothing switches it to
            // Messages.
            Assert.Equal(ModState.Active, beta.State);
            beta.AddMessage(new ModMessage<IMod>(beta, null, "Missing.esp", "Missing is not there", true));
            Assert.Equal(ModState.Messages, beta.State);
        }
    }
}
