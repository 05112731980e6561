/*
 * Stores and loads the licence key and company name as two string values under a per-version
 * registry key. The key path is built by formatting the provider's LicenceRegistryKey with
 * ValidProductVersion. Both methods log any exception and return false, and on success
 * ReadRegistration turns missing values into empty strings.
 */
using System;
using Microsoft.Win32;

namespace SharedCS.Registration
{
    #region IRegistrationPersistence

    public class RegistrationPersistence : IRegistrationPersistence
    {
        #region Constructor
        public RegistrationPersistence(IProductRegistrationInformationProvider iProductRegistrationInformationProvider)
        {
            _iProductRegistrationInformationProvider = iProductRegistrationInformationProvider;
        }
        #endregion Constructor
        #region IRegistrationPersistence Members
        public bool SaveRegistration(String strKey, String strCompany)
        {
            try
            {
                // The {0} placeholder in the template is replaced by the version (5 gives a path
                // containing 5), so each product version keeps its own licence. Registry.SetValue
                // creates the key when it is absent, and throws, landing in the catch, if the path
                // does not start with a valid root key name.
                string strKeyPath = string.Format(_iProductRegistrationInformationProvider.LicenceRegistryKey, _iProductRegistrationInformationProvider.ValidProductVersion);
                Registry.SetValue(strKeyPath, _strLicenceKeyRegistryValue, strKey, RegistryValueKind.String);
                // The key is written before the company, so a failure on this second write can
                // leave the new key stored beside the old company while the method returns false.
                Registry.SetValue(strKeyPath, _strLicenceNameRegistryValue, strCompany, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                NXLogger.LogException(ex, false, "Failed to write licence to registry", string.Empty);
                return false;
            }
            return true;
        }

        public bool ReadRegistration(out String strKey, out String strCompany)
        {
            strKey = "";
            strCompany = "";
            try
            {
                string strKeyPath = string.Format(_iProductRegistrationInformationProvider.LicenceRegistryKey, _iProductRegistrationInformationProvider.ValidProductVersion);
                strKey = (String)Registry.GetValue(strKeyPath, _strLicenceKeyRegistryValue, "");
                strCompany = (String)Registry.GetValue(strKeyPath, _strLicenceNameRegistryValue, "");
            }
            catch (Exception ex)
            {
                NXLogger.LogException(ex, false, "Failed to read licence from registry", string.Empty);
                return false;
            }

            // Registry.GetValue returns null when the key itself does not exist, because the
            // default only covers a missing value name; both outputs are normalised to empty here.
            if (strKey == null)
            {
                strKey = "";
            }
            if (strCompany == null)
            {
                strCompany = "";
            }

            return true;
        }
        #endregion

        #region Variables
        private IProductRegistrationInformationProvider _iProductRegistrationInformationProvider;
        private const String _strLicenceKeyRegistryValue = "Registration Code";
        private const String _strLicenceNameRegistryValue = "Registration Name";
        #endregion
    }
    #endregion
}
