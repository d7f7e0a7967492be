/*
 * The constructor builds a window bound to one template mod node. Each text box, check box and the
 * type list writes to the node through a closure on every change, so the form has no save or apply
 * step of its own. The lower tabs each wrap one rule list of the node (conflicts, dependencies,
 * messages) in a list box, a toolbar and a property grid. Each tab is driven by delegates that
 * read a fresh copy of the list, create and append a node, remove one, or move one up or down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldazo.Templates.Manager
{
    /// <summary>
    /// Edits one mod of a template: its own fields, and its conflicts, dependencies and messages.
    /// Every edit goes straight into the template's document; the manager saves the template when
    /// this window closes.
    /// </summary>
    public class ModView : Form
    {
        public ModView(PeldazoTemplateManager manager, ModNode mod)
        {
            // As an owned form, this window stays in front of the manager and closes along with
            // it.
            Owner = manager;
            Text = "Mod: " + mod.Id;
            ClientSize = new Size(560, 520);
            StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddField(fields, "Id", TextField(mod.Id, value => mod.Id = value));
            AddField(fields, "Title", TextField(mod.Title, value => mod.Title = value));
            ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            type.Items.AddRange(Enum.GetNames(typeof(ModType)));
            // The selection is set before the handler is attached, so this first choice is not
            // written back; a Type that matches none of the ModType names leaves the list with no
            // selection.
            type.SelectedItem = mod.Type;
            // The cast holds because the items are the enum's name strings, so the node stores the
            // type as text.
            type.SelectedIndexChanged += (sender, e) => mod.Type = (string)type.SelectedItem;
            AddField(fields, "Type", type);
            AddField(fields, "FOSE version", TextField(mod.FoseVersion, value => mod.FoseVersion = value));
            FlowLayoutPanel flags = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            flags.Controls.Add(CheckField("Requires FOSE", mod.RequiresFose, value => mod.RequiresFose = value));
            flags.Controls.Add(CheckField("Patch", mod.Patch, value => mod.Patch = value));
            flags.Controls.Add(CheckField("Obsolete", mod.Obsolete, value => mod.Obsolete = value));
            AddField(fields, "Flags", flags);
            TextBox notes = TextField(mod.Notes, value => mod.Notes = value);
            notes.Multiline = true;
            notes.Height = 60;
            AddField(fields, "Notes", notes);

            TabControl rules = new TabControl { Dock = DockStyle.Fill };
            // Add builds a node from empty strings, appends it and returns it so the page can
            // select it; the casts in the remove and move delegates take the node back to this
            // page's own node type.
            rules.TabPages.Add(RulePage("Conflicts", () => mod.Conflicts.ToArray(),
                () => { ConflictNode node = mod.CreateConflictNode(""); mod.AddConflict(node); return node; },
                node => mod.RemoveConflict((ConflictNode)node),
                node => mod.MoveConflictUp((ConflictNode)node),
                node => mod.MoveConflictDown((ConflictNode)node)));
            rules.TabPages.Add(RulePage("Dependencies", () => mod.Dependencies.ToArray(),
                () => { DependencyNode node = mod.CreateDependencyNode(""); mod.AddDependency(node); return node; },
                node => mod.RemoveDependency((DependencyNode)node),
                node => mod.MoveDependencyUp((DependencyNode)node),
                node => mod.MoveDependencyDown((DependencyNode)node)));
            rules.TabPages.Add(RulePage("Messages", () => mod.Messages.ToArray(),
                () => { MessageNode node = mod.CreateMessageNode("", ""); mod.AddMessage(node); return node; },
                node => mod.RemoveMessage((MessageNode)node),
                node => mod.MoveMessageUp((MessageNode)node),
                node => mod.MoveMessageDown((MessageNode)node)));

            // WinForms docks the last-added control first, so fields takes its top strip before
            // rules fills the rest; in the other order the tab control would lie under the fields.
            Controls.Add(rules);
            Controls.Add(fields);
        }

        /// <summary>
        /// Each call adds a label and then its control, so in the two-column table the label lands
        /// in the first column and the control in the second, one row per call.
        /// </summary>
        private static void AddField(TableLayoutPanel fields, string label, Control control)
        {
            fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(control);
        }

        private static TextBox TextField(string text, Action<string> set)
        {
            TextBox box = new TextBox { Text = text, Dock = DockStyle.Fill };
            // Each keystroke passes the whole current text to set, so the node follows the box
            // even mid-edit; the initial text is set before this handler exists and is not written
            // back.
            box.TextChanged += (sender, e) => set(box.Text);
            return box;
        }

        private static CheckBox CheckField(string text, bool value, Action<bool> set)
        {
            CheckBox box = new CheckBox { Text = text, Checked = value, AutoSize = true };
            box.CheckedChanged += (sender, e) => set(box.Checked);
            return box;
        }

        /// <summary>
        /// A tab listing one kind of rule, with buttons to add, remove and move the rules, and a
        /// property grid editing the selected one.
        /// </summary>
        private static TabPage RulePage(string title, Func<AbstractMatchingNode[]> list, Func<AbstractMatchingNode> add,
            Action<AbstractMatchingNode> remove, Action<AbstractMatchingNode> moveUp, Action<AbstractMatchingNode> moveDown)
        {
            // FormattingEnabled makes the list raise Format for each item, which the handler below
            // uses to show the pattern and message instead of the node's ToString.
            ListBox box = new ListBox { Name = title, Dock = DockStyle.Left, Width = 220, IntegralHeight = false, FormattingEnabled = true };
            box.Format += (sender, e) =>
            {
                AbstractMatchingNode node = (AbstractMatchingNode)e.ListItem;
                e.Value = node.FilePattern + ": " + node.Message;
            };
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
            // Rebuilds the items from a fresh list() copy and then reselects the given node by
            // reference; passing null leaves nothing selected, which also clears the grid through
            // the handler below.
            Action<object> fill = selected =>
            {
                box.Items.Clear();
                box.Items.AddRange(list());
                box.SelectedItem = selected;
            };
            box.SelectedIndexChanged += (sender, e) => grid.SelectedObject = box.SelectedItem;
            // After a grid edit the list is rebuilt so the item text shows the new pattern or
            // message; the same node object is reselected.
            grid.PropertyValueChanged += (sender, e) => fill(box.SelectedItem);

            ToolStrip tools = new ToolStrip();
            // add() runs first, so the new node is already in the list when fill selects it.
            tools.Items.Add(new ToolStripButton("Add", ToolbarButtons.plus_16, (sender, e) => fill(add())));
            tools.Items.Add(new ToolStripButton("Remove", ToolbarButtons.delete_16, (sender, e) =>
            {
                if (box.SelectedItem == null) return;
                remove((AbstractMatchingNode)box.SelectedItem);
                // The rebuilt list no longer holds the removed node, and nothing is left selected.
                fill(null);
            }));
            tools.Items.Add(new ToolStripButton("Move Up", ToolbarButtons.up_16, (sender, e) =>
            {
                // Stops for no selection (-1) or the top item (0); with three rules and the second
                // selected, index 1 passes.
                if (box.SelectedIndex < 1) return;
                moveUp((AbstractMatchingNode)box.SelectedItem);
                // box.SelectedItem is read before fill clears the list, so the moved node is
                // reselected at its new place.
                fill(box.SelectedItem);
            }));
            tools.Items.Add(new ToolStripButton("Move Down", ToolbarButtons.down_16, (sender, e) =>
            {
                // Stops for no selection or the last item: with three rules, index 2 is not below
                // 3 - 1 = 2, so it returns.
                if (box.SelectedIndex < 0 || box.SelectedIndex >= box.Items.Count - 1) return;
                moveDown((AbstractMatchingNode)box.SelectedItem);
                fill(box.SelectedItem);
            }));
            // The buttons show only their images; a ToolStripButton still shows its Text as a
            // tooltip by default.
            foreach (ToolStripItem item in tools.Items)
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;

            // The grid goes in first and the toolbar last, so the toolbar docks at the top first,
            // the list takes the left side and the grid fills what remains.
            TabPage page = new TabPage(title);
            page.Controls.Add(grid);
            page.Controls.Add(box);
            page.Controls.Add(tools);
            // The list is filled once here, so the page opens with the current rules and none
            // selected.
            fill(null);
            return page;
        }
    }
}
