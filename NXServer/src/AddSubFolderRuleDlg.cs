/*
 * A dialog for adding a rule on a folder under a root folder. The user picks the folder in a shell
 * tree and chooses include or exclude; for an include rule they also pick settings and file types
 * profiles from two lists headed by the default. Every change of folder, rule kind or profile
 * raises PathSelected with the whole current choice. The presenter can then recheck it and answer
 * through ChangeWarning, SetWarningVisibility and SetOKEnabled. SetInitialControlsState has to run
 * before SelectFirstChildOfRoot, which reuses the root path it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LogicNP.FolderViewControl;
using SharedCS;
using SharedCS.FileTypes;
using SharedCS.Locations.View;
using SharedCS.Settings;

namespace NXServer
{
    /// <summary>
    /// Adds an include or exclude rule for a folder under a root folder; an include rule has its
    /// own settings and file types profiles.
    /// </summary>
    public class AddSubFolderRuleDlg : NXForm, IAddSubFolderRule
    {
        /// <summary>
        /// PathSelected gives the rule as a RuleType, while OkClicked gives it as a bool that is
        /// true for include.
        /// </summary>
        public delegate void PathSelectedHandler(string path, UniqueProfileID settingsId, UniqueProfileID filetypesId, SharedCS.Location.RuleType ruleType);
        public delegate void OkClickedHandler(string path, UniqueProfileID settingsId, UniqueProfileID filetypesId, bool isInclude);
        public event PathSelectedHandler PathSelected;
        public event Action<string> WarningChanged;
        public event Action IncludeSelected;
        public event Action ExcludeSelected;
        public event OkClickedHandler OkClicked;

        private readonly FolderView _folders = new FolderView { Dock = DockStyle.Fill };
        private readonly RadioButton _include = new RadioButton { Text = "Include this folder with its own profiles", AutoSize = true };
        /// <summary>
        /// Exclude starts checked, so a new rule is an exclude rule until the user switches.
        /// </summary>
        private readonly RadioButton _exclude = new RadioButton { Text = "Exclude this folder", AutoSize = true, Checked = true };
        private readonly ComboBox _settings = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        private readonly ComboBox _fileTypes = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        private readonly Label _warning = new Label { AutoSize = true };
        private readonly SimpleButton _okButton = new SimpleButton { Text = "Save" };
        /// <summary>
        /// Set by SetInitialControlsState and read back by SelectFirstChildOfRoot.
        /// </summary>
        private string _rootPath;

        public AddSubFolderRuleDlg(IResourceAccessor resourceAccessor, SettingsModel settings, FileTypesModel fileTypes) : base(resourceAccessor)
        {
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(480, 560);
            // The lists are filled before any handler is attached below, so selecting their first
            // entries here raises nothing.
            Fill(_settings, settings.ProfileNames, settings.DefaultProfileNameId);
            Fill(_fileTypes, fileTypes.ProfileNames, fileTypes.DefaultProfileNameId);
            _warning.ForeColor = resourceAccessor.WarningTextColour;

            FlowLayoutPanel options = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Bottom, Height = 230, WrapContents = false };
            options.Controls.AddRange(new Control[] { _exclude, _include, new Label { Text = "Settings profile:", AutoSize = true }, _settings,
                new Label { Text = "File types profile:", AutoSize = true }, _fileTypes, _warning });
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            SimpleButton cancelButton = new SimpleButton { Text = "Cancel" };
            cancelButton.Click += (s, e) => Close();
            _okButton.Click += (s, e) => OnOk();
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(_okButton);
            // The tree fills the form and is added first, so WinForms docks it last, into the room
            // the two bottom panels leave; the buttons, added last, sit at the very bottom.
            Controls.Add(_folders);
            Controls.Add(options);
            Controls.Add(buttons);

            _folders.AfterSelect += (s, e) => RaisePathSelected();
            // Only the include button has a handler. The two radio buttons share one panel, so
            // switching either way changes _include.Checked, and this one handler covers both
            // directions: it raises IncludeSelected or ExcludeSelected and then PathSelected.
            _include.CheckedChanged += (s, e) =>
            {
                if (_include.Checked) IncludeSelected?.Invoke(); else ExcludeSelected?.Invoke();
                RaisePathSelected();
            };
            _settings.SelectedIndexChanged += (s, e) => RaisePathSelected();
            _fileTypes.SelectedIndexChanged += (s, e) => RaisePathSelected();
        }

        private static void Fill(ComboBox combo, List<ProfileNameIdPair> profiles, ProfileNameIdPair defaultProfile)
        {
            // The default profile always takes index 0, which Select falls back to.
            combo.Items.Add(defaultProfile);
            foreach (ProfileNameIdPair profile in profiles)
            {
                combo.Items.Add(profile);
            }
            combo.SelectedIndex = 0;
        }

        private static UniqueProfileID Chosen(ComboBox combo)
        {
            // From Fill on, every list holds at least the default and has a selection, so the cast
            // always has an item to read.
            return ((ProfileNameIdPair)combo.SelectedItem).ID;
        }

        private string SelectedPath { get { return _folders.SelectedNode == null ? string.Empty : _folders.SelectedNode.Path; } }

        private void RaisePathSelected()
        {
            // With no folder chosen in the tree, nothing is raised.
            if (_folders.SelectedNode != null)
            {
                PathSelected?.Invoke(SelectedPath, Chosen(_settings), Chosen(_fileTypes),
                                     _include.Checked ? SharedCS.Location.RuleType.InclSubfolderRule : SharedCS.Location.RuleType.ExclSubfolderRule);
            }
        }

        private void OnOk()
        {
            // With no folder chosen, Save leaves the dialog open and raises nothing.
            if (_folders.SelectedNode != null)
            {
                OkClicked?.Invoke(SelectedPath, Chosen(_settings), Chosen(_fileTypes), _include.Checked);
                Close();
            }
        }

        public bool IsEditMode { set { } }

        public void ShowAddSubFolderRuleView() { ShowDialog(); }

        public void SetInitialControlsState(string rootPath)
        {
            _rootPath = rootPath;
            _warning.Visible = false;
            _folders.SetSpecialFolderAsRoot(SpecialFolders.Desktop);
            _folders.SelectNode(rootPath, false, true);
            // Exclude is checked on a fresh dialog, so the profile lists start disabled.
            SetProfilesControlsState(_include.Checked);
        }

        public void SelectFirstChildOfRoot()
        {
            FOVTreeNode root = _folders.SelectNode(_rootPath, false, true);
            // If the root cannot be found or has no subfolders, the current selection stays as it
            // is.
            if (root != null && root.Nodes.Count > 0)
            {
                _folders.SelectedNode = (FOVTreeNode)root.Nodes[0];
            }
        }

        public void ChangeWarning(string warning)
        {
            _warning.Text = warning;
            // The shown text is also passed out through WarningChanged; MainForm joins that event
            // to the presenter's OnWarningChanged.
            WarningChanged?.Invoke(warning);
        }

        public void SetWarningVisibility(bool isVisible) { _warning.Visible = isVisible; }

        public void SetOKEnabled(bool state) { _okButton.Enabled = state; }

        public void SetProfilesControlsState(bool enabled) { _settings.Enabled = _fileTypes.Enabled = enabled; }

        public void SetTitleText(string title) { Text = title; }

        public void SetSettingsId(ProfileNameIdPair settingsId) { Select(_settings, settingsId); }

        public void SetFileTypesId(ProfileNameIdPair filetypesId) { Select(_fileTypes, filetypesId); }

        private static void Select(ComboBox combo, ProfileNameIdPair profile)
        {
            // A profile not in the list gives IndexOf -1, and Math.Max turns that into 0, the
            // default. For a list [default, A, B], asking for B selects index 2, and asking for a
            // C that is no longer listed selects index 0.
            combo.SelectedIndex = Math.Max(0, combo.Items.IndexOf(profile));
        }

        public void SelectFolderPath(string pathToSelect) { _folders.SelectNode(pathToSelect, true, false); }

        public void SetFolderTypeControl(bool isIncludedSelected)
        {
            // Setting _include runs its CheckedChanged handler only when the value actually
            // changes; that handler then raises the include or exclude event and PathSelected.
            _include.Checked = isIncludedSelected;
            _exclude.Checked = !isIncludedSelected;
        }
    }
}
