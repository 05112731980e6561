/*
 * Builds the program's registration and an About box over it. One ProductRegistrationInformation
 * is shared by the verifier-backed Registration and by its persistence. The constructor joins the
 * About box's buttons to handlers that open the key entry dialog, the buy page or the licence,
 * each created fresh on the click. IsRegistered and OnBuy both read the current details from
 * Registration on each call, so neither keeps a result.
 */
using SharedCS;
using SharedCS.About;
using SharedCS.LicenceDialog;
using SharedCS.Registration;
using SharedCS.RegistrationEntry;
using SharedCS.RegistrationEntry.Presenter;

namespace NXServer
{
    /// <summary>
    /// The registration model of the program and the About box over it, with the About buttons
    /// joined to registration entry, buying and the licence.
    /// </summary>
    public class AboutAndRegistration
    {
        private readonly IResourceAccessor _resources;

        public Registration Registration { get; }
        public AboutMVPDelegate About { get; }

        public AboutAndRegistration(IResourceAccessor resources)
        {
            _resources = resources;
            // The same information object goes to both Registration and RegistrationPersistence,
            // so whatever one of them changes, the other sees.
            ProductRegistrationInformation information = new ProductRegistrationInformation();
            Registration = new Registration(information, new RegistrationKeys.RegistrationVerifier(), new RegistrationPersistence(information));
            About = new AboutMVPDelegate(Registration, resources, Program.ProductName, true,
                                         AssemblyProperties.GetVersion(), Program.Copyright);
            // The enter-code and enter-new-key buttons both open the same entry dialog.
            About.EnterCodeClicked += OnEnterRegistration;
            About.EnterNewKeyClicked += OnEnterRegistration;
            About.BuyButtonClicked += OnBuy;
            About.ShowLicenceButtonClicked += () => new LicenceDialogMVP(new LicenceProvider(), _resources, null).OnShowLicence();
        }

        public bool IsRegistered()
        {
            AboutDetails details;
            Registration.GetAboutDetails(out details, false);
            return details.IsRegistered;
        }

        private void OnEnterRegistration()
        {
            EnterRegistrationDlg dlg = new EnterRegistrationDlg(_resources);
            EnterRegistration presenter = new EnterRegistration(dlg, Registration, _resources);
            dlg.RegisterClicked += presenter.OnDoRegistration;
            dlg.CancelClicked += presenter.OnCancelRegistration;
            presenter.OnEnterRegistrationCode();
        }

        private void OnBuy()
        {
            AboutDetails details;
            Registration.GetAboutDetails(out details, false);
            // With no buy address in the details, a null or empty one, the button does nothing.
            if (!string.IsNullOrEmpty(details.BuyURL))
            {
                new HelpDocProvider().ShowHelp(details.BuyURL);
            }
        }
    }
}
