using System;
using System.ServiceProcess;
using System.Windows.Forms;
using SharedCS;
using SharedCS.Configuration;
using SharedCS.LicenceDialog;

namespace NXServer
{
    public static class Program
    {
        public const string ProductName = "AlsaRa File Server";
        public const string Copyright = "Copyright © Valmeria";

        /// <summary>
        /// Started with /testcredentials (by the service account check) the program exits at once.
        /// Started by mono-service, which calls Main in an application domain of its own, the
        /// program runs as the service. Otherwise the licence must be agreed and the product
        /// registered before the main window opens.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (Array.IndexOf(args, "/testcredentials") >= 0)
            {
                return 0;
            }
            if (!AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                ServiceBase.Run(new ScannerService());
                return 0;
            }

            Application.EnableVisualStyles();
            if (!PassesLicenceAndRegistration(new ResourceAccessor(), new AppConfigReaderWriter()))
            {
                return 1;
            }
            Application.Run(new MainForm());
            return 0;
        }

        /// <summary>
        /// Shows the licence agreement until it is agreed (declining ends here), then the About box
        /// while the product is unregistered; true only for an agreed licence and a registered
        /// product.
        /// </summary>
        public static bool PassesLicenceAndRegistration(IResourceAccessor resources, IConfigWrapper config)
        {
            new LicenceDialogMVP(new LicenceProvider(), resources, config).OnGetConfirmedLicenceAgreement();
            string agreed;
            if (!config.ReadValue("EvaluationAgreed", out agreed))
            {
                return false;
            }

            AboutAndRegistration registration = new AboutAndRegistration(resources);
            registration.About.OnGetRegistrationKeyIfNecessary();
            return registration.IsRegistered();
        }
    }
}
