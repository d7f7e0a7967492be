/*
 * Covers the three rule kinds, conflicts, dependencies and messages, on mods of the reset fake
 * install. It checks how a pattern matches mod ids, that a mod never matches its own rule, how
 * rules set a mod's state, queries that run a rule over a list or leave some mods out, and the
 * events Handle raises.
 */
using System.Linq;
using GameLib;
using GameLib.Fallout3;
using Xunit;

namespace Peldazo.Tests
{
    public class RuleTests
    {
        public RuleTests()
        {
            FakeInstall.Reset();
        }

        private static Fallout3Mod Installed(string id)
        {
            // Looks a mod up in the freshly reset game's installed list, so each fact works on the
            // objects the game itself holds.
            return FakeInstall.Game.InstalledMods[id];
        }

        [Fact]
        public void PlainPatternsMatchAnywhereIgnoringCaseAndAtMarksARegex()
        {
            Fallout3Mod owner = Installed("Early.esp");
            Fallout3Mod other = new Fallout3Mod(FakeInstall.Game, "MyFOO.esp");
            // A plain pattern is a case-insensitive substring: foo.esp is found inside MyFOO.esp,
            // but FooXesp fails because the dot is taken literally.
            Assert.True(new ModConflict<IMod>(owner, "foo.esp").Matches(other));
            Assert.False(new ModConflict<IMod>(owner, "foo.esp").Matches(new Fallout3Mod(FakeInstall.Game, "FooXesp")));
            // A leading @ makes the rest a regular expression, so ^foo fails on MyFOO.esp because
            // the id starts with My.
            Assert.True(new ModConflict<IMod>(owner, @"@^My.*\.esp$").Matches(other));
            Assert.False(new ModConflict<IMod>(owner, @"@^foo").Matches(other));
        }

        [Fact]
        public void AModNeverMatchesItsOwnRule()
        {
            Fallout3Mod beta = Installed("Beta.esp");
            // The pattern "beta" is found in Beta's own id, yet Matches is false because the
            // rule's owner is skipped.
            Assert.False(new ModDependency<IMod>(beta, "beta").Matches(beta));
        }

        [Fact]
        public void StateFollowsConflictsThenDependenciesThenMessages()
        {
            Fallout3Mod beta = Installed("Beta.esp");
            // Beta starts Active because it is in the active list; Alpha is installed but not
            // active, so its state is None.
            Assert.Equal(ModState.Active, beta.State);
            Assert.Equal(ModState.None, Installed("Alpha.esp").State);

            // Rules are added from lowest to highest rank, messages, then dependencies, then
            // conflicts, so each addition raises the state one step.
            beta.AddMessage(new ModMessage<IMod>(beta, "fallout3"));
            Assert.Equal(ModState.Messages, beta.State);
            beta.AddDependency(new ModDependency<IMod>(beta, "Anchorage.esm"));
            Assert.Equal(ModState.Dependencies, beta.State);
            beta.AddConflict(new ModConflict<IMod>(beta, "Fallout3.esm"));
            Assert.Equal(ModState.Conflicts, beta.State);
        }

        [Fact]
        public void RuleQueriesOverListsWorkForModsOfARealGame()
        {
            Fallout3Mod beta = Installed("Beta.esp");
            ModConflict<IMod> conflict = new ModConflict<IMod>(beta, "esm");
            beta.AddConflict(conflict);
            // A list typed over IMod with no owner game checks that the rule queries work through
            // the interface.
            ModCollection<IMod> mods = new ModCollection<IMod>(null);
            foreach (Fallout3Mod mod in FakeInstall.Game.InstalledMods)
                mods.Add(mod);

            // The pattern "esm" matches both masters by substring and never Beta itself.
            Assert.Equal(new[] { "Fallout3.esm", "Anchorage.esm" }, conflict.Match(mods).Select(m => m.Id).ToArray());
            Assert.True(conflict.Matches(mods));
            Assert.Equal(new[] { "Fallout3.esm", "Anchorage.esm" }, beta.FindMatchingConflicts(mods).Select(m => m.Id).ToArray());
            Assert.Same(conflict, beta.FindConflictsWithMatches(mods).Single());
            // Passing mods[0], which is Fallout3.esm, as the mod to leave out leaves Anchorage.esm
            // as the only match.
            Assert.Equal("Anchorage.esm", new ModMatchCollection<ModConflict<IMod>, IMod>(conflict, conflict.Match(mods, mods[0])).Matches.Single().Id);
            // The collection-level check sees the conflict just added to Beta.
            Assert.True(FakeInstall.Game.InstalledMods.HasMatchingConflicts());
        }

        [Fact]
        public void MatchLeavesOutTheExcludedModsAndHandleRaisesTheMatchingEvent()
        {
            Fallout3Mod beta = Installed("Beta.esp");
            ModConflict<Fallout3Mod> conflict = new ModConflict<Fallout3Mod>(beta, "esm");
            ModCollection<Fallout3Mod> exclude = new ModCollection<Fallout3Mod>(FakeInstall.Game) { Installed("Fallout3.esm") };
            // Excluding Fallout3.esm leaves Anchorage.esm as the only esm match.
            Assert.Equal("Anchorage.esm", conflict.Match(FakeInstall.Game.InstalledMods, exclude).Single().Id);

            string raised = null;
            conflict.ModMatchHandled += (sender, e) => raised = "handled " + e.MatchingMod.Id;
            conflict.ModMatchUnhandled += (sender, e) => raised = "unhandled " + e.MatchingMod.Id;
            // Handle returns true and raises ModMatchHandled for a mod the pattern matches;
            // Alpha.esp has no esm in it, so it returns false and raises ModMatchUnhandled.
            Assert.True(conflict.Handle(null, Installed("Anchorage.esm")));
            Assert.Equal("handled Anchorage.esm", raised);
            Assert.False(conflict.Handle(null, Installed("Alpha.esp")));
            Assert.Equal("unhandled Alpha.esp", raised);
        }
    }
}
