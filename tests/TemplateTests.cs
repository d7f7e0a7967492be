/*
 * Tests the XML template classes directly on the files in the reset template folder. It covers
 * creating and copying templates, and adding, inserting, removing, saving and reloading mod nodes.
 * It also covers editing rule nodes across containers, replacing notes and node equality. The last
 * fact fills and sorts a Fallout 3 installed list from a template.
 */
using System.IO;
using System.Linq;
using System.Xml;
using GameLib;
using GameLib.Fallout3;
using Peldazo.Templates;
using Xunit;

namespace Peldazo.Tests
{
    public class TemplateTests
    {
        public TemplateTests()
        {
            // Resets before each fact so each one starts from the same Default.xml and Other.xml.
            FakeInstall.Reset();
        }

        private static string TemplateFile(string name)
        {
            return Path.Combine(FakeInstall.TemplateDir, name);
        }

        private static string[] Ids(PeldazoTemplate template)
        {
            return template.Mods.Select(m => m.Id).ToArray();
        }

        [Fact]
        public void CreateAndCopy()
        {
            PeldazoTemplate created = PeldazoTemplate.Create(TemplateFile("New.xml"));
            // A new template has no mods, and its root element carries type "mods" and format "1".
            Assert.Equal(0, created.Count);
            Assert.Equal("mods", created.DomDocument.DocumentElement.GetAttribute("type"));
            Assert.Equal("1", created.DomDocument.DocumentElement.GetAttribute("format"));

            PeldazoTemplate copy = new PeldazoTemplate(TemplateFile("Default.xml")).Copy(TemplateFile("Copy.xml"));
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp" }, Ids(copy));
            // TemplateList lists the template files in the folder, so the created and copied files
            // appear next to Default and Other.
            Assert.Equal(new[] { "Copy", "Default", "New", "Other" }, new TemplateList().Select(t => t.Name).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void ModsAreAddedInsertedRemovedSavedAndReloaded()
        {
            PeldazoTemplate template = new PeldazoTemplate(TemplateFile("Default.xml"));
            // Lookup by id ignores case, so alpha.ESP finds Alpha.esp.
            ModNode alpha = template["alpha.ESP"];
            template.Add(template.CreateModNode("Last.esp"));
            // Starting from Fallout3, Alpha, Beta and Last, First goes before Fallout3, Second
            // after First, and Alpha is removed, giving First, Second, Fallout3, Beta, Last.
            template.InsertBefore(template.CreateModNode("First.esp"), template["Fallout3.esm"]);
            template.InsertAfter(template.CreateModNode("Second.esp"), template["First.esp"]);
            template.Remove(alpha);
            template.Save();
            Assert.Equal(new[] { "First.esp", "Second.esp", "Fallout3.esm", "Beta.esp", "Last.esp" }, Ids(new PeldazoTemplate(template.File)));

            template.Remove(template["Last.esp"]);
            // Reload drops the unsaved removal and reads the saved file, so Last.esp is back at
            // the end.
            template.Reload();
            Assert.Equal("Last.esp", template.Mods.Last().Id);
        }

        [Fact]
        public void RuleNodesAreAddedReadMovedAndRemovedAcrossContainers()
        {
            PeldazoTemplate template = new PeldazoTemplate(TemplateFile("Default.xml"));
            ModNode beta = template["Beta.esp"];
            beta.AddConflict(beta.CreateConflictNode("second"));
            // The third conflict goes into a second conflicts element appended by hand, to check
            // that conflicts are read across containers in document order.
            XmlElement container = template.DomDocument.CreateElement("conflicts");
            beta.Node.AppendChild(container);
            container.AppendChild(beta.CreateConflictNode("third").Node);

            Assert.Equal(new[] { "alpha", "second", "third" }, beta.Conflicts.Select(c => c.FilePattern).ToArray());
            Assert.Equal("third", beta.GetConflict(2).FilePattern);
            // An index past the end returns null instead of throwing.
            Assert.Null(beta.GetConflict(3));
            // Moving index 1 up swaps alpha and second; moving the new first entry down swaps them
            // back.
            beta.MoveConflictUp(beta.GetConflict(1));
            Assert.Equal("second", beta.GetConflict(0).FilePattern);
            beta.MoveConflictDown(beta.GetConflict(0));
            Assert.Equal("alpha", beta.GetConflict(0).FilePattern);
            beta.RemoveConflict(2);
            Assert.Equal(new[] { "alpha", "second" }, beta.Conflicts.Select(c => c.FilePattern).ToArray());

            Assert.Equal("Anchorage.esm", beta.GetDependency(0).FilePattern);
            // Beta has two dependencies in the file, and removing index 1 leaves the one on
            // Anchorage.esm.
            beta.RemoveDependency(1);
            Assert.Single(beta.Dependencies);
            Assert.True(beta.GetMessage(1).IfMissing);
            Assert.Null(beta.GetMessage(2));
            // Messages can be removed by index or by node, and after both removals none remain.
            beta.RemoveMessage(0);
            Assert.Equal("Missing is not there", beta.Messages.Single().Message);
            beta.RemoveMessage(beta.GetMessage(0));
            Assert.Empty(beta.Messages);
        }

        [Fact]
        public void NotesAreReplaced()
        {
            ModNode beta = new PeldazoTemplate(TemplateFile("Default.xml"))["Beta.esp"];
            beta.Notes = "first";
            // After Notes is set again, only one notes element remains anywhere under Beta, so
            // both the earlier one and the one nested in the conflict are gone.
            beta.GetConflict(0).Node.AppendChild(beta.Node.OwnerDocument.CreateElement("notes")).InnerText = "nested";
            beta.Notes = "second";
            Assert.Equal("second", beta.Notes);
            Assert.Equal(1, beta.Node.GetElementsByTagName("notes").Count);
        }

        [Fact]
        public void NodesAreNotEqualToNullOrOtherTypes()
        {
            ModNode beta = new PeldazoTemplate(TemplateFile("Default.xml"))["Beta.esp"];
            // Equals is false for null and for a node of another type, and true for two wrappers
            // of the same conflict.
            Assert.False(beta.Equals(null));
            Assert.False(beta.GetConflict(0).Equals(beta));
            Assert.True(beta.GetConflict(0).Equals(beta.Conflicts[0]));
        }

        [Fact]
        public void PopulateAndSortAFallout3List()
        {
            PeldazoTemplate template = new PeldazoTemplate(TemplateFile("Default.xml"));
            // Obsolete is set only in memory, to check that populating copies the flag to the
            // installed mod.
            template["Alpha.esp"].Obsolete = true;
            IModCollection<Fallout3Mod> installed = FakeInstall.Game.InstalledMods;
            template.Populate(installed, FakeInstall.Game.ModDir);
            // Populating twice must not double the rules: Beta still ends with one conflict, one
            // dependency and two messages.
            template.Populate(installed, FakeInstall.Game.ModDir);
            Fallout3Mod beta = installed["Beta.esp"];
            Assert.Equal("Beta Mod", beta.Title);
            Assert.True(installed["Alpha.esp"].RequiresFose);
            Assert.True(installed["Alpha.esp"].Obsolete);
            Assert.Single(beta.Conflicts);
            Assert.Single(beta.Dependencies);
            Assert.Equal(2, beta.Messages.Count);
            Assert.True(beta.Messages[1].IfMissing);

            // Sort returns 3, matching the three mods the template lists; they come first in
            // template order, and Anchorage and Early follow in their previous order.
            Assert.Equal(3, template.Sort(installed));
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp", "Anchorage.esm", "Early.esp" }, installed.Select(m => m.Id).ToArray());
        }
    }
}
