/*
 * Presenter for adding a single root folder location, sitting between an add-location view and the
 * locations model. OnAddLocation puts the view in add mode, clears both profile selections and
 * shows it modally. OnPathSelected runs each picked path through the model's checks and hands the
 * resulting warning (empty when none) to the view's ChangeWarning. OnWarningChanged turns that
 * warning into label visibility and the OK button state. OnAcceptPath converts the chosen path to
 * UNC form and stores it in the model.
 */
using SharedCS.Settings;
using SharedCS.Locations.View;
using SharedCS.Locations.Model;
using System.IO;

namespace SharedCS.Locations.Presenter
{
    public class AddLocation
    {
        #region Constructor

        /// <summary>
        /// All three collaborators are kept for the presenter's lifetime and are not null-checked
        /// here.
        /// </summary>
        public AddLocation(IAddLocation iAddLocView, Model.ILocations iLocModel, IResourceAccessor iResourcesAccessor)
        {
            _iAddLocView = iAddLocView;
            _iLocModel = iLocModel;
            _iResourcesAccessor = iResourcesAccessor;
        }

        #endregion

        #region Public methods

        public void OnAddLocation()
        {
            // Clearing edit mode makes the dialog raise its Add* events rather than the Edit*
            // ones.
            _iAddLocView.IsEditMode = false;

            // Passing the null pair makes the dialog raise SetSelectedSettingsProfile, so any
            // listener resets the settings choice.
            _iAddLocView.SetSettingsId(ProfileNameIdPair.NullProfileNameIdPair());
            _iAddLocView.SetFileTypesId(ProfileNameIdPair.NullProfileNameIdPair());

            _iAddLocView.SetInitialControlsState();
            _iAddLocView.SetTitleText(Properties.Resources.AddFolderWindowTitle);
            // On the dialog this is a modal ShowDialog, so the call returns only after the window
            // closes.
            _iAddLocView.ShowAddLocationView();
        }

        public void OnAcceptPath(string selPath, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID)
        {
            // Ensure we are using the UNC path ready to save
            selPath = BasicPathUtils.EnsureUNCpath(selPath);
            // The path is stored as a root folder rule with the two profile IDs exactly as the
            // view supplied them.
            _iLocModel.AddSinglePath(selPath, settingsProfID, filetypesProfID, Location.RuleType.RootFolderPath);
        }

        public void OnPathSelected(string selPath, UniqueProfileID settingsId, UniqueProfileID filetypesId)
        {
            string msg = string.Empty;

            // First - see if it looks like a valid path.
            string checkedPath = _iLocModel.CheckPath(selPath, out msg, _iResourcesAccessor);

            Location locInTree = null;

            // An empty message means CheckPath accepted the path, so only then do the duplicate
            // and directory checks run.
            if (string.Empty == msg)
            {
                // Next - see if it's already somewhere in our list.
                LocationUtils.GetMatchedLocationIfAlreadyInList(new Location(checkedPath, settingsId, filetypesId, Location.RuleType.RootFolderPath, true), _iLocModel.CachedLocations, out locInTree);

                // The duplicate warning takes precedence, so a path that is already listed and
                // also missing on disk shows only the duplicate warning.
                if (locInTree != null)
                {
                    msg = Properties.Resources.LocationAlreadyAddedWarningString;
                }
                else if (!Directory.Exists(selPath))
                {
                    msg = Properties.Resources.NotFileSystemDirWarningString;
                }
            }
            
            // This is called even when msg is empty, which lets the view clear an earlier warning.
            _iAddLocView.ChangeWarning(msg);
        }

        public void OnWarningChanged(string warning)
        {
            // Visibility and OK are opposites: any non-empty warning hides nothing but disables
            // OK.
            _iAddLocView.SetWarningVisibility(warning != string.Empty);
            _iAddLocView.SetOKEnabled(warning == string.Empty);
        }
        #endregion

        #region Private Members

        private readonly IAddLocation _iAddLocView;
        private readonly Model.ILocations _iLocModel;
        private readonly IResourceAccessor _iResourcesAccessor;

        #endregion
    }
}
