/*
 * Drives the service-account dialog: it fills the view from the model or an account set
 * beforehand, shows it, and on save tests then applies the credentials. Each failing model result
 * becomes a view warning, and the dialog closes only on success.
 */
using System.Globalization;
using SharedCS.ServiceConfig.View;
using Model = SharedCS.ServiceConfig.Model;

namespace SharedCS.ServiceConfig.Presenter {

    /// <summary>
    /// Summary description for the presenter for ServiceConfig
    /// </summary>
    public class ServiceConfig
    {
        private readonly IServiceConfig _view;
        private readonly Model.IServiceConfig _model;
        /// <summary>
        /// When set, it takes the place of the account read from the service in
        /// OnChangeServiceConfig.
        /// </summary>
        private string _username;

        public ServiceConfig(IServiceConfig view, Model.IServiceConfig model)
        {
            _view = view;
            _model = model;
        }

        public string Username {
            set {
                _username = value;
            }
        }

        public void OnChangeServiceConfig()
        {
            string userName = _username ?? _model.ServiceUserName;
            // LocalSystem, in any letter case, ticks the LocalSystem option and leaves the user
            // name box empty.
            if(string.Compare(userName, "LocalSystem", true, CultureInfo.InvariantCulture) == 0) {
                _view.LocalSystemAccount = true;
                _view.UserName = "";
            } else {
                _view.LocalSystemAccount = false;
                _view.UserName = userName;
            }

            _view.ShowServiceConfigView();
        }

        public void OnSaveServiceConfig(string userName, string password)
        {
            _view.WaitCursor = true;

            try
            {
                // Credentials are tested before being written, so a password that cannot start the
                // service's executable never reaches the service configuration.
                Model.ServiceConfigResult result = _model.CheckServiceCredentials(userName, password);
                if(result != Model.ServiceConfigResult.NoError) {
                    ShowWarning(result);
                    return;
                }

                result = _model.SetServiceCredentials(userName, password);
                if(result != Model.ServiceConfigResult.NoError) {
                    ShowWarning(result);
                    return;
                }

                // Reached only when both steps return NoError; after a warning the view stays open
                // for another try.
                _view.Close();
            }
            finally {
                // The wait cursor is cleared even when the model throws.
                _view.WaitCursor = false;
            }
        }

        private void ShowWarning(Model.ServiceConfigResult result)
        {
            switch(result) {
                case Model.ServiceConfigResult.AccessDeniedCurrentUser:
                    _view.ShowWarning(ServiceConfigWarning.AccessDeniedCurrentUser);
                    break;
                case Model.ServiceConfigResult.AccessDeniedServiceAccount:
                    _view.ShowWarning(ServiceConfigWarning.AccessDeniedServiceAccount);
                    break;
                case Model.ServiceConfigResult.InvalidAccount:
                    _view.ShowWarning(ServiceConfigWarning.InvalidAccount);
                    break;
                case Model.ServiceConfigResult.LogonFailure:
                    _view.ShowWarning(ServiceConfigWarning.LogonFailure);
                    break;
                default:
                    // NoError and any result not listed throw here, so callers pass only failing
                    // results.
                    throw new System.Exception($"Unexpected ServiceConfigResult: {result}");
            }
        }
    }
}
