using SharedCS.LicenceDialog;
using SharedCS.Registration;
using SharedCS.RegistrationEntry;

namespace NXServer
{
    /// <summary>
    /// The product's registration rules: keys for version 6 of the file server products.
    /// </summary>
    public class ProductRegistrationInformation : IProductRegistrationInformationProvider
    {
        public int ValidProductVersion { get { return 6; } }

        public bool IsValidProductCode(ProductCode pc)
        {
            return pc == ProductCode.PCAlsaRaFileServerSMB || pc == ProductCode.PCAlsaRaFileServerEnterprise
                || pc == ProductCode.PCAlsaRaFileServerSubscription;
        }

        public string LicenceRegistryKey { get { return @"HKEY_CURRENT_USER\Software\Valmeria\AlsaRa File Server\{0}"; } }
    }

    /// <summary>
    /// The licence text shipped beside the program; there is one text for every language.
    /// </summary>
    public class LicenceProvider : LicenceProviderBase
    {
        protected override string LicenceForLanguage(string langId)
        {
            return "Licence.rtf";
        }

        public override string DialogTitle { get { return Program.ProductName + " Licence Agreement"; } }
    }
}
