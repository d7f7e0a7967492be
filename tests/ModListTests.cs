/*
 * Exercises the generic mod collection and its helpers against the reset fake install. It covers
 * exporting and importing text lists, importing a folder by file mask, the sort types, field
 * search by plain text or regular expression, and cloning without event handlers. It also checks
 * case-insensitive mod equality, the property comparer switching property and direction, and
 * binary serialization of the range exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GameLib;
using GameLib.Fallout3;
using Xunit;

namespace Peldazo.Tests
{
    public class ModListTests
    {
        public ModListTests()
        {
            FakeInstall.Reset();
        }

        private static ModCollection<Fallout3Mod> NewList()
        {
            // Each new list here takes the fake game as its owner; the rule tests show a list can
            // also be built with a null owner.
            return new ModCollection<Fallout3Mod>(FakeInstall.Game);
        }

        private static string[] Ids(ModCollection<Fallout3Mod> mods)
        {
            return mods.Select(m => m.Id).ToArray();
        }

        [Fact]
        public void TextExportAndImportRoundTrip()
        {
            string file = Path.Combine(FakeInstall.Root, "list.txt");
            File.Delete(file);
            // Export returns the number of mods written, five here, and a second export to the now
            // existing file throws IOException instead of overwriting it.
            Assert.Equal(5, FakeInstall.Game.InstalledMods.Export(file));
            Assert.Throws<IOException>(() => FakeInstall.Game.InstalledMods.Export(file));

            ModCollection<Fallout3Mod> list = NewList();
            Assert.Equal(5, list.Import(file));
            Assert.Equal(Ids((ModCollection<Fallout3Mod>)FakeInstall.Game.InstalledMods), Ids(list));
            // Import keeps the exported order and the imported Anchorage.esm carries its title.
            Assert.Equal("Anchorage", list["Anchorage.esm"].Title);

            ModCollection<Fallout3Mod> sorted = NewList();
            // Sorting by file name ignores the master and plugin split, so Fallout3.esm ends up
            // last.
            sorted.Import(file, SortType.FileName);
            Assert.Equal(new[] { "Alpha.esp", "Anchorage.esm", "Beta.esp", "Early.esp", "Fallout3.esm" }, Ids(sorted));
        }

        [Fact]
        public void GamesListsAndModsCloneWithoutTheirHandlers()
        {
            Fallout3Game game = FakeInstall.Game;
            Fallout3Mod beta = game.InstalledMods["Beta.esp"];
            // The conflict is added before cloning so the test can check that rules are copied
            // into the clone.
            beta.AddConflict(new ModConflict<IMod>(beta, null, "alpha", "Alpha breaks Beta", false));
            int changes = 0;
            // The counter is hooked to both the game and Beta, so any event reaching the originals
            // through a clone would show up as a non-zero count.
            EventHandler<GameChangedEventArgs> counter = (sender, e) => changes++;
            game.GameChanged += counter;
            beta.ModChanged += (sender, e) => changes++;
            try
            {
                Fallout3Game copy = (Fallout3Game)game.Clone();
                Assert.Equal(Ids((ModCollection<Fallout3Mod>)game.InstalledMods), Ids((ModCollection<Fallout3Mod>)copy.InstalledMods));
                Assert.Equal(5, ((ModCollection<Fallout3Mod>)game.InstalledMods.Clone()).Count);
                Fallout3Mod betaCopy = (Fallout3Mod)beta.Clone();
                Assert.Equal("alpha", betaCopy.Conflicts.Single().FilePattern);
                // Changing the copy's title must not reach Beta's ModChanged handler, which shows
                // the clone dropped the handlers.
                betaCopy.Title = "Copy";
                Assert.Equal(0, changes);
            }
            finally
            {
                // Only the game handler is held in a variable, so it is the one that can be
                // unhooked here.
                game.GameChanged -= counter;
            }
        }

        [Fact]
        public void FolderImportAndSorts()
        {
            ModCollection<Fallout3Mod> list = NewList();
            // The mask leaves out both masters, giving three, and TimeModified puts the oldest
            // first.
            Assert.Equal(3, list.Import(FakeInstall.DataDir, "*.esp", SortType.TimeModified));
            Assert.Equal(new[] { "Early.esp", "Beta.esp", "Alpha.esp" }, Ids(list));
            list.SortMods(SortType.TimeModifiedReverse);
            Assert.Equal(new[] { "Alpha.esp", "Beta.esp", "Early.esp" }, Ids(list));
            list.SortMods(SortType.FileName);
            // FileName gives the same order as TimeModifiedReverse only because, in this data,
            // write times run opposite to the names: Alpha is newest and Early is oldest.
            Assert.Equal(new[] { "Alpha.esp", "Beta.esp", "Early.esp" }, Ids(list));
            list.SortMods(SortType.FileNameReverse);
            Assert.Equal(new[] { "Early.esp", "Beta.esp", "Alpha.esp" }, Ids(list));
        }

        [Fact]
        public void FindPlainAndRegex()
        {
            IModCollection<Fallout3Mod> installed = FakeInstall.Game.InstalledMods;
            Assert.Equal("Beta.esp", installed.Find("Id", "Beta.esp").Single().Id);
            // With the regex flag the value is a pattern, so \.esp$ matches the plugins by
            // extension and leaves both masters out, in installed-list order.
            Assert.Equal(new[] { "Early.esp", "Beta.esp", "Alpha.esp" }, installed.Find("Id", @"\.esp$", true).Select(m => m.Id).ToArray());
            // An unknown field name throws MemberAccessException rather than returning an empty
            // result.
            Assert.Throws<MemberAccessException>(() => installed.Find("NoSuchField", "x"));
        }

        [Fact]
        public void EqualModsHashAlike()
        {
            // Ids that differ only in case count as equal and must hash alike, or hash-based sets
            // and dictionaries would keep both.
            Fallout3Mod upper = new Fallout3Mod(FakeInstall.Game, "Alpha.ESP");
            Fallout3Mod lower = new Fallout3Mod(FakeInstall.Game, "alpha.esp");
            Assert.True(upper.Equals(lower));
            Assert.Equal(upper.GetHashCode(), lower.GetHashCode());
        }

        [Fact]
        public void PropertyComparerSwitchesToAPropertyOfAnotherType()
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Fallout3Mod));
            PropertyComparer<Fallout3Mod> comparer = new PropertyComparer<Fallout3Mod>(properties["Id"], ListSortDirection.Ascending);
            Fallout3Mod fose = new Fallout3Mod(FakeInstall.Game, "b.esp") { RequiresFose = true };
            Fallout3Mod plain = new Fallout3Mod(FakeInstall.Game, "a.esp");
            // By Id ascending, b.esp sorts after a.esp; after switching to RequiresFose
            // descending, true sorts before false, so the sign flips.
            Assert.True(comparer.Compare(fose, plain) > 0);
            comparer.SetPropertyAndDirection(properties["RequiresFose"], ListSortDirection.Descending);
            Assert.True(comparer.Compare(fose, plain) < 0);
        }

        [Fact]
        public void IntegerOutOfRangeExceptionKeepsItsRangeWhenSerialized()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            // The arguments are value, minimum and maximum, as the final check reads them; the
            // round trip shows all three are written and read back.
            formatter.Serialize(stream, new IntegerOutOfRangeException(7, -1, 5));
            stream.Position = 0;
            IntegerOutOfRangeException copy = (IntegerOutOfRangeException)formatter.Deserialize(stream);
            Assert.Equal(new[] { 7, -1, 5 }, new[] { copy.Value, copy.Minimum, copy.Maximum });
        }
    }
}
