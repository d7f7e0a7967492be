// Stand-in for ObjectListView (BrightIdeasSoftware), which no package registry serves: a list view
// of model objects built on the WinForms ListView, with only the members the Template Manager
// calls. Each row holds one model; its cells come from the columns' AspectGetters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public AspectGetterDelegate AspectGetter { get; set; }
        /// <summary>
        /// This is only stored here and the stub never resizes a column, whereas ObjectListView
        /// widens a column with this set so it takes up the list's free width.
        /// </summary>
        public bool FillsFreeSpace { get; set; }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    public class ModelDropEventArgs : EventArgs
    {
        public object TargetModel { get; set; }
        public IList SourceModels { get; set; }
        public DragDropEffects Effect { get; set; }
        public string InfoMessage { get; set; }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        private readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        private IEnumerable objects = new ArrayList();
        private bool isSimpleDropSink;

        public event EventHandler SelectionChanged;
        public event EventHandler<ModelDropEventArgs> ModelCanDrop;
        public event EventHandler<ModelDropEventArgs> ModelDropped;

        public List<OLVColumn> AllColumns { get { return allColumns; } }
        /// <summary>
        /// These four properties are only stored and change nothing on screen, whereas in
        /// ObjectListView EmptyListMsg is drawn over an empty list, alternate rows get a second
        /// back color, sorting tints the sort column, and custom selection colors replace the
        /// system ones.
        /// </summary>
        public string EmptyListMsg { get; set; }
        public bool TintSortColumn { get; set; }
        public bool UseAlternatingBackColors { get; set; }
        public bool UseCustomSelectionColors { get; set; }
        public bool IsSimpleDragSource { get; set; }

        public bool IsSimpleDropSink
        {
            get { return isSimpleDropSink; }
            set { isSimpleDropSink = value; AllowDrop = value; }
        }

        /// <summary>The very collection handed to SetObjects.</summary>
        public IEnumerable Objects { get { return objects; } }

        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
            set
            {
                SelectedItems.Clear();
                if (value >= 0 && value < Items.Count)
                {
                    Items[value].Selected = true;
                    Items[value].Focused = true;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void SetObjects(IEnumerable collection)
        {
            objects = collection ?? new ArrayList();
            BuildList();
        }

        /// <summary>Rebuilds every row from the objects, reading each column again.</summary>
        public void BuildList()
        {
            BeginUpdate();
            Items.Clear();
            foreach (object model in objects)
            {
                OLVListItem item = new OLVListItem(model);
                for (int i = 0; i < Columns.Count; i++)
                {
                    OLVColumn column = Columns[i] as OLVColumn;
                    object aspect = column == null || column.AspectGetter == null ? null : column.AspectGetter(model);
                    string text = Convert.ToString(aspect);
                    if (i == 0)
                        item.Text = text;
                    else
                        item.SubItems.Add(text);
                }
                Items.Add(item);
            }
            EndUpdate();
        }

        public OLVListItem GetItem(int index)
        {
            return (OLVListItem)Items[index];
        }

        public object GetModelObject(int index)
        {
            return index >= 0 && index < Items.Count ? GetItem(index).RowObject : null;
        }

        public int IndexOf(object model)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetItem(i).RowObject.Equals(model))
                    return i;
            }
            return -1;
        }

        public void SelectObjects(IList models)
        {
            SelectedItems.Clear();
            foreach (OLVListItem item in Items)
                item.Selected = models.Contains(item.RowObject);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (!IsSimpleDragSource)
                return;
            ArrayList models = new ArrayList();
            foreach (OLVListItem item in SelectedItems)
                models.Add(item.RowObject);
            DoDragDrop(new DataObject(typeof(ArrayList).FullName, models), DragDropEffects.Move);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            OnDragOver(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            ModelDropEventArgs args = DropArgs(drgevent);
            if (args != null && ModelCanDrop != null)
                ModelCanDrop(this, args);
            drgevent.Effect = args == null ? DragDropEffects.None : args.Effect;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            ModelDropEventArgs args = DropArgs(drgevent);
            if (args != null && ModelCanDrop != null)
                ModelCanDrop(this, args);
            if (args != null && args.Effect != DragDropEffects.None && ModelDropped != null)
                ModelDropped(this, args);
        }

        /// <summary>The dragged models and the row under the mouse; null for another source.</summary>
        private ModelDropEventArgs DropArgs(DragEventArgs drgevent)
        {
            IList models = drgevent.Data.GetData(typeof(ArrayList).FullName) as IList;
            if (!IsSimpleDropSink || models == null)
                return null;
            Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
            ListViewItem target = GetItemAt(point.X, point.Y);
            return new ModelDropEventArgs
            {
                SourceModels = models,
                TargetModel = target == null ? null : ((OLVListItem)target).RowObject,
                Effect = DragDropEffects.Move
            };
        }
    }
}
