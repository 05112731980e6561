/*
 * Checks a licence key and company name against the product this build accepts, and turns the
 * outcome into an AboutDetails record. The stored pair is saved only when the check registers the
 * product. RegisterProduct validates the entered values first and then asks the persistence object
 * to save them. GetAboutDetails reads the stored pair back and runs the same validation on it. On
 * every validation, the verifier answers questions about a key (validity, product code, version,
 * expiry and links), and the information provider supplies the version and product codes that
 * count as acceptable.
 */
using System;
using SharedCS.RegistrationEntry;
using SharedCS.RegistrationEntry.Model;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SharedCS.Registration
{
    #region Registration

    public class Registration : IRegisterProduct
    {
        private IProductRegistrationInformationProvider _iProductRegistrationInformationProvider;
        private IRegistrationVerifier _iRegistrationVerifier;
        private IRegistrationPersistence _iRegistrationPersistence;

        public Registration(IProductRegistrationInformationProvider iValidProductInformationProvider, IRegistrationVerifier iRegistrationVerifier, IRegistrationPersistence iRegistrationPersistence)
        {
            _iProductRegistrationInformationProvider = iValidProductInformationProvider;
            _iRegistrationVerifier = iRegistrationVerifier;
            _iRegistrationPersistence = iRegistrationPersistence;
        }

        #region IRegisterProduct Members

        /// <summary>
        /// Validation runs before any write, so a key that does not register never reaches storage
        /// and WereRegDetailsWrittenToRegistry stays false; the presenter treats that as a failed
        /// attempt. Note that the company comes first here but second in validate.
        /// </summary>
        public AboutDetails RegisterProduct(String strCompany, String strRegistrationCode)
        {
            AboutDetails aboutDetails = validate(strRegistrationCode, strCompany);

            if (aboutDetails.IsRegistered)
            {
                aboutDetails.WereRegDetailsWrittenToRegistry = _iRegistrationPersistence.SaveRegistration(strRegistrationCode, strCompany);
            }

            return aboutDetails;
        }

        /// <summary>
        /// The cached-data flag is accepted for the interface but never read. The method returns
        /// false only when the stored values cannot be read, and leaves a fresh unregistered
        /// AboutDetails in the out parameter. An empty stored key still returns true, and validate
        /// decides from the verifier whether it registers.
        /// </summary>
        public bool GetAboutDetails(out AboutDetails aboutDetails, bool useCachedDataIgnored)
        {
            aboutDetails = new AboutDetails();
            aboutDetails.IsRegistered = false;
            String currentKeyFromRegistry;
            String currentCompanyFromRegistry;

            if (!_iRegistrationPersistence.ReadRegistration(out currentKeyFromRegistry, out currentCompanyFromRegistry))
            {
                return false;
            }

            aboutDetails = validate(currentKeyFromRegistry, currentCompanyFromRegistry);
            return true;
        }
        #endregion

        /// <summary>
        /// Subscription products are judged by expiry rather than by version number; every other
        /// code goes through the version comparison in validate.
        /// </summary>
        private bool isSubscriptionProduct(SharedCS.RegistrationEntry.ProductCode pc)
        {
            return pc == ProductCode.PCAlsaRaFileServerSubscription || pc == ProductCode.PCAlsaRaVideoSubscription;
        }

        /// <summary>
        /// Builds a fresh AboutDetails from the key alone; the company is copied through but never
        /// checked. BuyURL is filled in even for a key the verifier rejects.
        /// </summary>
        private AboutDetails validate(String strRegistrationCode, String strCompany)
        {
            AboutDetails aboutDetails = new AboutDetails();

            //  Default to not registered, find out later.
            aboutDetails.IsRegistered = false;

            aboutDetails.BuyURL = _iRegistrationVerifier.GetBuyNowUrlDelegate(strRegistrationCode, _iProductRegistrationInformationProvider.ValidProductVersion);

            if (_iRegistrationVerifier.IsValidDelegate(strRegistrationCode))
            {
                int productVersion = _iRegistrationVerifier.ProductVersionForKeyDelegate(strRegistrationCode);

                // Basic Info
                aboutDetails.Code = strRegistrationCode;
                aboutDetails.RegName = strCompany;
                aboutDetails.PCode = (ProductCode)_iRegistrationVerifier.ProductCodeForKeyDelegate(strRegistrationCode);
                aboutDetails.MoreInfoURL = _iRegistrationVerifier.GetMoreInfoUrlDelegate(strRegistrationCode, _iProductRegistrationInformationProvider.ValidProductVersion);
                // The verifier is asked about expiry only for subscription codes. Other products
                // are never expired and keep an empty ExpiryDate, which the entry presenter uses
                // to pick the non-subscription dialog text.
                aboutDetails.IsExpired = isSubscriptionProduct(aboutDetails.PCode) ? _iRegistrationVerifier.IsExpiredDelegate(strRegistrationCode) : false;
                aboutDetails.ExpiryDate = "";
                if (isSubscriptionProduct(aboutDetails.PCode))
                {
                    aboutDetails.ExpiryDate = _iRegistrationVerifier.ExpiryDateDelegate(strRegistrationCode);
                }
                // Check to see if it is a licence that we can run on this
                // version of our software
                if (!_iProductRegistrationInformationProvider.IsValidProductCode(aboutDetails.PCode))
                {
                    // This branch is tested first, so a code the provider rejects is reported as
                    // OTHER whatever its version or expiry.
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_OTHER;
                }
                // Version Checks
                else if (!isSubscriptionProduct(aboutDetails.PCode) && productVersion == _iProductRegistrationInformationProvider.ValidProductVersion)
                {
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_VALID;
                }
                else if (!isSubscriptionProduct(aboutDetails.PCode) && productVersion < _iProductRegistrationInformationProvider.ValidProductVersion)
                {
                    // Example: with ValidProductVersion 5, a non-subscription key for version 4
                    // lands here and is not registered, while a key for version 6 gives
                    // FUTURE_VERSION and is registered.
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_PAST_VERSION;
                }
                else if (!isSubscriptionProduct(aboutDetails.PCode) && productVersion > _iProductRegistrationInformationProvider.ValidProductVersion)
                {
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_FUTURE_VERSION;
                }
                else if (isSubscriptionProduct(aboutDetails.PCode) && aboutDetails.IsExpired == true)
                {
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_EXPIRED;
                }
                else if (isSubscriptionProduct(aboutDetails.PCode) && aboutDetails.IsExpired == false)
                {
                    aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_VALID;
                }

                // Only VALID, FUTURE_VERSION and EXPIRED count as registered; OTHER and
                // PAST_VERSION leave the product unregistered.
                if (aboutDetails.RegistrationStatus == RegStatus.REGSTATUS_VALID ||
                    aboutDetails.RegistrationStatus.Equals(RegStatus.REGSTATUS_FUTURE_VERSION) ||
                    (aboutDetails.RegistrationStatus == RegStatus.REGSTATUS_EXPIRED)) // expired keys are valid for older versions
                {
                    aboutDetails.IsRegistered = true;
                }
                else
                {
                    // Only rejected outcomes are copied here, and the presenter switches on this
                    // field to choose its warning. Registered outcomes leave the field at the
                    // enum's default value.
                    aboutDetails.RegStatusFromLastRegisterAttempt = aboutDetails.RegistrationStatus;
                }

            }
            else // Couldn't Validate
            {
                // A key the verifier rejects has its identity fields cleared and START as its
                // status, but RegStatusFromLastRegisterAttempt is not set on this path.
                aboutDetails.Code = string.Empty;
                aboutDetails.IsRegistered = false;
                aboutDetails.MoreInfoURL = string.Empty;
                aboutDetails.PCode = ProductCode.PCNone;
                aboutDetails.RegistrationStatus = RegStatus.REGSTATUS_START;
                aboutDetails.RegName = string.Empty;
            }

            return aboutDetails;
        }
    }
    #endregion
}
