/*
 * Keeps one PeldazoTemplate in SelectedTemplate and mirrors its Mods list into an ObjectListView.
 * Every mod edit follows the same steps: it calls a template method (Add, InsertBefore,
 * InsertAfter, Remove), resets the rows with SetObjects, and then calls Save. The template list
 * decides which name to select by comparing bare file names against SelectedTemplate.File, so
 * creating or copying a template sets SelectedTemplate before reloading the list. Button
 * enablement follows the table's focus and selection count.
 */
using System.Windows.Forms;
using System;
using System.IO;
using Peldazo.Preferences;
using System.Collections.Generic;

namespace Peldazo.Templates.Manager
{
    /// <summary>
    /// Two-pane window: the left list holds template file names without ".xml", and the right table
    /// shows the mods of SelectedTemplate in load order. Adds, removals, reorders, copies and mod-view
    /// edits write back to the template file.
    /// </summary>
    public class PeldazoTemplateManager : Form
    {
        /// <summary>
        /// Shared by every handler below and assumed non-null by them. The constructor's call to
        /// PopulateTemplateList fills it from the preferences' TemplateFile when it is still null.
        /// After that, list selection, new template and copy template replace it.
        /// </summary>
        public PeldazoTemplate SelectedTemplate { get; set; }

        public PeldazoTemplateManager()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it assigns AspectGetters to column
            // objects that InitializeComponent creates.
            ConfigureTable();

            // Subscribed before PopulateTemplateList runs below, so the SelectedIndex it sets
            // already reaches this handler and loads the first template into the table.
            templateList.SelectedValueChanged += templateList_SelectedValueChanged;
            templateTable.SelectionChanged += templateTable_SelectionChanged;

            // make sure we disable manipulation buttons when the user has left the mod table
            templateTable.GotFocus += templateTable_GotFocus;
            templateTable.LostFocus += templateTable_LostFocus;

            // this will do nothing other than provide for visual feedback
            templateTable.ModelCanDrop += templateTable_ModelCanDrop;
            templateTable.ModelDropped += templateTable_ModelDropped;
            PopulateTemplateList();

            // need to manually handle double-click events because sometimes they
            // are "fat-fingered" as two single clicks and ObjectListView mixes up its the DClick/Doubleclick events
            templateTable.Activation = ItemActivation.Standard;
            templateTable.ItemActivate += templateTable_ItemActivate; 
        }

 
        
        #region Table State/Stuff

        private void templateTable_LostFocus(object sender, EventArgs e)
        {
            // Only the buttons that act on selected rows are turned off. Add Mod stays enabled
            // because it also works with no selection, appending to the end.
            removeModButton.Enabled = false;
            copyModButton.Enabled = false;
            moveModUpButton.Enabled = false;
            moveModDownButton.Enabled = false;
        }

        private void templateTable_GotFocus(object sender, EventArgs e)
        {
            // Recomputes from the current selection count, undoing what LostFocus turned off.
            SetTableButtonState();
        }

        /// <summary>
        ///  event handler for dragging mods around within the template
        /// </summary>
        private void templateTable_ModelCanDrop(object sender, BrightIdeasSoftware.ModelDropEventArgs e)
        {
            // if we are hovering over empty space, prevent the drop event from happening
            ModNode node = (ModNode)e.TargetModel;
            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // don't allow the node to be dropped onto itself
            if (e.SourceModels.Contains(e.TargetModel))
            {
                e.Effect = DragDropEffects.None;
                e.InfoMessage = "Can't move a mod node onto itself";
                return;
            }

            // if all of the above fails...set the effect to move, and let the 
            // ModelDropped method handle the rest
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// handles what happens when a mod node is dropped
        /// </summary>
        private void templateTable_ModelDropped(object sender, BrightIdeasSoftware.ModelDropEventArgs e)
        {
            // for some reason our TargetModel was null in the case of leaving empty space to the right of the table
            if (e.TargetModel == null) return;

            // A target that is not among the table's rows gives -1, and nothing is changed or
            // saved.
            int index = templateTable.IndexOf((ModNode)e.TargetModel);
            if (index < 0) return;

            // Each dragged mod goes through InsertBefore against the same target, in SourceModels
            // order.
            foreach (ModNode mod in e.SourceModels)
            {
                SelectedTemplate.InsertBefore(mod, (ModNode)e.TargetModel);
            }
            // The rows are replaced from Mods only after all inserts, then the dragged mods are
            // selected again so they stay highlighted at their new place.
            templateTable.SetObjects(SelectedTemplate.Mods);
            templateTable.SelectObjects(e.SourceModels);

            SelectedTemplate.Save();
        }

        /// <summary>
        /// Configures the template table
        /// </summary>
        private void ConfigureTable()
        {
            // map columns to ModNode properties
            indexColumn.AspectGetter = delegate(object rowObject)
            {
                // The shown number is the row's zero-based position in the table's object list, so
                // the first mod reads 0. The cast requires Objects to be a List<ModNode>, as
                // SetObjects is always given SelectedTemplate.Mods here. IndexOf scans the list
                // for each row.
                ModNode mod = (ModNode)rowObject;
                var list = (List<ModNode>)templateTable.Objects;
                return list.IndexOf(mod);
            };

            filenameColumn.AspectGetter = delegate(object rowObject)
            {
                ModNode mod = (ModNode)rowObject;
                return mod.Id;
            };
            titleColumn.AspectGetter = delegate(object rowObject)
            {
                ModNode mod = (ModNode)rowObject;
                return mod.Title;
            };
            conflictsColumn.AspectGetter = delegate(object rowObject)
            {
                ModNode mod = (ModNode)rowObject;
                // The last three columns show only counts, for example 2 when a mod lists two
                // conflicts, not the entries themselves.
                return mod.Conflicts.Count;
            };
            dependenciesColumn.AspectGetter = delegate(object rowObject)
            {
                ModNode mod = (ModNode)rowObject;
                return mod.Dependencies.Count;
            };
            messagesColumn.AspectGetter = delegate(object rowObject)
            {
                ModNode mod = (ModNode)rowObject;
                return mod.Messages.Count;
            };
        }

        /// <summary>
        /// shows a mod view for each selected mod when an item is activated
        /// </summary>
        public void templateTable_ItemActivate(object sender, EventArgs e)
        {
            // One modeless ModView opens per selected row, owned by this form. Each window gets
            // the row's ModNode object and its own close handler, so two open views save twice,
            // once as each closes.
            foreach (int selIndex in templateTable.SelectedIndices)
            {
                ModNode mod = (ModNode)templateTable.GetItem(selIndex).RowObject;
                ModView modView = new ModView(this, mod);
                modView.FormClosed += modView_FormClosed;
                modView.Show(this);
            }
        }

        /// <summary>
        /// handles mod view events when it closes (so we can save/refresh)
        /// </summary>
        private void modView_FormClosed(object sender, FormClosedEventArgs e)
        {
                // BuildList redraws the current row objects without replacing them, which picks up
                // changes made to those same ModNode objects. Save then writes the whole template.
                templateTable.BuildList();
                SelectedTemplate.Save();
        }

        /// <summary>
        /// Re-syncs our table with our backing template storage
        /// </summary>
        public void RefreshTableData()
        {
            // Public so that code outside the form can re-sync the rows after changing
            // SelectedTemplate.Mods.
            templateTable.SetObjects(SelectedTemplate.Mods);
        }

        #endregion

        #region Template Manipulation

        /// <summary>
        /// handles a selection changed event of the mod template list
        /// </summary>
        public void templateList_SelectedValueChanged(object sender, EventArgs e)
        {
            // don't respond to deselection
            if (templateList.SelectedIndex != -1)
            {
                // The path is rebuilt as template folder, backslash, list text, then ".xml". This
                // reverses the extension stripping in PopulateTemplateList. Each selection
                // constructs a fresh PeldazoTemplate from that file.
                SelectedTemplate = new PeldazoTemplate(
                    PeldazoPreferences.Default.TemplatePreferences.TemplateDir + "\\" + 
                        templateList.SelectedItem + ".xml");
                // When the new template's Mods is null, LoadTemplateTable leaves the table's
                // existing rows in place.
                LoadTemplateTable(SelectedTemplate);
                deleteTemplateButton.Enabled = true;
                copyTemplateButton.Enabled = true;
            }
            else
            {
                deleteTemplateButton.Enabled = false;
                copyTemplateButton.Enabled = false;
            }
        }

        /// <summary>
        /// helper for the mod rows being selected event
        /// </summary>
        private void templateTable_SelectionChanged(object sender, EventArgs e)
        {
            SetTableButtonState();
        }

        /// <summary>
        /// Sets the operation button states of the table based on the current selection
        /// </summary>
        private void SetTableButtonState()
        {
            // Copy needs exactly one row because its handler reads SelectedIndex and opens a
            // single dialog. For example, with three rows selected, remove and both moves are
            // enabled but copy is not.
            int count = templateTable.SelectedIndices.Count;
            removeModButton.Enabled = (count > 0);
            copyModButton.Enabled = (count.Equals(1));
            moveModUpButton.Enabled = (count > 0);
            moveModDownButton.Enabled = (count > 0);
        }

        /// <summary>
        /// Populates the mod table list with the contents of a template file
        /// </summary>
        private void LoadTemplateTable(PeldazoTemplate template)
        {
            // A null Mods list is skipped rather than passed to SetObjects.
            if (template.Mods != null)
            {
                templateTable.SetObjects(template.Mods);
            }
        }

        private void PopulateTemplateList()
        {
            string templateDir = PeldazoPreferences.Default.TemplatePreferences.TemplateDir;
            if (SelectedTemplate == null)
            {
                string templateFile = templateDir + "\\" + PeldazoPreferences.Default.TemplatePreferences.TemplateFile;
                SelectedTemplate = new PeldazoTemplate(templateFile);
            }
            // Only .xml files directly in the template folder are listed. The array is then reused
            // in place, with each full path overwritten by its bare name.
            string[] files = Directory.GetFiles(templateDir, "*.xml", SearchOption.TopDirectoryOnly);
            int j = 0;
            // Stays 0 when no name matches, so the first file in the folder becomes the selection.
            int selectedIndex = 0;
            string selected = Path.GetFileNameWithoutExtension(SelectedTemplate.File);
            foreach (string file in files)
            {
                files[j] = Path.GetFileNameWithoutExtension(file);
                // Names are compared ignoring case, matching how ids are compared elsewhere in
                // this form.
                if (files[j].Equals(selected, StringComparison.CurrentCultureIgnoreCase)) selectedIndex = j;
                j++;
            }
            templateList.Items.AddRange(files);
            // Setting SelectedIndex raises SelectedValueChanged, which reopens the chosen file and
            // fills the table. After a reload the list starts cleared, so this always counts as a
            // change. A folder with no templates leaves nothing to select.
            if (files.Length > 0)
                templateList.SelectedIndex = selectedIndex;
        }


        /// <summary>
        /// Repopulates the mod list
        /// </summary>
        public void ReloadTemplateList()
        {
            // Clearing first keeps AddRange in PopulateTemplateList from appending a second copy
            // of every name.
            templateList.Items.Clear();
            PopulateTemplateList();
        }

        #endregion

        #region template manipulation

        /// <summary>
        /// Adds a mod to our template
        /// </summary>
        private void AddMod(ModNode mod, int selectedIndex)
        {
            // check for duplicates
            foreach (ModNode node in SelectedTemplate.Mods)
            {
                // Ids must be unique within a template. The comparison ignores case, like every
                // other id lookup in the templates, and on a match nothing is added.
                if (node.Id.Equals(mod.Id, StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show("Mod already exists in the template");
                    return;
                }
            }
            // A selected row gets the new mod right after it, and the new mod becomes the
            // selection. For example, row 2 selected puts the mod at 3 and selects row 3. With no
            // selection (-1), the mod is appended and the last row, Count - 1, is selected.
            if (selectedIndex >= 0)
            {
                SelectedTemplate.InsertAfter(mod, (ModNode)templateTable.GetModelObject(selectedIndex));
                selectedIndex++;
            }
            else
            {
                SelectedTemplate.Add(mod);
                selectedIndex = SelectedTemplate.Mods.Count - 1;
            }

            // The rows are replaced before the new index is selected, so that index exists in the
            // table.
            templateTable.SetObjects(SelectedTemplate.Mods);
            templateTable.SelectedIndex = selectedIndex;
            SelectedTemplate.Save();
        }

        /// <summary>
        /// handles the add mod button being clicked
        /// </summary>
        private void addModButton_Click(object sender, EventArgs e)
        {
            // The selection is read before the dialog opens and is passed on as the insertion
            // point.
            int lastIndex = templateTable.SelectedIndex;
            AddModDialog dialog = new AddModDialog();
            if (dialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                // The template builds the node from the chosen file name. AddMod can still reject
                // it if another mod has the same id.
                ModNode modNode = SelectedTemplate.CreateModNode(dialog.FileName);
                modNode.Title = dialog.Title;
                AddMod(modNode, lastIndex);
            }
        }

        /// <summary>
        /// handles the remove mod button being clicked
        /// </summary>
        private void removeModButton_Click(object sender, EventArgs e)
        {
            int count = templateTable.SelectedIndices.Count;
            // One selected mod is removed without asking. Only two or more bring up the
            // confirmation.
            if (count < 1) return; // nothing to remove

            // let's make sure the user really wants to remove these mods
            if (count > 1)
            {
                if (!MessageBox.Show(this, "Would you really like to delete the " + count + " selected mods from the template?", 
                                    "Confirm Delete", MessageBoxButtons.YesNo).Equals(DialogResult.Yes)) return;
            }
            // if we are here we are deleting mods
            foreach (int selIndex in templateTable.SelectedIndices)
            {
                SelectedTemplate.Remove((ModNode)templateTable.GetModelObject(selIndex));
            }
            templateTable.SetObjects(SelectedTemplate.Mods);
            SelectedTemplate.Save();
        }

        /// <summary>
        /// Copies an existing mod entry
        /// </summary>
        private void copyModButton_Click(object sender, EventArgs e)
        {
            // The first selected row is both the source of the copy and the place after which the
            // copy is inserted.
            int index = templateTable.SelectedIndex;
            if (index < 0) return;

                ModNode node = (ModNode)templateTable.GetModelObject(index);
                if (node == null) return;
                ModNode copy = node.Copy();
            
            // The dialog opens pre-filled with the copy's id and title. Keeping the same id is
            // refused by AddMod's duplicate check.
            AddModDialog dialog = new AddModDialog();
            dialog.FileName = copy.Id;
            dialog.Title = copy.Title;
            if (dialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                copy.Id = dialog.FileName;
                copy.Title = dialog.Title;
                AddMod(copy, index);
            }
            SelectedTemplate.Save();
        }

        /// <summary>
        /// move the selected mod up in the order
        /// </summary>
        private void moveModUpButton_Click(object sender, EventArgs e)
        {
            // Every selected mod is recorded, including ones that could not move, so the whole
            // selection is restored afterwards.
            List<ModNode> moved = new List<ModNode>();
            foreach (int selIndex in templateTable.SelectedIndices)
            {
                ModNode node = (ModNode)templateTable.GetModelObject(selIndex);
                moved.Add(node);
                // The target is the mod above, and for moving down the mod below, in the template
                // as the earlier moves of this loop left it. A mod at the end, or next to a selected
                // mod that stayed there, stays too.
                List<ModNode> mods = SelectedTemplate.Mods;
                int index = mods.IndexOf(node);
                // Example: in A,B,C,D with A and B selected, A is at index 0 and stays. B's upper
                // neighbour A is already in moved, so B stays as well.
                if (index > 0 && !moved.Contains(mods[index - 1]))
                    SelectedTemplate.InsertBefore(node, mods[index - 1]);
            }
            templateTable.SetObjects(SelectedTemplate.Mods);
            templateTable.SelectObjects(moved);
            SelectedTemplate.Save();
        }

        /// <summary>
        /// move the selected mod down in the order
        /// </summary>
        private void moveModDownButton_Click(object sender, EventArgs e)
        {
            // Collects every selected mod so the selection can be restored after the rows are
            // replaced.
            List<ModNode> moved = new List<ModNode>();
            // The lowest selected mod moves first, so each one passes a mod that is not moving.
            for (int i = templateTable.SelectedIndices.Count - 1; i >= 0; i--)
            {
                ModNode node = (ModNode)templateTable.GetModelObject(templateTable.SelectedIndices[i]);
                moved.Add(node);
                List<ModNode> mods = SelectedTemplate.Mods;
                int index = mods.IndexOf(node);
                // Example: in A,B,C,D with C and D selected, D is processed first and stays
                // because it is last. C's lower neighbour D is then in moved, so C stays too.
                if (index < mods.Count - 1 && !moved.Contains(mods[index + 1]))
                    SelectedTemplate.InsertAfter(node, mods[index + 1]);
            }
            templateTable.SetObjects(SelectedTemplate.Mods);
            templateTable.SelectObjects(moved);
            SelectedTemplate.Save();
        }

        /// <summary>
        /// Creates a new template
        /// </summary>
        private void newTemplateButton_Click(object sender, EventArgs e)
        {
            // The dialog is shared with copy template, so its start folder and file name are reset
            // on each use.
            saveTemplateDialog.InitialDirectory = PeldazoPreferences.Default.TemplatePreferences.TemplateDir;
            saveTemplateDialog.FileName = "";
            if (saveTemplateDialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                // Setting SelectedTemplate before the reload makes the list select the new file. A
                // file saved outside the template folder does not appear in the list, so the first
                // entry is selected instead.
                SelectedTemplate = PeldazoTemplate.Create(saveTemplateDialog.FileName);
                ReloadTemplateList();
            }
        }

        /// <summary>
        /// Deletes the selected template
        /// </summary>
        private void deleteTemplateButton_Click(object sender, EventArgs e)
        {
            // The list items are bare names, so ".xml" is added back to build the path.
            string selected = templateList.GetItemText(templateList.SelectedItem);
            if (selected == null) return;
            selected = selected + ".xml";
            string delFile = PeldazoPreferences.Default.TemplatePreferences.TemplateDir + "\\" + selected;
                   // Nothing happens when the file is no longer on disk, and the deletion always
                   // asks for confirmation first.
                   if (File.Exists(delFile))
                   {
                       if (MessageBox.Show(this, "Are you sure you would like to delete template " + selected + "?", "Confirm Deletion", MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
                       {
                           // SelectedTemplate still names the deleted file, so the reload finds no
                           // match and selects the first entry, if one is left.
                           File.Delete(delFile);
                           ReloadTemplateList();
                       }
            }
        }

        /// <summary>
        /// Copies the selected template to a file chosen in the save dialog, then reloads the list
        /// with the copy selected.
        /// </summary>
        private void copyTemplateButton_Click(object sender, EventArgs e)
        {
            saveTemplateDialog.InitialDirectory = PeldazoPreferences.Default.TemplatePreferences.TemplateDir;
            saveTemplateDialog.FileName = "";
            if (saveTemplateDialog.ShowDialog(this).Equals(DialogResult.OK))
            {
                // The copy replaces SelectedTemplate, so the reload selects the new file rather
                // than the source.
                SelectedTemplate = SelectedTemplate.Copy(saveTemplateDialog.FileName);
                ReloadTemplateList();
            }
        }

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components held in the designer container are released only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeldazoTemplateManager));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.templateList = new System.Windows.Forms.ListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newTemplateButton = new System.Windows.Forms.ToolStripButton();
            this.deleteTemplateButton = new System.Windows.Forms.ToolStripButton();
            this.copyTemplateButton = new System.Windows.Forms.ToolStripButton();
            this.templateTable = new BrightIdeasSoftware.ObjectListView();
            this.indexColumn = new BrightIdeasSoftware.OLVColumn();
            this.filenameColumn = new BrightIdeasSoftware.OLVColumn();
            this.titleColumn = new BrightIdeasSoftware.OLVColumn();
            this.conflictsColumn = new BrightIdeasSoftware.OLVColumn();
            this.dependenciesColumn = new BrightIdeasSoftware.OLVColumn();
            this.messagesColumn = new BrightIdeasSoftware.OLVColumn();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.addModButton = new System.Windows.Forms.ToolStripButton();
            this.removeModButton = new System.Windows.Forms.ToolStripButton();
            this.copyModButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveModUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveModDownButton = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.templateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTemplateDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateTable)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(579, 433);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(579, 455);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(579, 22);
            this.statusStrip1.TabIndex = 0;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.templateList);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.templateTable);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Size = new System.Drawing.Size(579, 433);
            this.splitContainer1.SplitterDistance = 130;
            this.splitContainer1.TabIndex = 0;
            // 
            // templateList
            // 
            this.templateList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templateList.FormattingEnabled = true;
            this.templateList.Location = new System.Drawing.Point(0, 25);
            this.templateList.Name = "templateList";
            this.templateList.Size = new System.Drawing.Size(130, 408);
            this.templateList.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newTemplateButton,
            this.deleteTemplateButton,
            this.copyTemplateButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(130, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // newTemplateButton
            // 
            this.newTemplateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newTemplateButton.Image = ToolbarButtons.document_new;
            this.newTemplateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newTemplateButton.Name = "newTemplateButton";
            this.newTemplateButton.Size = new System.Drawing.Size(23, 22);
            this.newTemplateButton.Text = "New Template";
            this.newTemplateButton.Click += new System.EventHandler(this.newTemplateButton_Click);
            // 
            // deleteTemplateButton
            // 
            this.deleteTemplateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteTemplateButton.Enabled = false;
            this.deleteTemplateButton.Image = ToolbarButtons.document_delete;
            this.deleteTemplateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteTemplateButton.Name = "deleteTemplateButton";
            this.deleteTemplateButton.Size = new System.Drawing.Size(23, 22);
            this.deleteTemplateButton.Text = "Delete Template";
            this.deleteTemplateButton.Click += new System.EventHandler(this.deleteTemplateButton_Click);
            // 
            // copyTemplateButton
            // 
            this.copyTemplateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyTemplateButton.Enabled = false;
            this.copyTemplateButton.Image = ToolbarButtons.bookmark;
            this.copyTemplateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyTemplateButton.Name = "copyTemplateButton";
            this.copyTemplateButton.Size = new System.Drawing.Size(23, 22);
            this.copyTemplateButton.Text = "Copy Template";
            this.copyTemplateButton.Click += new System.EventHandler(this.copyTemplateButton_Click);
            // 
            // templateTable
            // 
            this.templateTable.AllColumns.Add(this.indexColumn);
            this.templateTable.AllColumns.Add(this.filenameColumn);
            this.templateTable.AllColumns.Add(this.titleColumn);
            this.templateTable.AllColumns.Add(this.conflictsColumn);
            this.templateTable.AllColumns.Add(this.dependenciesColumn);
            this.templateTable.AllColumns.Add(this.messagesColumn);
            this.templateTable.AllowColumnReorder = true;
            this.templateTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.indexColumn,
            this.filenameColumn,
            this.titleColumn,
            this.conflictsColumn,
            this.dependenciesColumn,
            this.messagesColumn});
            this.templateTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templateTable.EmptyListMsg = "No mods to display...";
            this.templateTable.FullRowSelect = true;
            this.templateTable.IsSimpleDragSource = true;
            this.templateTable.IsSimpleDropSink = true;
            this.templateTable.Location = new System.Drawing.Point(0, 25);
            this.templateTable.Name = "templateTable";
            this.templateTable.ShowGroups = false;
            this.templateTable.Size = new System.Drawing.Size(445, 408);
            this.templateTable.TabIndex = 3;
            this.templateTable.TintSortColumn = true;
            this.templateTable.UseAlternatingBackColors = true;
            this.templateTable.UseCompatibleStateImageBehavior = false;
            this.templateTable.UseCustomSelectionColors = true;
            this.templateTable.View = System.Windows.Forms.View.Details;
            // 
            // indexColumn
            // 
            this.indexColumn.Text = "Index";
            this.indexColumn.Width = 40;
            // 
            // filenameColumn
            // 
            this.filenameColumn.FillsFreeSpace = true;
            this.filenameColumn.Text = "Filename";
            // 
            // titleColumn
            // 
            this.titleColumn.FillsFreeSpace = true;
            this.titleColumn.Text = "Title";
            // 
            // conflictsColumn
            // 
            this.conflictsColumn.Text = "Conflicts";
            this.conflictsColumn.Width = 25;
            // 
            // dependenciesColumn
            // 
            this.dependenciesColumn.Text = "Dependencies";
            this.dependenciesColumn.Width = 25;
            // 
            // messagesColumn
            // 
            this.messagesColumn.Text = "Messages";
            this.messagesColumn.Width = 25;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addModButton,
            this.removeModButton,
            this.copyModButton,
            this.toolStripSeparator1,
            this.moveModUpButton,
            this.moveModDownButton});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(445, 25);
            this.toolStrip2.TabIndex = 2;
            // 
            // addModButton
            // 
            this.addModButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addModButton.Image = ToolbarButtons.plus_16;
            this.addModButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addModButton.Name = "addModButton";
            this.addModButton.Size = new System.Drawing.Size(23, 22);
            this.addModButton.Text = "Add Mod";
            this.addModButton.Click += new System.EventHandler(this.addModButton_Click);
            // 
            // removeModButton
            // 
            this.removeModButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeModButton.Enabled = false;
            this.removeModButton.Image = ToolbarButtons.delete_16;
            this.removeModButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeModButton.Name = "removeModButton";
            this.removeModButton.Size = new System.Drawing.Size(23, 22);
            this.removeModButton.Text = "Remove Mod";
            this.removeModButton.Click += new System.EventHandler(this.removeModButton_Click);
            // 
            // copyModButton
            // 
            this.copyModButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyModButton.Enabled = false;
            this.copyModButton.Image = ToolbarButtons.bookmark_16;
            this.copyModButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyModButton.Name = "copyModButton";
            this.copyModButton.Size = new System.Drawing.Size(23, 22);
            this.copyModButton.Text = "Copy Mod";
            this.copyModButton.Click += new System.EventHandler(this.copyModButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // moveModUpButton
            // 
            this.moveModUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moveModUpButton.Enabled = false;
            this.moveModUpButton.Image = ToolbarButtons.up_16;
            this.moveModUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveModUpButton.Name = "moveModUpButton";
            this.moveModUpButton.Size = new System.Drawing.Size(23, 22);
            this.moveModUpButton.Text = "Move Up";
            this.moveModUpButton.Click += new System.EventHandler(this.moveModUpButton_Click);
            // 
            // moveModDownButton
            // 
            this.moveModDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moveModDownButton.Enabled = false;
            this.moveModDownButton.Image = ToolbarButtons.down_16;
            this.moveModDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveModDownButton.Name = "moveModDownButton";
            this.moveModDownButton.Size = new System.Drawing.Size(23, 22);
            this.moveModDownButton.Text = "Move Down";
            this.moveModDownButton.Click += new System.EventHandler(this.moveModDownButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.templateToolStripMenuItem,
            this.modToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(185, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // templateToolStripMenuItem
            // 
            this.templateToolStripMenuItem.Name = "templateToolStripMenuItem";
            this.templateToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.templateToolStripMenuItem.Text = "Template";
            // 
            // modToolStripMenuItem
            // 
            this.modToolStripMenuItem.Name = "modToolStripMenuItem";
            this.modToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.modToolStripMenuItem.Text = "Mod";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // saveTemplateDialog
            // 
            this.saveTemplateDialog.DefaultExt = "xml";
            this.saveTemplateDialog.Filter = "PELDAZO Templates|*.xml";
            this.saveTemplateDialog.RestoreDirectory = true;
            this.saveTemplateDialog.Title = "Save Template";
            // 
            // PeldazoTemplateManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 455);
            this.Controls.Add(this.toolStripContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "PeldazoTemplateManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PELDAZO Template Manager";
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateTable)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private ToolStripContainer toolStripContainer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem templateToolStripMenuItem;
        private ToolStripMenuItem modToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStrip toolStrip1;
        private SplitContainer splitContainer1;
        private ToolStripButton newTemplateButton;
        private ToolStripButton deleteTemplateButton;
        private ToolStripButton copyTemplateButton;
        private ToolStrip toolStrip2;
        private ToolStripButton addModButton;
        private ToolStripButton removeModButton;
        private ToolStripButton copyModButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton moveModUpButton;
        private ToolStripButton moveModDownButton;
        /// <summary>
        /// Holds plain strings, the bare file names, which the handlers above join into paths.
        /// </summary>
        private ListBox templateList;

        #endregion
        /// <summary>
        /// Set as a simple drag source and drop sink in InitializeComponent, which is how row drags
        /// reach ModelCanDrop and ModelDropped.
        /// </summary>
        private BrightIdeasSoftware.ObjectListView templateTable;
        private BrightIdeasSoftware.OLVColumn filenameColumn;
        private BrightIdeasSoftware.OLVColumn titleColumn;
        private BrightIdeasSoftware.OLVColumn conflictsColumn;
        private BrightIdeasSoftware.OLVColumn dependenciesColumn;
        private BrightIdeasSoftware.OLVColumn messagesColumn;
        /// <summary>
        /// Its getter computes the row position from the object list instead of reading a ModNode
        /// property.
        /// </summary>
        private BrightIdeasSoftware.OLVColumn indexColumn;
        /// <summary>
        /// DefaultExt is "xml", so a name typed without an extension is saved as .xml and still
        /// matches the *.xml scan in PopulateTemplateList.
        /// </summary>
        private SaveFileDialog saveTemplateDialog;

    }
}
