/*
 * Presenter for the dialog that adds a subfolder rule under an included root. OnAddSubFolderRule
 * stores the root on the model, resets the view to add mode with null profiles and shows it.
 * OnPathSelected validates each chosen path, compares it with the model's CachedLocations and
 * passes any warning text to the view. OnWarningChanged decides whether that warning is visible
 * and whether OK is enabled. OnAcceptPath finally hands the path to the model as an include or
 * exclude rule.
 */
using SharedCS.Settings;
using SharedCS.Locations.Model;

namespace SharedCS.Locations.Presenter
{
    public class AddSubFolderRule
    {
        View.IAddSubFolderRule _iAddSubFolderRuleView;
        Model.ILocations _iLocModel;
        IResourceAccessor _iResourcesAccessor;
        /// <summary>
        /// When true, the next OnWarningChanged call hides the warning text. Every such call clears
        /// the flag again, so it covers only one warning.
        /// </summary>
        bool _suppressWarning;

        public AddSubFolderRule(View.IAddSubFolderRule iAddSubFolderRuleView, Model.ILocations iLocModel, IResourceAccessor iResourcesAccessor)
        {
            _iAddSubFolderRuleView = iAddSubFolderRuleView;
            _iLocModel = iLocModel;
            _iResourcesAccessor = iResourcesAccessor;
        }

        public void OnAddSubFolderRule(string rootPath)
        {
            // Cleared first so the first warning raised while opening the dialog is shown.
            _suppressWarning = false;
            _iLocModel.ParentInclOfCurrentSubRule = rootPath;
            _iAddSubFolderRuleView.IsEditMode = false;
            _iAddSubFolderRuleView.SetTitleText(Properties.Resources.AddSubFolderRuleWindowTitle);
            _iAddSubFolderRuleView.SetSettingsId(ProfileNameIdPair.NullProfileNameIdPair());
            _iAddSubFolderRuleView.SetFileTypesId(ProfileNameIdPair.NullProfileNameIdPair());
            _iAddSubFolderRuleView.SetInitialControlsState(rootPath);
            _iAddSubFolderRuleView.SelectFirstChildOfRoot();
            _iAddSubFolderRuleView.ShowAddSubFolderRuleView();
        }

        public void OnAcceptPath(string selPath, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID, bool isIncludePath)
        {
            // The path is converted with EnsureUNCpath, and AddSinglePath then strips a trailing
            // backslash before the rule is added.
            selPath = BasicPathUtils.EnsureUNCpath(selPath);
            Location.RuleType type = isIncludePath ? Location.RuleType.InclSubfolderRule : Location.RuleType.ExclSubfolderRule;
            _iLocModel.AddSinglePath(selPath, settingsProfID, filetypesProfID, type);
        }

        public void OnPathSelected(string path, UniqueProfileID settingsId, UniqueProfileID filetypesId, Location.RuleType ruleType)
        {
            string pathWarning = string.Empty;

            // From here on the checks use the path that CheckPath returns, not the one passed in.
            path = _iLocModel.CheckPath(path, out pathWarning, _iResourcesAccessor);

            bool bSelPathIsCurrentSelection = BasicPathUtils.PathAEqualsPathB(path, _iLocModel.CurrentLocationSelection);
            Location matchedLocation = null;
            // Duplicate checks run only when CheckPath gave no warning, so a path problem always
            // takes priority over a duplicate warning.
            if (string.Empty == pathWarning)
            {
                LocationUtils.GetMatchedLocationIfAlreadyInList(new Location(path, settingsId, filetypesId, ruleType, true), _iLocModel.CachedLocations, out matchedLocation);

                bool bLocationToAddIsWithinExistingLoc = null != matchedLocation;

                // Re-selecting the current location, or matching an existing location with an
                // include rule, counts as already added.
                if (bSelPathIsCurrentSelection || (bLocationToAddIsWithinExistingLoc && Location.RuleType.InclSubfolderRule == ruleType))
                {
                    pathWarning = Properties.Resources.LocationAlreadyAddedWarningString;
                }
                else if (bLocationToAddIsWithinExistingLoc)
                {
                    if (Location.RuleType.InclSubfolderRule == ruleType)
                    {
                        pathWarning = Properties.Resources.LocationAlreadyAddedWarningString;
                    }
                    else if (Location.RuleType.ExclSubfolderRule == ruleType)
                    {
                        // For an exclude rule, a match on the same path means the folder is
                        // already excluded. A match on a different path gives the subfolder
                        // warning instead.
                        if (BasicPathUtils.PathAEqualsPathB(path, matchedLocation.Path))
                        {
                            pathWarning = Properties.Resources.LocationAlreadyExcluded;
                        }
                        else
                        {
                            pathWarning = Properties.Resources.LocationExcludeSubfolderWarning;
                        }
                    }
                }
            }

            _iAddSubFolderRuleView.ChangeWarning(pathWarning);
        }

        public void OnWarningChanged(string warningMsg)
        {
            string warning = string.Empty;

            if (!_suppressWarning)
            {
                warning = warningMsg;
            }

            // The text's visibility follows the possibly suppressed warning. OK is enabled only
            // from the real message, so a hidden warning still disables OK.
            _iAddSubFolderRuleView.SetWarningVisibility(warning != string.Empty);
            _iAddSubFolderRuleView.SetOKEnabled(warningMsg == string.Empty);
            _suppressWarning = false;
        }

        public void OnExcludeFolderSelected()
        {
            _iAddSubFolderRuleView.SetProfilesControlsState(false);
        }

        public void OnIncludeFolderSelected()
        {
            // Suppresses the text of the next warning only; that warning still decides whether OK
            // is enabled.
            _suppressWarning = true;
            _iAddSubFolderRuleView.SetProfilesControlsState(true);
        }
    }
}
