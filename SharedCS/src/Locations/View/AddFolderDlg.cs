/*
 * A modal folder-picker form used both to add and to edit a location, with a shell folder tree and
 * two profile combos for file types and settings. It holds no location logic: user actions become
 * events, and the _editMode flag, set through IsEditMode, chooses the Add or Edit variant of the
 * OK, path-selected and warning-changed events. AddLocation's OnPathSelected answers a path
 * selection by calling ChangeWarning, which updates the label text and raises the warning event so
 * a listener can call SetWarningVisibility and SetOKEnabled. The folder tree is locked down by
 * cancelling drag and drop, shell commands and context menus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LogicNP.FolderViewControl;
using SharedCS.FileTypes;
using SharedCS.Settings;

namespace SharedCS.Locations.View
{
    public partial class AddFolderDlg : NXForm, IAddLocation, IFileTypesProfileChooser, ISettingsProfileChooser
    {
        #region Public Interface.

        // Delegates.
        public delegate void OkClickedHandler(string selectedPath, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID);
        /// <summary>
        /// Path-selected handlers receive a null ID for any combo that has nothing selected.
        /// </summary>
        public delegate void PathSelectedHandler(string selectedPath, UniqueProfileID settingsId, UniqueProfileID filetypesId);
        public delegate void FileTypesBtnHandler(string profileName);
        public delegate void SettingsBtnHandler(string profileName);
        public delegate void FileTypesSelectionChangedHandler();
        public delegate void SettingsSelectionChangedHandler();
        public delegate void AddFolderDlgLoadHandler();
        public delegate void WarningChangedHandler(string warning);
        public delegate void SetSelectedSettingsProfileHandler(ProfileNameIdPair selPair);
        public delegate void SetSelectedFileTypesProfileHandler(ProfileNameIdPair selPair);

        /// <summary>
        /// Each Add/Edit event pair carries the same data; only _editMode decides which one of the
        /// pair is raised.
        /// </summary>
        public event OkClickedHandler AddOkClicked;
        public event OkClickedHandler EditOkClicked;
        public event PathSelectedHandler AddPathSelected;
        public event PathSelectedHandler EditPathSelected;
        public event WarningChangedHandler AddWarningChanged;
        public event WarningChangedHandler EditWarningChanged;
        public event FileTypesBtnHandler FileTypesButtonClicked;
        public event SettingsBtnHandler SettingsButtonClicked;
        public event FileTypesSelectionChangedHandler FileTypesSelectionChanged;
        public event SettingsSelectionChangedHandler SettingsSelectionChanged;
        public event AddFolderDlgLoadHandler AddFolderDlgLoad;
        /// <summary>
        /// Raised from SetSettingsId and SetFileTypesId, so the dialog forwards a selection request
        /// to whoever owns the profile lists.
        /// </summary>
        public event SetSelectedSettingsProfileHandler SetSelectedSettingsProfile;
        public event SetSelectedFileTypesProfileHandler SetSelectedFileTypesProfile;

        #region IFileTypesProfileChooser implementation.

        /// <summary>
        /// Assigning replaces the combo's whole item list; the current selection index is not
        /// restored here.
        /// </summary>
        public List<ProfileNameIdPair> FileTypesProfileOptions
        {
            set
            {
                filesToIncludeCombo.Properties.Items.Clear();
                foreach (ProfileNameIdPair pNID in value)
                    filesToIncludeCombo.Properties.Items.Add(pNID);
            }
        }
        public bool FileTypesProfileEditBtnState { set => fileTypesEditButton.Enabled = value; }
        public string FileTypesProfileEditBtnText { set => fileTypesEditButton.Text = value; }
        /// <summary>
        /// -1 means nothing selected, following the combo's SelectedIndex convention.
        /// </summary>
        public int FileTypesSelProfile { get => filesToIncludeCombo.SelectedIndex; set => filesToIncludeCombo.SelectedIndex = value; }
        /// <summary>
        /// The getter casts the selected item, so it relies on every combo item being a
        /// ProfileNameIdPair, which the options setter ensures.
        /// </summary>
        public ProfileNameIdPair FileTypesSelProfileNameIdPair { get => (ProfileNameIdPair)filesToIncludeCombo.SelectedItem; set => filesToIncludeCombo.SelectedItem = value; }

        #endregion

        #region ISettingsProfileChooser implementation.

        /// <summary>
        /// Like FileTypesProfileOptions, assignment clears and refills the settings combo.
        /// </summary>
        public List<ProfileNameIdPair> SettingsProfileOptions
        {
            set
            {
                settingsCombo.Properties.Items.Clear();
                foreach (ProfileNameIdPair pNID in value)
                    settingsCombo.Properties.Items.Add(pNID);
            }
        }
        public bool SettingsProfileEditBtnState { set => settingsEditButton.Enabled = value; }
        public string SettingsProfileEditBtnText { set => settingsEditButton.Text = value; }
        public int SettingsSelProfile { get => settingsCombo.SelectedIndex; set => settingsCombo.SelectedIndex = value; }
        public ProfileNameIdPair SettingsSelProfileNameIdPair { get => (ProfileNameIdPair)settingsCombo.SelectedItem; set => settingsCombo.SelectedItem = value; }

        #endregion

        /// <summary>
        /// Write-only; the flag is read by ChangeWarning, saveLocationButton_Click and
        /// addLocationFolderView_AfterSelect to pick Add or Edit events.
        /// </summary>
        public bool IsEditMode { set { _editMode = value; } }
        #endregion

        #region Private Members

        /// <summary>
        /// Defaults to false, so the dialog acts in add mode until told otherwise.
        /// </summary>
        private bool _editMode;

        #endregion

        #region Constructor.

        public AddFolderDlg(IResourceAccessor accessor) : base(accessor)
        {
            InitializeComponent();

            // The warning icon sits at index 0 of a one-image list so the label shows it beside
            // the text.
            ImageList warningImage = new ImageList();
            warningImage.ColorDepth = ColorDepth.Depth32Bit;
            warningImage.Images.Add(Properties.Resources.Warning);
            warningLabel.Appearance.ImageList = warningImage;
            warningLabel.Appearance.ImageIndex = 0;
            warningLabel.Appearance.ForeColor = _resourceAccessor.WarningTextColour;
        }

        #endregion

        #region Public methods.

        /// <summary>
        /// The dialog does not change its own combo here; it only raises SetSelectedSettingsProfile
        /// with the given pair.
        /// </summary>
        public void SetSettingsId(ProfileNameIdPair settingsPair)
        {
            // Notify the 'owner' of this dialog that the value has been requested by user, and then accessed by a client.
            SetSelectedSettingsProfile?.Invoke(settingsPair);
        }

        public void SetFileTypesId(ProfileNameIdPair filetypesPair)
        {
            // Notify the 'owner' of this dialog that the value has been requested by user, and then accessed by a client.
            SetSelectedFileTypesProfile?.Invoke(filetypesPair);
        }

        /// <summary>
        /// Resets the warning and limits the tree to ordinary visible folders under Desktop, with
        /// renaming, zip folders and drag and drop turned off.
        /// </summary>
        public void SetInitialControlsState()
        {
            warningLabel.Visible = false;

            addLocationFolderView.ShowHiddenObjects = false;
            addLocationFolderView.ShowSpecialFolders = false;
            addLocationFolderView.AllowDragDrop = false;
            addLocationFolderView.AllowNodeRenaming = false;
            addLocationFolderView.AllowZipFolders = false;
            addLocationFolderView.SetSpecialFolderAsRoot(LogicNP.FolderViewControl.SpecialFolders.Desktop);
        }

        /// <summary>
        /// Modal: the caller blocks until Close is called by OK, Cancel or the window itself.
        /// </summary>
        public void ShowAddLocationView()
        {
            base.ShowDialog();
        }

        /// <summary>
        /// Does nothing for a null, empty or non-existent path, so no selection event is raised in
        /// that case.
        /// </summary>
        public void SelectFolderPath(string pathToSelect)
        {
            if (! String.IsNullOrEmpty(pathToSelect) && System.IO.Directory.Exists(pathToSelect))
            {
                bool networkPath = false;
                // The Network or Computer special folder is selected first so its branch is open
                // before the target path is selected.
                if (BasicPathUtils.IsPathNetworkPath(pathToSelect))
                {
                    // Expand the Network special folder to show its contents.
                    var networkPidl = addLocationFolderView.Utilities.GetSpecialFolderPIDL(SpecialFolders.Network);
                    addLocationFolderView.SelectNode(networkPidl, false, true);
                    networkPath = true;
                }
                else
                {
                    // Expand the Computer special folder to show its contents.
                    var computerPIDL = addLocationFolderView.Utilities.GetSpecialFolderPIDL(SpecialFolders.Computer);
                    addLocationFolderView.SelectNode(computerPIDL, false, true);
                }

                addLocationFolderView.SelectNode(pathToSelect, true, networkPath);
                // Calls the selection handler directly so listeners are notified, but the handler
                // acts only while the form is visible.
                addLocationFolderView_AfterSelect(null, null);
            }
        }

        /// <summary>
        /// Setting the text alone does not show the label; visibility is left to the
        /// warning-changed listener.
        /// </summary>
        public void ChangeWarning(string warning)
        {
            if (warningLabel != null)
            {
                warningLabel.Text = warning;
                if (!_editMode)
                    AddWarningChanged?.Invoke(warning);
                else
                    EditWarningChanged?.Invoke(warning);
            }
        }

        /// <summary>
        /// Called after a warning change so the label appears only for non-empty text.
        /// </summary>
        public void SetWarningVisibility(bool isVisible)
        {
            warningLabel.Visible = isVisible;
        }

        /// <summary>
        /// Enabling OK also governs Enter, since this button is the form's AcceptButton.
        /// </summary>
        public void SetOKEnabled(bool state)
        {
            saveLocationButton.Enabled = state;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Reads both profile choices and the tree selection, raises the Add or Edit OK event, then
        /// closes the dialog.
        /// </summary>
        private void saveLocationButton_Click(object sender, EventArgs e)
        {
            if (settingsCombo != null && filesToIncludeCombo != null)
            {
                ProfileNameIdPair settingsPair = settingsCombo.SelectedItem != null ? (ProfileNameIdPair)settingsCombo.SelectedItem : null;
                ProfileNameIdPair filetypesPair = filesToIncludeCombo.SelectedItem != null ? (ProfileNameIdPair)filesToIncludeCombo.SelectedItem : null;

                // When neither combo has a selection both become null pairs; if exactly one is
                // unset, nothing is raised and the dialog stays open.
                if (settingsPair == null && filetypesPair == null)
                {
                    settingsPair = ProfileNameIdPair.NullProfileNameIdPair();
                    filetypesPair = ProfileNameIdPair.NullProfileNameIdPair();
                }

                // A tree selection is also required; with no selected node OK does nothing.
                if (settingsPair != null && filetypesPair != null && addLocationFolderView != null && addLocationFolderView.SelectedNode != null)
                {
                    string selection = addLocationFolderView.SelectedNode.Path;

                    if (! _editMode)
                        AddOkClicked?.Invoke(selection, settingsPair.ID, filetypesPair.ID);
                    else
                        EditOkClicked?.Invoke(selection, settingsPair.ID, filetypesPair.ID);
                    
                    // Close happens only after the event handlers return, so they see the dialog
                    // still open.
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Reports the selected folder, plus the current profile IDs, to the Add or Edit
        /// path-selected listeners.
        /// </summary>
        private void addLocationFolderView_AfterSelect(object sender, EventArgs e)
        {
            // Selection events that occur before the form is shown are ignored.
            if (this.Visible)
            {
                string selection = string.Empty;
                // ForParsing gives the parsing form of the shell name rather than the friendly
                // display name; with no node the empty string is sent.
                if (addLocationFolderView.SelectedNode != null)
                    selection = addLocationFolderView.Utilities.GetDisplayNameFromPIDL(addLocationFolderView.SelectedNode.Pidl, DisplayNameFlags.ForParsing);

                // The combos are checked for null before their selections are read.
                if (settingsCombo != null && filesToIncludeCombo != null)
                {
                    ProfileNameIdPair settingsPair = settingsCombo.SelectedItem != null ? (ProfileNameIdPair)settingsCombo.SelectedItem : null;
                    ProfileNameIdPair filetypesPair = filesToIncludeCombo.SelectedItem != null ? (ProfileNameIdPair)filesToIncludeCombo.SelectedItem : null;

                    UniqueProfileID settingsId = settingsPair != null ? settingsPair.ID : null;
                    UniqueProfileID filetypesId = filetypesPair != null ? filetypesPair.ID : null;

                    if (!_editMode)
                        AddPathSelected?.Invoke(selection, settingsId, filetypesId);
                    else
                        EditPathSelected?.Invoke(selection, settingsId, filetypesId);
                }
            }
        }

        /// <summary>
        /// Every drag stage reports no effect, so items cannot be dragged from or dropped onto the
        /// tree.
        /// </summary>
        private void addLocationFolderView_FolderViewDragStart(object sender, FolderViewDragStartEventArgs e)
        {
            e.Effects = DragDropEffects.None;
        }

        private void addLocationFolderView_FolderViewDragOver(object sender, FolderViewDragOverEventArgs e)
        {
            e.Effects = DragDropEffects.None;
        }

        private void addLocationFolderView_FolderViewDragDrop(object sender, FolderViewDragDropEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void cancelLocationButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Cancelling here stops any shell command, such as opening or deleting, from running on a
        /// tree item.
        /// </summary>
        private void addLocationFolderView_BeforeShellCommandExecute(object sender, BeforeShellCommandExecuteEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The shell context menu is suppressed entirely.
        /// </summary>
        private void addLocationFolderView_PopupContextMenu(object sender, PopupContextMenuEventArgs e)
        {
            e.Cancel = true;
        }
        
        /// <summary>
        /// The combo's current EditValue is passed as text, via ToString, to the listener.
        /// </summary>
        private void fileTypesEditButton_Click(object sender, EventArgs e)
        {
            // Call the 'FileTypesButtonClicked' event handler, only when one is attached.
            if (FileTypesButtonClicked != null)
                FileTypesButtonClicked(filesToIncludeCombo.EditValue.ToString());
        }

        private void settingsEditButton_Click(object sender, EventArgs e)
        {
            // Call the 'SettingsButtonClicked' event handler, only when one is attached.
            if (SettingsButtonClicked != null)
                SettingsButtonClicked(settingsCombo.EditValue.ToString());
        }

        /// <summary>
        /// The listener gets no arguments and must read FileTypesSelProfileNameIdPair itself.
        /// </summary>
        private void filesToIncludeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            FileTypesSelectionChanged?.Invoke();
        }

        private void optimizationSettingsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsSelectionChanged?.Invoke();
        }

        /// <summary>
        /// Raised on the form's Load event, before the user can interact.
        /// </summary>
        private void AddFolderDlg_Load(object sender, EventArgs e)
        {
            AddFolderDlgLoad?.Invoke();
        }

        /// <summary>
        /// Both profile combos share this drawing hook, which defers to ComboBoxEdit_OnDrawItem.
        /// </summary>
        private void OnDrawComboBoxItem(object sender, ListBoxDrawItemEventArgs e)
        {
            ComboBoxEdit_OnDrawItem(sender, e);
        }

        #endregion

        #region IView interface

        /// <summary>
        /// Sets the add location dialog's title.
        /// </summary>
        /// <param name="title"></param>
        public void SetTitleText(string title)
        {
            // Used by the presenter to tell add mode from edit mode visually.
            this.Text = title;
        }

        #endregion
    }
}
