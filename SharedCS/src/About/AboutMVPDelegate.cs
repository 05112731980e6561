/*
 * Builds the about dialog and its presenter on first use, then relays the dialog's four button
 * clicks outward as its own events. Both public methods call SetUpMVP before using the presenter,
 * so either may come first. Later calls reuse the same dialog and presenter. The dialog's
 * UpdateAboutDlg event is wired to the presenter's OnUpdateView, which lets the view ask the
 * presenter to refresh it from the registration model.
 */
using SharedCS.About;
using SharedCS.About.View;
using SharedCS.About.Presenter;
using SharedCS.RegistrationEntry.Model;

namespace SharedCS.About
{
    public class AboutMVPDelegate
    {
        #region Public interface

        public delegate void EnterCodeClickedHandler();
        public delegate void EnterNewKeyClickedHandler();
        public delegate void BuyButtonClickedHandler();
        public delegate void ShowLicenceButtonHandler();

        /// <summary>
        /// Raised when the matching dialog button is clicked; the private handlers below forward
        /// the dialog's events here, so subscribers never touch the dialog itself.
        /// </summary>
        public event EnterCodeClickedHandler EnterCodeClicked;
        public event EnterNewKeyClickedHandler EnterNewKeyClicked;
        public event BuyButtonClickedHandler BuyButtonClicked;
        public event ShowLicenceButtonHandler ShowLicenceButtonClicked;


        //--------------------------------------------------------------------------------
		public AboutMVPDelegate(IRegisterProduct model, IResourceAccessor iResourceAccessor, string strProductName,
                                bool productAllowsEvaluation, string strVersion, string strCopyright, bool hyperLinksVisibility = true)
		//--------------------------------------------------------------------------------
        {
            // The constructor only stores values, and nothing is built until a public method runs.
            // strVersion goes to the presenter, not the dialog.
            _model = model;
            _iResourceAccessor = iResourceAccessor;
            _strFullProductName = strProductName;
            _productAllowsEvaluation = productAllowsEvaluation;
            _strVersion = strVersion;
            _strCopyright = strCopyright;
            _hyperLinksVisibility = hyperLinksVisibility;
        }

		//--------------------------------------------------------------------------------
		public void OnAbout()
		//--------------------------------------------------------------------------------
		{
			SetUpMVP();

			if (_aboutPres != null)
			{
                // The presenter reads registration details from the model with caching turned off
                // and shows the dialog with them.
                _aboutPres.OnAbout();
            }
		}

        //--------------------------------------------------------------------------------
        public void OnGetRegistrationKeyIfNecessary()
        //--------------------------------------------------------------------------------
        { 
		    SetUpMVP();

            if (_aboutPres != null)
            {
                // If the model reports no registration, the presenter relabels the OK button as
                // exit, shows the dialog and checks again. It calls Application.Exit if still
                // unregistered, so this call can end the application.
                _aboutPres.GetRegistrationKeyIfNecessary();
            }
        }

        #endregion

        #region Member variables

        private AboutDlg _aboutDlg;
        private SharedCS.About.Presenter.About _aboutPres;
        private IRegisterProduct _model;

        // Resource variables.
        private IResourceAccessor _iResourceAccessor;

        // Now passed directly into the AboutDlg.
        private string _strVersion;
        private string _strCopyright;
        private bool _hyperLinksVisibility;

        // For about box.
        string _strFullProductName;
        bool _productAllowsEvaluation;
        #endregion

        //--------------------------------------------------------------------------------
		private void SetUpMVP()
        //--------------------------------------------------------------------------------
        {
			// The dialog has to exist before the presenter, which takes it as its view, and before
			// UpdateAboutDlg can be wired to the presenter.
			if (_aboutDlg == null)
            {   // Only create dialog once.
                _aboutDlg = new AboutDlg(_iResourceAccessor, _strFullProductName,
                                         _productAllowsEvaluation,
                                         _strCopyright, _hyperLinksVisibility);
                // These subscriptions happen only in this one-time block. Subscribing on every
                // call would add the handler again and raise each outer event several times per
                // click.
                _aboutDlg.EnterCodeClicked += new AboutDlg.EnterCodeClickedHandler(OnEnterCodeClicked);
                _aboutDlg.EnterNewKeyClicked += new AboutDlg.EnterNewKeyClickedHandler(OnEnterNewKeyClicked);
                _aboutDlg.BuyButtonClicked += new AboutDlg.BuyButtonClickedHandler(OnBuyButtonClicked);
                _aboutDlg.ShowLicenceButtonClicked += new AboutDlg.ShowLicenceButtonHandler(OnShowLicenceButtonClicked);
            }

			if (_aboutPres == null)
            {   // Only create presenter once.
                _aboutPres = new SharedCS.About.Presenter.About (_aboutDlg, _model, _strVersion);

                // When the dialog raises UpdateAboutDlg, the presenter rereads registration
                // details and restores the stored OK button text once registered.
                _aboutDlg.UpdateAboutDlg += new AboutDlg.UpdateAboutDlgHandler(_aboutPres.OnUpdateView); // Allow presenter to update view.

			}

        }

        //--------------------------------------------------------------------------------
        private void OnEnterCodeClicked()
        //--------------------------------------------------------------------------------
        {
            // An event with no subscribers is null, so this check avoids a NullReferenceException;
            // the other three handlers follow the same pattern.
            if (EnterCodeClicked != null) EnterCodeClicked();
        }

        //--------------------------------------------------------------------------------
        private void OnEnterNewKeyClicked()
        //--------------------------------------------------------------------------------
        {
            if (EnterNewKeyClicked != null) EnterNewKeyClicked();
        }

        //--------------------------------------------------------------------------------
        private void OnBuyButtonClicked()
        //--------------------------------------------------------------------------------
        {
            if (BuyButtonClicked != null) BuyButtonClicked();
        }

        //--------------------------------------------------------------------------------
        private void OnShowLicenceButtonClicked()
        //--------------------------------------------------------------------------------
        {
            if (ShowLicenceButtonClicked != null) ShowLicenceButtonClicked();
        }
    }
}
