/*
 * Checks the Fallout 3 game object against a fake install that the constructor resets before each
 * test, so each fact starts from the same registry entry, data folder, file times and plugins
 * list. The facts cover finding the install, reading the installed and active lists, writing the
 * active list back to the plugins file, turning list order into file write times and back again,
 * and handing a game its own lists.
 */
using System;
using System.IO;
using System.Linq;
using GameLib;
using GameLib.Fallout3;
using Xunit;

namespace Peldazo.Tests
{
    public class Fallout3Tests
    {
        public Fallout3Tests()
        {
            // xUnit builds a new instance of the class for each fact, so this reset runs before
            // every test and edits made by one fact do not leak into the next.
            FakeInstall.Reset();
        }

        private static string[] Ids(System.Collections.Generic.IEnumerable<IMod> mods)
        {
            return mods.Select(m => m.Id).ToArray();
        }

        [Fact]
        public void InstallIsFoundThroughTheRegistryWithoutATrailingSeparator()
        {
            Assert.True(FakeInstall.Game.IsInstalled());
            Assert.Equal(FakeInstall.DataDir, FakeInstall.Game.DataDir);
        }

        [Fact]
        public void InstalledListHasMastersThenPluginsByWriteTimeAndActiveListIsRead()
        {
            // Masters come first, then the plugins oldest write time first, so Early.esp must be
            // older than Beta.esp, which must be older than Alpha.esp.
            Assert.Equal(new[] { "Fallout3.esm", "Anchorage.esm", "Early.esp", "Beta.esp", "Alpha.esp" }, Ids(FakeInstall.Game.InstalledMods.Cast<IMod>()));
            Assert.Equal(new[] { "Fallout3.esm", "Beta.esp" }, Ids(FakeInstall.Game.ActiveMods.Cast<IMod>()));
        }

        [Fact]
        public void EnableAndDisableRewritePluginsTxt()
        {
            Fallout3Mod alpha = FakeInstall.Game.InstalledMods["Alpha.esp"];
            alpha.IsActive = true;
            Assert.True(alpha.IsActive);
            // Alpha is appended after the entries that were already active, so the file lists
            // active mods in the order they were enabled rather than in install order.
            Assert.Equal(new[] { "Fallout3.esm", "Beta.esp", "Alpha.esp" }, File.ReadAllLines(FakeInstall.PluginsTxt));

            FakeInstall.Game.DisableMod(FakeInstall.Game.InstalledMods["Beta.esp"]);
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp" }, File.ReadAllLines(FakeInstall.PluginsTxt));
        }

        [Fact]
        public void ExportedLoadOrderIsWrittenAsFileTimes()
        {
            Fallout3Game game = FakeInstall.Game;
            Fallout3Mod alpha = game.InstalledMods["Alpha.esp"];
            game.InstalledMods.Remove(alpha);
            game.InstalledMods.Insert(0, alpha);
            game.ExportInstalledMods();

            // After moving Alpha to the front, export gives the first mod the earliest time and
            // each later mod a later one; Fallout3.esm, now second, lands five minutes after
            // Alpha.
            Assert.Equal(new DateTime(2007, 1, 1), File.GetLastWriteTime(Path.Combine(FakeInstall.DataDir, "Alpha.esp")));
            Assert.Equal(new DateTime(2007, 1, 1, 0, 5, 0), File.GetLastWriteTime(Path.Combine(FakeInstall.DataDir, "Fallout3.esm")));
            // Reading the times back still puts masters ahead of plugins, so Alpha only moves to
            // the front of the plugins, after both masters.
            game.ImportInstalledMods();
            Assert.Equal(new[] { "Fallout3.esm", "Anchorage.esm", "Alpha.esp", "Early.esp", "Beta.esp" }, Ids(game.InstalledMods.Cast<IMod>()));
        }

        [Fact]
        public void SettingAGameItsOwnListKeepsTheMods()
        {
            // Passing the game its own lists must not empty them, so the counts stay at two active
            // and five installed.
            FakeInstall.Game.SetActiveMods(FakeInstall.Game.ActiveMods);
            FakeInstall.Game.SetInstalledMods(FakeInstall.Game.InstalledMods);
            Assert.Equal(2, FakeInstall.Game.ActiveMods.Count);
            Assert.Equal(5, FakeInstall.Game.InstalledMods.Count);
        }
    }
}
