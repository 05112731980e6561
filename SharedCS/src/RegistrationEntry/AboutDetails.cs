/*
 * Holds the outcome of a licence check as a plain set of properties that Registration fills in and
 * the presenters read.
 */
namespace SharedCS.RegistrationEntry
{
    public class AboutDetails
    {
        private string buyURL,
            moreInfoURL;

        public string RegName
        {
            get;
            set;
        }

        public string Code
        {
            get;
            set;
        }

        /// <summary>
        /// Empty unless the key is for a subscription product; EnterRegistration uses a non-empty
        /// value to show subscription wording.
        /// </summary>
        public string ExpiryDate
        {
            get;
            set;
        }

        public string BuyURL
        {
            get
            {
                // Every read passes the stored value through LanguageUtils.LocaliseUrlFromBackEnd,
                // so the getter does not simply echo what was set; MoreInfoURL below works the
                // same way.
                return (LanguageUtils.LocaliseUrlFromBackEnd(buyURL));
            }
            set
            {
                buyURL = value;
            }
        }

        public string MoreInfoURL
        {
            get
            {
                return (LanguageUtils.LocaliseUrlFromBackEnd(moreInfoURL));
            }
            set
            {
                moreInfoURL = value;
            }
        }

        public ProductCode PCode
        {
            get;
            set;
        }

        public bool IsRegistered
        {
            get;
            set;
        }

        public bool WereRegDetailsWrittenToRegistry
        {
            get;
            set;
        }

        public RegStatus RegistrationStatus
        {
            get;
            set;
        }

        public string LicenceServerURL
        {
            get;
            set;
        }

        public bool IsExpired
        {
            get;
            set;
        }

        /// <summary>
        /// Set by validation only for a recognised key that ends up unregistered (OTHER or
        /// PAST_VERSION); the entry presenter picks its warning text from it.
        /// </summary>
        public RegStatus RegStatusFromLastRegisterAttempt
        {
            get;
            set;
        }

        public string CustomDialogText
        {
            get;
            set;
        }
    }
}
