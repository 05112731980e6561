/*
 * View contract for the add or edit location dialog. The presenter sets mode, title, warning, OK
 * state and profile choices, and selects a folder path.
 */
namespace SharedCS.Locations.View
{
    public interface IAddLocation
    {
        bool IsEditMode { set; }

        void ShowAddLocationView();
        void ChangeWarning(string warning);
        void SetWarningVisibility(bool isVisible);
        void SetOKEnabled(bool state);
        void SetInitialControlsState();

        void SetTitleText(string title);

        void SetSettingsId(Settings.ProfileNameIdPair settingsId);
        void SetFileTypesId(Settings.ProfileNameIdPair filetypesId);

        void SelectFolderPath(string pathToSelect);
    }
}
