using System.Windows.Forms;
using SharedCS.About.View;
using SharedCS.RegistrationEntry;
using SharedCS.RegistrationEntry.Model;

namespace SharedCS.About.Presenter
{
	/// <summary>
	/// The presenter for the about view. It fills the view from the registration model and can
	/// force registration before the application continues.
	/// </summary>
	public class About
	{
		//--------------------------------------------------------------------------------
        public About(IAbout iAbout, IRegisterProduct iRegModel, string version)
		//--------------------------------------------------------------------------------
		{
            _iAboutView = iAbout;
            _iRegModel = iRegModel;
            _strVersion = version;
		}

        //--------------------------------------------------------------------------------
        public void OnAbout()
        //--------------------------------------------------------------------------------
        {
            AboutDetails aboutData; string valmeriaHomeUrl; string version;
            GetData(out aboutData, out valmeriaHomeUrl, out version);

            // GetData always re-reads the registration details, so each display reflects the saved
            // state.
            _iAboutView.ShowAboutView(aboutData, valmeriaHomeUrl, version);
        }

        //--------------------------------------------------------------------------------
        public void OnUpdateView()
        //--------------------------------------------------------------------------------
        {
            AboutDetails aboutData; string valmeriaHomeUrl; string version;
            GetData(out aboutData, out valmeriaHomeUrl, out version);

            // This refresh path runs when the view raises its update event, for example after a
            // key has been entered.
            _iAboutView.UpdateView(aboutData, valmeriaHomeUrl, version);

            // The stored text is empty unless GetRegistrationKeyIfNecessary has swapped the OK
            // button to Exit. The original text is restored only once the product is registered.
            if (aboutData.IsRegistered && (_StrOKButtonTextStored.Length != 0))
            {   // If the Model that we are talking too was registered we need to restore the 
                // OK button Text.
                _iAboutView.OKButtonText = _StrOKButtonTextStored;
            }

        }

        //--------------------------------------------------------------------------------
        public void GetRegistrationKeyIfNecessary()
        // 
        //  Check that the software is registered below. If the software is not
        //  registered then show the about box, and if it is still not registered
        //  afterwards close the app.
        //
        //--------------------------------------------------------------------------------
        {
            AboutDetails aboutDetails;
            _iRegModel.GetAboutDetails(out aboutDetails, false); // Check current db to see if we are registered.

            if (!aboutDetails.IsRegistered)
            {
                // The current caption is kept so that OnUpdateView can put it back after a
                // successful registration.
                _StrOKButtonTextStored = _iAboutView.OKButtonText;  // Store value.
                _iAboutView.OKButtonText = Properties.Resources.AboutButtonExit; // Set to exit

                // This shows the view. Registration state is checked again once the call returns.
                OnAbout();
                _iRegModel.GetAboutDetails(out aboutDetails, false); // Check current db to see if we are registered.

                if (!aboutDetails.IsRegistered)
                {
                    // If the product is still unregistered after the about view, the application
                    // exits. This only queues an exit of the message loop; code after it keeps
                    // running.
                    System.Windows.Forms.Application.Exit();
                } 
            }
        }

        //--------------------------------------------------------------------------------
        private void GetData(out AboutDetails aboutData, out string url, out string version)
        //--------------------------------------------------------------------------------
        {
            // Calculate Home URL.
            string lang = LanguageUtils.ISO6391LanguageName();
            string finalLanLangPart = "www"; // en-US language does not use a prefix.

            if (lang.Length > 0)
            {
                finalLanLangPart = lang;
            }

            url = URLPrefix + finalLanLangPart + URLBody;

            // We add the prefix to the version number here; the label takes the major, minor and
            // build numbers as separate arguments.
            version = string.Format(Properties.Resources.productVersionLabel, _strVersion.Split('.'));

            // Passing false makes the model read saved data instead of a cached copy.
            bool useCachedData = false; // Always go to actual saved data on refreh.
            _iRegModel.GetAboutDetails(out aboutData, useCachedData);
        }

        #region Members

        private readonly IAbout _iAboutView;
        private readonly string _strVersion;
        private readonly IRegisterProduct _iRegModel;
        private readonly string URLBody = ".valmeria.example";
        private readonly string URLPrefix = "http://";

        private  string _StrOKButtonTextStored = string.Empty;     // This might be to do OK or close.

        #endregion
    }
}
