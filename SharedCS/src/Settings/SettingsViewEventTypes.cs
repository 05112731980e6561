/*
 * Declares the callback signatures for a settings dialog's cancel, generic notification, profile
 * name change and OK click.
 */
namespace SharedCS.Settings
{
    public class SettingsViewEventTypes
    {
        public delegate void SettingsDlgCancelledHandler();
        public delegate void SettingsEventNotification();
        public delegate void SettingsDlgProfileNameChangedHandler(string profileName);
        public delegate void SettingsOKButtonClickedHandler(string profileName);
    }
}
