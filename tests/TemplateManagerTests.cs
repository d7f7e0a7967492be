/*
 * Drives the template manager window through its private controls, read by reflection, against the
 * reset fake install. Each fact works on a shown manager that is disposed afterwards. Clicks that
 * open modal dialogs are answered by a timer that polls the open forms while the click is still
 * running. After each edit the test reads Default.xml from disk again, so it checks what was saved
 * and not only what the table shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Peldazo.Templates;
using Peldazo.Templates.Manager;
using Xunit;

namespace Peldazo.Tests
{
    public class TemplateManagerTests : IDisposable
    {
        private readonly PeldazoTemplateManager manager;

        public TemplateManagerTests()
        {
            FakeInstall.Reset();
            manager = new PeldazoTemplateManager();
            manager.Show();
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each fact, closing the window opened in the constructor.
            manager.Dispose();
        }

        private T Field<T>(string name)
        {
            // GetField returns null for a name that does not exist, so a renamed field fails here
            // with a NullReferenceException.
            return (T)typeof(PeldazoTemplateManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
        }

        private ObjectListView Table { get { return Field<ObjectListView>("templateTable"); } }

        private static string[] IdsOnDisk()
        {
            // Reads Default.xml fresh from disk, so the assertions see the saved file rather than
            // the manager's copy.
            return new PeldazoTemplate(Path.Combine(FakeInstall.TemplateDir, "Default.xml")).Mods.Select(m => m.Id).ToArray();
        }

        /// <summary>Clicks the button and answers each modal window it opens.</summary>
        private void ClickAndAnswer(string button, Action<Form> answer)
        {
            // Remembers dialogs already answered, so a dialog still open on a later tick is not
            // answered twice.
            System.Collections.Generic.HashSet<Form> answered = new System.Collections.Generic.HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, which keeps pumping messages inside
            // the modal loop the click starts, so a tick can reach the dialog before PerformClick
            // returns.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // ToArray takes a copy first, because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToArray())
                    answer(modal);
            };
            timer.Start();
            try
            {
                Field<ToolStripButton>(button).PerformClick();
            }
            finally
            {
                // Disposing stops the timer once the click returns, so it cannot answer dialogs
                // opened by later clicks.
                timer.Dispose();
            }
        }

        private void AddMod(string fileName)
        {
            ClickAndAnswer("addModButton", form =>
            {
                AddModDialog dialog = form as AddModDialog;
                if (dialog == null)
                {
                    // Any other modal form is closed so the click can return.
                    form.Close();
                    return;
                }
                dialog.FileName = fileName;
                dialog.Title = "New " + fileName;
                // Setting DialogResult on a modal form closes it, and OK tells the manager to add
                // the mod.
                dialog.DialogResult = DialogResult.OK;
            });
        }

        [Fact]
        public void OpensOnTheTemplatesAndShowsTheSelectedOnesMods()
        {
            ListBox list = Field<ListBox>("templateList");
            Assert.Equal(new[] { "Default", "Other" }, list.Items.Cast<string>().OrderBy(n => n).ToArray());
            Assert.Equal("Default", list.SelectedItem);
            Assert.Equal(3, Table.Items.Count);
            // Row 2 is Beta.esp, and its first cell shows its zero-based position, 2.
            Assert.Equal(new[] { "2", "Beta.esp", "Beta Mod", "1", "1", "2" }, Table.Items[2].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());

            // Selecting another name in the list switches the table to that template.
            list.SelectedItem = "Other";
            Assert.Equal("Other Beta", Table.GetItem(0).SubItems[2].Text);
        }

        [Fact]
        public void AddedAndRemovedModsAreSaved()
        {
            AddMod("Gamma.esp");
            // The new mod is appended at the end and is already in the file on disk.
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp", "Gamma.esp" }, IdsOnDisk());

            // Row 1 is Alpha.esp, which the remove button then deletes.
            Table.SelectedIndex = 1;
            Field<ToolStripButton>("removeModButton").PerformClick();
            Assert.Equal(new[] { "Fallout3.esm", "Beta.esp", "Gamma.esp" }, IdsOnDisk());
        }

        [Fact]
        public void AnIdDifferingOnlyInCaseIsRefused()
        {
            // The id differs from Alpha.esp only in case, so the manager refuses it and neither
            // the table nor the file changes.
            AddMod("ALPHA.ESP");
            Assert.Equal(3, Table.Items.Count);
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp" }, IdsOnDisk());
        }

        [Fact]
        public void AdjacentRowsMoveUpAndDownTogether()
        {
            // Selects Alpha and Beta, rows 1 and 2, so they move as one block.
            Table.SelectObjects(new[] { Table.GetModelObject(1), Table.GetModelObject(2) });
            Field<ToolStripButton>("moveModUpButton").PerformClick();
            Assert.Equal(new[] { "Alpha.esp", "Beta.esp", "Fallout3.esm" }, IdsOnDisk());
            Field<ToolStripButton>("moveModUpButton").PerformClick();
            // Once the block is at the top a second click changes nothing; the same holds at the
            // bottom below.
            Assert.Equal(new[] { "Alpha.esp", "Beta.esp", "Fallout3.esm" }, IdsOnDisk());

            Field<ToolStripButton>("moveModDownButton").PerformClick();
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp" }, IdsOnDisk());
            Field<ToolStripButton>("moveModDownButton").PerformClick();
            Assert.Equal(new[] { "Fallout3.esm", "Alpha.esp", "Beta.esp" }, IdsOnDisk());
        }

        [Fact]
        public void AnEmptyTemplateFolderOpensWithNoTemplate()
        {
            foreach (string file in Directory.GetFiles(FakeInstall.TemplateDir))
                File.Delete(file);
            // Record.Exception returns null when the action completes, so building the manager
            // over an empty folder must not throw.
            Assert.Null(Record.Exception(() => new PeldazoTemplateManager().Dispose()));
        }

        [Fact]
        public void TheModWindowEditsAreSavedWhenItCloses()
        {
            Table.SelectedIndex = 2;
            // Calls the table's item-activate handler directly, which opens the mod window as a
            // form owned by the manager.
            manager.templateTable_ItemActivate(Table, EventArgs.Empty);
            ModView view = (ModView)manager.OwnedForms.Single();
            Control[] controls = Descendants(view).ToArray();
            controls.OfType<TextBox>().Single(t => t.Text == "Beta Mod").Text = "Beta Renamed";
            controls.OfType<CheckBox>().Single(c => c.Text == "Patch").Checked = true;
            // The first tool button on the Conflicts tab adds a conflict, taking Beta from one
            // conflict to two.
            ToolStrip conflictTools = controls.OfType<TabPage>().Single(p => p.Text == "Conflicts").Controls.OfType<ToolStrip>().Single();
            conflictTools.Items[0].PerformClick();
            // Closing the window is what saves the edits; the file is then read back for the
            // title, the patch flag and the added conflict.
            view.Close();

            ModNode beta = new PeldazoTemplate(Path.Combine(FakeInstall.TemplateDir, "Default.xml"))["Beta.esp"];
            Assert.Equal("Beta Renamed", beta.Title);
            Assert.True(beta.Patch);
            Assert.Equal(2, beta.Conflicts.Count);
            Assert.Equal("Beta Renamed", Table.GetItem(2).SubItems[2].Text);
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each control before its children, so
        /// controls inside tab pages are found too.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
