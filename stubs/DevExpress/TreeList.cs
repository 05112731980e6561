// Stand-in for the DevExpress library (DevExpress.XtraTreeList and its Nodes / Columns namespaces),
// written from the project's calls, not from the library. TreeList is a TreeView that keeps real
// TreeListNode objects (values per column, Tag, check state); a node shows its visible columns' values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// A TreeList here is a plain Windows Forms TreeView, so a row shows its visible columns'
    /// values joined into one text line instead of separate cells. Apart from ShowCheckBoxes and
    /// ShowRoot, the column, view and behaviour options are only stored and change nothing on
    /// screen. In DevExpress these options affect the grid that is drawn.
    /// </summary>
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListColumn
    {
        int _visibleIndex = -1;
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; Visible = value >= 0; } }
        public int Width { get; set; } = 75;
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public TreeListColumn this[string fieldName] => Find(c => c.FieldName == fieldName);
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        public int Count => List.Count;
        public TreeListNode this[int index] => List[index];
        public IEnumerator<TreeListNode> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
    }

    public class TreeListNode
    {
        internal readonly TreeNode View = new TreeNode();
        object[] _values;
        CheckState _state;

        internal TreeListNode(TreeList owner, TreeListNode parent, object[] values, int id)
        { TreeList = owner; ParentNode = parent; _values = values; Id = id; View.Tag = this; UpdateText(); }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public int Id { get; }
        public object Tag { get; set; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;
        public bool Expanded { get => View.IsExpanded; set { if (value) View.Expand(); else View.Collapse(); } }

        public bool Checked { get => _state == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }

        /// <summary>Indeterminate is kept but shown as unchecked (a tree view has two states).</summary>
        public CheckState CheckState
        {
            get => _state;
            set { _state = value; TreeList.SetViewCheck(this, value == CheckState.Checked); }
        }
        internal void SetStateFromView(bool check) => _state = check ? CheckState.Checked : CheckState.Unchecked;

        int Index(object column)
        {
            if (column is TreeListColumn c) return TreeList.Columns.IndexOf(c);
            if (column is int i) return i;
            if (column is string s) return TreeList.Columns.FindIndex(x => x.FieldName == s);
            return -1;
        }

        public object GetValue(object column) { int i = Index(column); return i >= 0 && i < _values.Length ? _values[i] : null; }
        public string GetDisplayText(object column) => GetValue(column)?.ToString() ?? "";

        public void SetValue(object column, object value)
        {
            int i = Index(column);
            if (i < 0) return;
            if (i >= _values.Length) Array.Resize(ref _values, i + 1);
            _values[i] = value;
            UpdateText();
        }

        public object this[object column] { get => GetValue(column); set => SetValue(column, value); }

        internal void UpdateText()
        {
            var shown = TreeList.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => GetDisplayText(c)).ToList();
            View.Text = shown.Count > 0 ? string.Join("   ", shown) : (_values.Length > 0 ? _values[0]?.ToString() ?? "" : "");
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        readonly TreeList _t;
        internal TreeListOptionsView(TreeList t) { _t = t; }
        public bool ShowCheckBoxes { get => _t.CheckBoxes; set => _t.CheckBoxes = value; }
        public bool ShowRoot { get => _t.ShowRootLines; set => _t.ShowRootLines = value; }
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class TreeListOptionsBehavior { public bool AllowExpandOnDblClick { get; set; } = true; public bool Editable { get; set; } = true; }
    public class TreeListOptionsSelection { public bool MultiSelect { get; set; } public bool UseIndicatorForSelection { get; set; } }

    /// <summary>
    /// Only the hit node is reported here; the DevExpress hit info also gives the column and the
    /// kind of element under the point.
    /// </summary>
    public class TreeListHitInfo { public TreeListNode Node { get; internal set; } }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class TreeList : TreeView, ISupportInitialize
    {
        readonly List<TreeListNode> _selection = new List<TreeListNode>();
        TreeListNode _focused;
        bool _silent;
        int _nextId;

        public TreeList()
        {
            OptionsView = new TreeListOptionsView(this);
            HideSelection = false;
        }

        public new TreeListNodes Nodes { get; } = new TreeListNodes();
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListOptionsView OptionsView { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public Rectangle CustomizationFormBounds { get; set; }

        /// <summary>Raised when the user checks or unchecks a node (not when code sets Checked).</summary>
        public event NodeEventHandler AfterCheckNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event EventHandler SelectionChanged;

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();

        /// <summary>Adds a node under parentNode (null: top level); nodeData is the values per column, or one value.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            object[] values = nodeData as object[] ?? new[] { nodeData };
            var node = new TreeListNode(this, parentNode, (object[])values.Clone(), _nextId++);
            (parentNode?.Nodes ?? Nodes).List.Add(node);
            (parentNode == null ? base.Nodes : parentNode.View.Nodes).Add(node.View);
            return node;
        }

        public void ClearNodes()
        {
            Nodes.List.Clear();
            base.Nodes.Clear();
            _selection.Clear();
            _focused = null;
        }

        public TreeListNode FocusedNode
        {
            get => SelectedNode?.Tag as TreeListNode;
            set => SelectedNode = value?.View;
        }

        /// <summary>The selected nodes: the focused one, plus those picked with Ctrl+click when MultiSelect is on.</summary>
        public List<TreeListNode> Selection => _selection.ToList();

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeNode n = ClientRectangle.Contains(pt) ? GetNodeAt(pt) : null;
            bool onRow = n != null && pt.Y >= n.Bounds.Top && pt.Y < n.Bounds.Bottom;
            return new TreeListHitInfo { Node = onRow ? n.Tag as TreeListNode : null };
        }

        internal void SetViewCheck(TreeListNode node, bool check)
        {
            _silent = true;
            try { node.View.Checked = check; } finally { _silent = false; }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (_silent || !(e.Node?.Tag is TreeListNode n)) return;
            n.SetStateFromView(e.Node.Checked);
            AfterCheckNode?.Invoke(this, new NodeEventArgs(n));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var node = e.Node?.Tag as TreeListNode;
            // Multi-selection here only toggles nodes with Ctrl+click; Shift+click ranges, which
            // DevExpress supports, select just the clicked node.
            if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0 && node != null)
            {
                if (!_selection.Remove(node) || _selection.Count == 0) _selection.Add(node);
            }
            else
            {
                _selection.Clear();
                if (node != null) _selection.Add(node);
            }
            foreach (TreeListNode n in All(Nodes))
            {
                bool extra = _selection.Contains(n) && n != node;
                n.View.BackColor = extra ? SystemColors.Highlight : Color.Empty;
                n.View.ForeColor = extra ? SystemColors.HighlightText : Color.Empty;
            }
            var old = _focused;
            _focused = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        static IEnumerable<TreeListNode> All(TreeListNodes nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
    }
}
