/*
 * View contract for the dialog that adds or edits a subfolder rule under a root path. The
 * presenter sets edit mode, title, warning, OK and profile control states, profile choices, the
 * selected folder, and whether include or exclude is chosen.
 */
namespace SharedCS.Locations.View
{
    public interface IAddSubFolderRule
    {
        bool IsEditMode { set; }

        void ShowAddSubFolderRuleView();

        void SetInitialControlsState(string rootPath);

        void SelectFirstChildOfRoot();

        void ChangeWarning(string warning);
        void SetWarningVisibility(bool isVisible);

        void SetOKEnabled(bool state);
        void SetProfilesControlsState(bool enabled);

        void SetTitleText(string title);

        void SetSettingsId(Settings.ProfileNameIdPair settingsId);
        void SetFileTypesId(Settings.ProfileNameIdPair filetypesId);

        void SelectFolderPath(string pathToSelect);

        void SetFolderTypeControl(bool isIncludedSelected);
        
    }
}
