using System.Collections.Generic;
using System.Windows.Forms;
using SharedCS.FileTypes.View;
using SharedCS.FileTypes.Model;
using DevExpress.XtraTreeList.Nodes;
using SharedCS.Properties;

// The DetailedFileTypes class takes in input events from the UI and makes associated changes to the 
// model and UI.  It's an example of a fairly typical Model View Presenter (MVP) retained mode UI 
// implementation, except MVP is usually centered on the Presenter, which in this design would be
// FileTypeSelection.  The main reason it's necessary to have this class at all is that the model maintains
// counts of how many non-optimizable items there are in each directory, where non-optimizable includes
// physically unopimizeable plus NOT SELECTED because the user has unchecked the corresponding box in the UI.
//
// The selection tree is rooted by nodes representing Office, Other, and any future category type.  Each may
// have a collection of nodes representing extension names.
//
// One interesting aspect of the implementation is when the user unchecks an entry we need to both hide the
// unchecked state and potentially make other legitimate states consistent.  Consider the following three
// conditions, all of which are consistent when the user checks all entries in the dialog and closes it:
// (a) Office is checked, and .docx is checked,
// (b) Office is not checked, but .docx is checked,
// (c) Office is checked, but .docx is not checked
// If the user now unchecks .docx in cases b or c, the the tree state would be inconsistent, so we'll force
// Office to be unchecked in those two cases, resulting in (b) becoming all unchecked, and (c) becoming
// consistent with Office unchecked and all its nodes checked.  Also requiring the model to be consistent
// at all times simplifies our counting logic, because we don't have to determine what Office's state should
// be after completing selection
//

namespace SharedCS.FileTypes.Presenter
{
    public class DetailedFileTypes
    {
        // Default value for images that haven't been optimized in either less than or more than days
        private readonly int DEFAULT_DAYS_LIMIT = 7;
        // Minimum value that us configurable on the image optimization setting
        private readonly int DAYS_SPIN_MIN = 1;
        // Maximum value that us configurable on the image optimization setting
        private readonly int DAYS_SPIN_MAX = 99999;
        // Interface for the class to access the dialog box
        private FileTypes.View.IDetailedFileTypes _view;
        // Interface for the class to access the model
        private FileTypes.Model.IFileTypes _model;
        // List to maintain the root nodes in the view's tree that we're reflecting our state into
        private List<TreeListNode> roots;

        // The presenter implementation calls this to create root tree nodes and subtrees
        private void CreateNodeSubtree(string nodeName, FileTypeCategory category, bool hasSubNodes)
        {
            // For a category with sub-nodes this tag has an empty extension, which
            // OnTreeCheckboxStateChange reads as a whole-category toggle.
            ExtensionType typeExtension = new ExtensionType(category);
            TreeListNode root = null;

            // Get the collection of extensions for the category from the counter
            List<ExtensionType> children = _model.GetFileExtensionsForCategory(category);
            
            if (hasSubNodes == false)
            {
                // Create just a parent for the "unknown".  setup the presenter-view binding   
                root = _view.CreateCategory(nodeName, children[0]);
                roots.Add(root);
                return;
            }

            // Create a parent and a bunch of children.  setup the presenter-view binding
            root = _view.CreateCategory(nodeName, typeExtension);
            roots.Add(root);
            foreach (ExtensionType child in children)
            {
                _view.AddExtension(root, child.UserVisibleString(), child);
            }
        }

        // Based on the state in the model, sets the check boxes in the UI
        private void UpdateCheckStates()
        {
            foreach (TreeListNode node in roots)
            {
                // Root tags are read back as ExtensionType; a null tag skips the node and its
                // children.
                ExtensionType category = (ExtensionType)node.Tag;
                if (category != null)
                {
                    bool toggleAll = false;
                    // A category counts as checked only when the model reports All; any partial
                    // selection leaves the root unchecked, which keeps the tree consistent as
                    // described above.
                    if (_model.GetFileTypeInclusionForCategory(category._category) == FileTypeInclusion.ALL)
                    {
                        toggleAll = true;
                        node.Checked = true;
                    }
                    else
                    {
                        node.Checked = false;
                    }

                    foreach (TreeListNode child in node.Nodes)
                    {
                        ExtensionType extension = (ExtensionType)child.Tag;
                        // When the root is checked every child is shown checked whatever its own
                        // model state; otherwise each child reflects IsSelected.
                        child.Checked = (toggleAll || (extension != null) && _model.IsSelected(extension));
                    }
                }
            }
        }

        // Constructor
        public DetailedFileTypes(IDetailedFileTypes view, IFileTypes model)
        {
            _view = view;
            _model = model;
            roots = new List<TreeListNode>();
        }

        // Sets up the tree view in the UI based on what's in the list fileTypes and the contents of the counter represented in the model
        public void SetUpTrees(List<FileTypeCategoryItem> fileTypes)
        {
            foreach (FileTypeCategoryItem item in fileTypes)
            {
                CreateNodeSubtree(item.displayName, item.category, item.hasSubNodes);
            }
        }



        #region UIEvents

        // This method is called precisely once immediately before showing the dialog to allow it to call
        // methods on the view interface in order to set its state in the model
        public void OnShowDialog(string profileName)
        {
            // If the profile fails to load, the method returns before the spin ranges, checkboxes
            // and date controls are set, and the dialog is not shown.
            if (! _model.RestoreProfileValues(profileName))
            {
                MessageBox.Show("Failed to load profile values");
                return;
            }
            UpdateCheckStates();
            _view.SpinImageIncludeDaysMin = DAYS_SPIN_MIN;
            _view.SpinImageIncludeDaysMax = DAYS_SPIN_MAX;
            _view.SpinImageExcludeDaysMin = DAYS_SPIN_MIN;
            _view.SpinImageExcludeDaysMax = DAYS_SPIN_MAX;
            
            // An empty name means a new profile, so OK stays off until a name is typed;
            // SetOKEnabled recomputes this after the dialog returns.
            _view.OkEnabled = profileName != string.Empty; //true when editing existing profile; false when adding new profile
            _view.ProfileName = profileName;
            UpdateControlEnableStates();

            // The UI and counter logic use opposite senses for IncludeFilesInZip,
            // NOT selecting files and inclusion of files being inverses of eachother
            _view.ExcludeFilesInZip = !_model.IncludeFilesInZip;
            _view.ExcludeReadOnlyFiles = !_model.IncludeReadOnlyFiles;

            // Zero in the model means no limit in that direction; the view then shows the default
            // of 7 days instead of 0.
            int olderLimit = _model.ImgOptOlderThan;
            _view.ExcludeFilesModified = (olderLimit > 0);
            _view.ImgOptOlderThan = (olderLimit == 0) ? DEFAULT_DAYS_LIMIT : olderLimit;

            int newerLimit = _model.ImgOptNewerThan;
            _view.IncludeFilesModified = (newerLimit > 0);
            _view.ImgOptNewerThan = (newerLimit == 0) ? DEFAULT_DAYS_LIMIT : newerLimit;

            // Update presenter-view wiring
            if ((olderLimit == 0) && (newerLimit == 0))
            {
                _view.IncludeFilesModified = true; // default is include, not exclude files.
                _view.LimitFilesByDate = false;
            }
            else
            {
                _view.LimitFilesByDate = true;
            }

            // This runs after the checkboxes are set so it can zero or recompute the model limits
            // from the view, and refresh the enable states.
            OnLimitFilesByDate();
            _view.ShowFileTypesDlg(profileName);
            SetOKEnabled();
        }

        // UI events bubble up to here for decision-making and model changing
        // This defines the core checkbox behavior.
        public void OnTreeCheckboxStateChange(ExtensionType type, bool isChecked)
        {
            // An empty extension marks a category root node, so the whole category is toggled.
            if (type._extension.Length == 0) // check for partial tree check
            {
                _model.ToggleCategory(type._category, isChecked);
            }
            else
            {
                _model.ToggleExtension(type, isChecked);
            }

            // Check states are rebuilt from the model after each change so the root and its
            // children stay consistent.
            UpdateCheckStates();
            if (!_model.AtLeastOneExtensionSelected())
            {
                _view.DisplayWarning(Resources.DetailedFileTypesNoSelectionWarning);
            }
            else
            {
                _view.DisplayWarning("");
            }
            // OK is re-evaluated because the change may have left no extension selected.
            SetOKEnabled();
        }

        public void OKButtonHandler()
        {
            // The UI and counter logic use opposite senses for IncludeFilesInZip,
            // NOT selecting files and inclusion of files being inverses of eachother
            _model.IncludeFilesInZip = !_view.ExcludeFilesInZip;
            _model.IncludeReadOnlyFiles = !_view.ExcludeReadOnlyFiles;
            _model.UpdateOrAddProfile(_view.ProfileName);
        }

        #endregion



        #region util
        public void OnFileTypesViewProfileNameChanged()
        {
            SetOKEnabled();
        }

        private void SetOKEnabled()
        {
            // existing profile
            string profileName = _view.ProfileName;
            // A non-empty name must be unique and at least one extension selected; a null name
            // needs only the selection, while an empty name always disables OK.
            bool profileEnabled =
                ((profileName != null) &&
                (profileName.Length > 0) &&
                _model.IsUniqueName(profileName) &&
                _model.AtLeastOneExtensionSelected())
                ||
                ((profileName == null) && _model.AtLeastOneExtensionSelected()); 

            _view.OkEnabled = profileEnabled;
        }

        #endregion

        #region Interaction between image optimization controls
        public void OnImgOptOlderThanCheckChanged()
        {
            UpdateOlderAndNewerThanValues();
            UpdateControlEnableStates();
        }

        // When "Include Files were/were not modified in the last.." is checked, 
        // clear the "Exclude Files were modified in the last..
        // When "Exclude Files were modified in the last.." is checked,
        // clear the "Include Files were/were not modified in the last..".
        private void UpdateOlderAndNewerThanValues()
        {
            // Only one limit is kept: the chosen option copies its day count from the view and the
            // other limit is zeroed, because zero means unused.
            if (_view.IncludeFilesModified)
            {
                _model.ImgOptNewerThan = _view.ImgOptNewerThan;
                _model.ImgOptOlderThan = 0;
            }
            else
            {
                _model.ImgOptOlderThan = _view.ImgOptOlderThan;
                _model.ImgOptNewerThan = 0;
            }
        }

        public void OnImgOptNewerThanCheckChanged()
        {
            UpdateOlderAndNewerThanValues();
            UpdateControlEnableStates();
        }

        // Making this a private method to update enable states since it's not
        // really doing anything that merits an OnText() type name
        private void UpdateControlEnableStates()
        {
            // The day spinners are enabled only when date limiting is on and their own option is
            // chosen.
            if (_view.LimitFilesByDate)
            {
                _view.ImgOptOlderThanEnabled = _view.ExcludeFilesModified;
                _view.ImgOptNewerThanEnabled = _view.IncludeFilesModified;
            }
            else
            {
                _view.ImgOptOlderThanEnabled = false;
                _view.ImgOptNewerThanEnabled = false;
            }

            _view.RadioIncludeFilesEnabled = _view.LimitFilesByDate;
            _view.RadioExcludeFilesEnabled = _view.LimitFilesByDate;
            _view.LabelIncludeDaysEnabled = _view.LimitFilesByDate;
            _view.LabelExcludeDaysEnabled = _view.LimitFilesByDate;
        }

        public void OnLimitFilesByDate()
        {
            if (!_view.LimitFilesByDate)
            {
                // Turning the date limit off zeroes both model limits, the same state the dialog
                // reads as no limit.
                _model.ImgOptNewerThan = _model.ImgOptOlderThan = 0;
            }
            else
            {
                UpdateOlderAndNewerThanValues();
            }

            UpdateControlEnableStates();
        }

        public void OnIncludeFilesChanged()
        {
            UpdateControlEnableStates();
        }
        #endregion
    }
}
