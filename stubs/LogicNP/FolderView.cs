// Stand-in for LogicNP's FolderView control (namespace LogicNP.FolderViewControl), written from the
// project's calls, not from the library. A TreeView over the real file system, rooted at "\": paths
// are given and taken in Windows form ("\tmp\docs" is /tmp/docs); folders are read when expanded.
// Special folders (Desktop, Computer, Network) all stand for the root; a "PIDL" holds a path.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LogicNP.FolderViewControl
{
    public enum SpecialFolders { Desktop, Computer, Network }
    public enum DisplayNameFlags { Normal, InFolder, ForEditing, ForAddressBar, ForParsing }

    /// <summary>An item identifier: here, just the item's path.</summary>
    public sealed class PIDL
    {
        internal PIDL(string path) { Path = path; }
        public string Path { get; }
        public override string ToString() => Path;
    }

    public class FolderViewEventArgs : EventArgs
    {
        public FolderViewEventArgs(FOVTreeNode node) { Node = node; }
        public FOVTreeNode Node { get; }
    }

    public class BeforeShellCommandExecuteEventArgs : EventArgs
    {
        public BeforeShellCommandExecuteEventArgs(FOVTreeNode node, string verb) { Node = node; Verb = verb; }
        public FOVTreeNode Node { get; }
        public string Verb { get; }
        public bool Cancel { get; set; }
    }

    public class PopupContextMenuEventArgs : EventArgs
    {
        public PopupContextMenuEventArgs(FOVTreeNode node) { Node = node; }
        public FOVTreeNode Node { get; }
        public bool Cancel { get; set; }
    }

    public class FolderViewDragStartEventArgs : EventArgs
    {
        public FolderViewDragStartEventArgs(FOVTreeNode node) { Node = node; }
        public FOVTreeNode Node { get; }
        public DragDropEffects Effects { get; set; } = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
    }

    public class FolderViewDragOverEventArgs : EventArgs
    {
        public FolderViewDragOverEventArgs(FOVTreeNode node, DragEventArgs e) { Node = node; Data = e.Data; Effects = e.Effect; }
        public FOVTreeNode Node { get; }
        public IDataObject Data { get; }
        public DragDropEffects Effects { get; set; }
    }

    public class FolderViewDragDropEventArgs : EventArgs
    {
        public FolderViewDragDropEventArgs(FOVTreeNode node, DragEventArgs e) { Node = node; Data = e.Data; Effect = e.Effect; }
        public FOVTreeNode Node { get; }
        public IDataObject Data { get; }
        public DragDropEffects Effect { get; set; }
    }

    public delegate void AfterSelectHandler(object sender, FolderViewEventArgs e);
    public delegate void BeforeShellCommandExecuteHandler(object sender, BeforeShellCommandExecuteEventArgs e);
    public delegate void PopupContextMenuEventHandler(object sender, PopupContextMenuEventArgs e);
    public delegate void FolderViewDragStartEventHandler(object sender, FolderViewDragStartEventArgs e);
    public delegate void FolderViewDragOverEventHandler(object sender, FolderViewDragOverEventArgs e);
    public delegate void FolderViewDragDropEventHandler(object sender, FolderViewDragDropEventArgs e);

    /// <summary>A folder node; Path is in Windows form ("\" for the root).</summary>
    public class FOVTreeNode : TreeNode
    {
        internal bool Loaded;
        internal FOVTreeNode(string path, string text) : base(text)
        {
            Path = path;
            Nodes.Add(new TreeNode()); // placeholder until expanded
        }
        public string Path { get; }
        public PIDL Pidl => new PIDL(Path);
    }

    public class ShellUtilities
    {
        public PIDL GetSpecialFolderPIDL(SpecialFolders folder) => new PIDL(@"\");
        public string GetDisplayNameFromPIDL(PIDL pidl, DisplayNameFlags flags)
        {
            if (pidl == null) return string.Empty;
            if (flags == DisplayNameFlags.ForParsing || flags == DisplayNameFlags.ForAddressBar || pidl.Path == @"\") return pidl.Path;
            return pidl.Path.Substring(pidl.Path.LastIndexOf('\\') + 1);
        }
    }

    public class FolderView : TreeView
    {
        FOVTreeNode _root;

        public FolderView()
        {
            HideSelection = false;
            SetSpecialFolderAsRoot(SpecialFolders.Desktop);
        }

        public bool ShowHiddenObjects { get; set; }
        /// <summary>
        /// ShowSpecialFolders and AllowZipFolders are stored but change nothing in this stub, which
        /// lists only real directories. In the real control, they decide whether special folders
        /// and zip archives appear in the tree.
        /// </summary>
        public bool ShowSpecialFolders { get; set; } = true;
        public bool AllowZipFolders { get; set; } = true;
        public bool AllowDragDrop { get => AllowDrop; set => AllowDrop = value; }
        public bool AllowNodeRenaming { get => LabelEdit; set => LabelEdit = value; }
        public ShellUtilities Utilities { get; } = new ShellUtilities();
        public new FOVTreeNode SelectedNode { get => base.SelectedNode as FOVTreeNode; set => base.SelectedNode = value; }

        public new event AfterSelectHandler AfterSelect;
        public event BeforeShellCommandExecuteHandler BeforeShellCommandExecute;
        public event PopupContextMenuEventHandler PopupContextMenu;
        public event FolderViewDragStartEventHandler FolderViewDragStart;
        public event FolderViewDragOverEventHandler FolderViewDragOver;
        public event FolderViewDragDropEventHandler FolderViewDragDrop;

        /// <summary>Every special folder roots the tree at "\" (the file system root).</summary>
        public void SetSpecialFolderAsRoot(SpecialFolders folder)
        {
            Nodes.Clear();
            _root = new FOVTreeNode(@"\", @"\");
            Nodes.Add(_root);
            Load(_root);
            _root.Expand();
        }

        public FOVTreeNode SelectNode(PIDL pidl, bool select, bool expand) => SelectNode(pidl?.Path, select, expand);

        /// <summary>Finds the node of a folder path (either slash), expanding its ancestors; null if absent.</summary>
        public FOVTreeNode SelectNode(string path, bool select, bool expand)
        {
            if (path == null) return null;
            FOVTreeNode node = _root;
            foreach (string part in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Load(node);
                node = node.Nodes.OfType<FOVTreeNode>().FirstOrDefault(n => n.Text == part)
                    ?? node.Nodes.OfType<FOVTreeNode>().FirstOrDefault(n => string.Equals(n.Text, part, StringComparison.OrdinalIgnoreCase));
                if (node == null) return null;
                node.Parent?.Expand();
            }
            if (expand) { Load(node); node.Expand(); }
            if (select) SelectedNode = node;
            node.EnsureVisible();
            return node;
        }

        static string UnixPath(string path) => path == @"\" ? "/" : path.Replace('\\', '/');

        void Load(FOVTreeNode node)
        {
            if (node.Loaded) return;
            node.Loaded = true;
            node.Nodes.Clear();
            try
            {
                var dirs = new DirectoryInfo(UnixPath(node.Path)).GetDirectories()
                    .Where(d => ShowHiddenObjects || (!d.Name.StartsWith(".") && (d.Attributes & FileAttributes.Hidden) == 0))
                    .OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase);
                string prefix = node.Path == @"\" ? "" : node.Path;
                foreach (var d in dirs) node.Nodes.Add(new FOVTreeNode(prefix + @"\" + d.Name, d.Name));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Security.SecurityException) { }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (e.Node is FOVTreeNode n) Load(n);
            base.OnBeforeExpand(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterSelect?.Invoke(this, new FolderViewEventArgs(e.Node as FOVTreeNode));
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            // "open" is the shell's default verb; no shell here, so nothing runs after the event.
            BeforeShellCommandExecute?.Invoke(this, new BeforeShellCommandExecuteEventArgs(e.Node as FOVTreeNode, "open"));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Right)
                PopupContextMenu?.Invoke(this, new PopupContextMenuEventArgs(e.Node as FOVTreeNode));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (!AllowDragDrop || !(e.Item is FOVTreeNode n)) return;
            var args = new FolderViewDragStartEventArgs(n);
            FolderViewDragStart?.Invoke(this, args);
            // The dragged data is only the node's path string. The real control drags shell items.
            if (args.Effects != DragDropEffects.None) DoDragDrop(n.Path, args.Effects);
        }

        FOVTreeNode NodeAt(DragEventArgs e) => GetNodeAt(PointToClient(new System.Drawing.Point(e.X, e.Y))) as FOVTreeNode;

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            var args = new FolderViewDragOverEventArgs(NodeAt(e), e);
            FolderViewDragOver?.Invoke(this, args);
            e.Effect = args.Effects;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var args = new FolderViewDragDropEventArgs(NodeAt(e), e);
            FolderViewDragDrop?.Invoke(this, args);
            e.Effect = args.Effect;
        }
    }
}
