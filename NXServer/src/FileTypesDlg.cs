/*
 * A file types profile editor built on ProfileEditDlg. The presenter adds category nodes and
 * extension nodes to a check tree, sets the options through properties, and listens for the user's
 * changes. Each change handler checks the base class's _quiet flag, and the date-limit setters go
 * through Quietly, so the presenter's own writes do not come back to it as events. OK and Cancel
 * come from the base class's button row. The OnCancelled override turns a cancel into
 * FileTypesDialogCancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SharedCS;
using SharedCS.FileTypes;
using SharedCS.FileTypes.View;

namespace NXServer
{
    /// <summary>
    /// The file types profile dialog: a check tree of categories and their extensions, the profile
    /// name, the zip and read-only exclusions, the date limit, OK and Cancel. The presenter
    /// (DetailedFileTypes) fills the tree and keeps its check states; values set through the
    /// properties raise no events, only changes made by the user do.
    /// </summary>
    public class FileTypesDlg : ProfileEditDlg, IDetailedFileTypes
    {
        public event FileTypesViewEventTypes.FileTypesEventNotification CheckboxClicked;
        public event FileTypesViewEventTypes.ButtonHandler OKButtonHandler;
        public event FileTypesViewEventTypes.FileTypesDialogCancelledHandler FileTypesDialogCancelled;
        public event FileTypesViewEventTypes.FileTypesDlgProfileNameChangedHandler FileTypesDlgProfileNameChanged;
        public event FileTypesViewEventTypes.FileTypesImageOlderThanChangedHandler ImgOptOlderThanChanged;
        public event FileTypesViewEventTypes.FileTypesImageOlderThanChangedHandler ImgOptNewerThanChanged;
        public event FileTypesViewEventTypes.FileTypesLimitFilesByDateChangedHandler LimitFilesByDateChanged;

        private readonly TreeList _tree = new TreeList { Name = "FileTypes", Dock = DockStyle.Fill };
        /// <summary>
        /// Red is only the fallback colour, kept when no resource accessor is given.
        /// </summary>
        private readonly LabelControl _warning = new LabelControl { Name = "Warning", AutoSize = true, ForeColor = Color.Red };
        private readonly CheckEdit _excludeZip = new CheckEdit { Name = "ExcludeFilesInZip", Text = "Exclude files in zip archives", AutoSize = true };
        private readonly CheckEdit _excludeReadOnly = new CheckEdit { Name = "ExcludeReadOnlyFiles", Text = "Exclude read-only files", AutoSize = true };
        private readonly CheckEdit _limitByDate = new CheckEdit { Name = "LimitFilesByDate", Text = "Limit files by the date they were modified", AutoSize = true };
        private readonly RadioButton _include = new RadioButton { Name = "IncludeFilesModified", Text = "Include only files modified in the last", AutoSize = true };
        private readonly RadioButton _exclude = new RadioButton { Name = "ExcludeFilesModified", Text = "Exclude files modified in the last", AutoSize = true };
        /// <summary>
        /// Both day counts run from 1 to 99999 until the presenter sets other limits through the
        /// SpinImage properties.
        /// </summary>
        private readonly NumericUpDown _includeDays = new NumericUpDown { Name = "ImgOptNewerThan", Width = 70, Minimum = 1, Maximum = 99999 };
        private readonly NumericUpDown _excludeDays = new NumericUpDown { Name = "ImgOptOlderThan", Width = 70, Minimum = 1, Maximum = 99999 };
        private readonly LabelControl _includeDaysLabel = new LabelControl { Text = "days", AutoSize = true, Padding = new Padding(0, 4, 0, 0) };
        private readonly LabelControl _excludeDaysLabel = new LabelControl { Text = "days", AutoSize = true, Padding = new Padding(0, 4, 0, 0) };

        public FileTypesDlg(IResourceAccessor accessor) : base(accessor, "File types profile", new Size(460, 520))
        {
            if (accessor != null) _warning.ForeColor = accessor.WarningTextColour;

            FlowLayoutPanel name = NameRow(() => FileTypesDlgProfileNameChanged?.Invoke());

            Panel treePanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8, 0, 8, 0) };
            _tree.OptionsView.ShowCheckBoxes = true;
            // Only nodes whose Tag is an ExtensionType report a check, with the node's new state.
            // A node holding any other data raises nothing, and neither does a check made while
            // _quiet is set.
            _tree.AfterCheckNode += (s, e) => { if (!_quiet && e.Node.Tag is ExtensionType type) CheckboxClicked?.Invoke(type, e.Node.Checked); };
            treePanel.Controls.Add(_tree);

            // Three columns: option text, day count, and the word "days"; the first four rows span
            // all three columns.
            TableLayoutPanel options = new TableLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 3, Padding = new Padding(8, 4, 8, 0) };
            options.Controls.Add(_warning, 0, 0);
            options.Controls.Add(_excludeZip, 0, 1);
            options.Controls.Add(_excludeReadOnly, 0, 2);
            options.Controls.Add(_limitByDate, 0, 3);
            options.Controls.Add(_include, 0, 4);
            options.Controls.Add(_includeDays, 1, 4);
            options.Controls.Add(_includeDaysLabel, 2, 4);
            options.Controls.Add(_exclude, 0, 5);
            options.Controls.Add(_excludeDays, 1, 5);
            options.Controls.Add(_excludeDaysLabel, 2, 5);
            foreach (Control c in new Control[] { _warning, _excludeZip, _excludeReadOnly, _limitByDate }) options.SetColumnSpan(c, 3);
            _include.Margin = _exclude.Margin = new Padding(20, 3, 3, 3);
            _limitByDate.CheckedChanged += (s, e) => { if (!_quiet) LimitFilesByDateChanged?.Invoke(); };
            // Both radio buttons sit in the options panel, so a switch fires CheckedChanged on
            // both. Reacting only on the one that became checked raises a single event per switch,
            // named after the day count it applies to.
            _include.CheckedChanged += (s, e) => { if (!_quiet && _include.Checked) ImgOptNewerThanChanged?.Invoke(); };
            _exclude.CheckedChanged += (s, e) => { if (!_quiet && _exclude.Checked) ImgOptOlderThanChanged?.Invoke(); };
            // Changing a day count raises the same event as choosing its radio button.
            _includeDays.ValueChanged += (s, e) => { if (!_quiet) ImgOptNewerThanChanged?.Invoke(); };
            _excludeDays.ValueChanged += (s, e) => { if (!_quiet) ImgOptOlderThanChanged?.Invoke(); };

            FlowLayoutPanel buttons = OkCancelRow(() => OKButtonHandler?.Invoke());

            // The tree panel is added first, so WinForms docks it last, into whatever room the
            // name, options and button rows leave.
            Controls.Add(treePanel);
            Controls.Add(name);
            Controls.Add(options);
            Controls.Add(buttons);
        }

        public void ShowFileTypesDlg(string profileName) { ShowForProfile(); }

        protected override void OnCancelled() { FileTypesDialogCancelled?.Invoke(); }

        /// <summary>
        /// Category nodes go at the top level with the caller's data as their Tag; the returned
        /// node is the parent to pass to AddExtension.
        /// </summary>
        public TreeListNode CreateCategory(string categoryName, object data)
        {
            TreeListNode node = _tree.AppendNode(categoryName, null);
            node.Tag = data;
            return node;
        }

        public void AddExtension(TreeListNode parent, string name, object data)
        {
            // The extension becomes a child of parent, tagged with its data; AfterCheckNode
            // forwards its checks only when that data is an ExtensionType.
            _tree.AppendNode(name, parent).Tag = data;
        }

        public void DisplayWarning(string warning) { _warning.Text = warning; }


        /// <summary>
        /// No handler watches these two boxes, so their setters need no Quietly.
        /// </summary>
        public bool ExcludeFilesInZip { get { return _excludeZip.Checked; } set { _excludeZip.Checked = value; } }
        public bool ExcludeReadOnlyFiles { get { return _excludeReadOnly.Checked; } set { _excludeReadOnly.Checked = value; } }

        /// <summary>
        /// Quietly keeps these writes from raising LimitFilesByDateChanged or the newer and older
        /// events through the handlers in the constructor.
        /// </summary>
        public bool LimitFilesByDate { get { return _limitByDate.Checked; } set { Quietly(() => _limitByDate.Checked = value); } }
        public bool IncludeFilesModified { get { return _include.Checked; } set { Quietly(() => _include.Checked = value); } }
        public bool ExcludeFilesModified { get { return _exclude.Checked; } set { Quietly(() => _exclude.Checked = value); } }

        /// <summary>
        /// The getters cut the control's decimal value down to an int; the setters go through the
        /// base class's SetValue.
        /// </summary>
        public int ImgOptNewerThan { get { return (int)_includeDays.Value; } set { SetValue(_includeDays, value); } }
        public int ImgOptOlderThan { get { return (int)_excludeDays.Value; } set { SetValue(_excludeDays, value); } }
        public bool ImgOptNewerThanEnabled { set { _includeDays.Enabled = value; } }
        public bool ImgOptOlderThanEnabled { set { _excludeDays.Enabled = value; } }
        /// <summary>
        /// Sets the same control as ImgOptOlderThanEnabled, so whichever of the two is set last
        /// decides.
        /// </summary>
        public bool SpinImageExcludeDaysEnabled { set { _excludeDays.Enabled = value; } }

        public int SpinImageIncludeDaysMin { set { SetMinimum(_includeDays, value); } }
        public int SpinImageIncludeDaysMax { set { SetMaximum(_includeDays, value); } }
        public int SpinImageExcludeDaysMin { set { SetMinimum(_excludeDays, value); } }
        public int SpinImageExcludeDaysMax { set { SetMaximum(_excludeDays, value); } }

        public bool RadioIncludeFilesEnabled { set { _include.Enabled = value; } }
        public bool RadioExcludeFilesEnabled { set { _exclude.Enabled = value; } }
        public bool LabelIncludeDaysEnabled { set { _includeDaysLabel.Enabled = value; } }
        public bool LabelExcludeDaysEnabled { set { _excludeDaysLabel.Enabled = value; } }
    }
}
