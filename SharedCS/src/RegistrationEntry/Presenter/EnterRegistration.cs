/*
 * Drives the licence entry dialog. It asks the registration model for the stored details to choose
 * the dialog wording. When the user submits a name and code, it registers them and then either
 * shows a warning or closes the view. The view only receives text, visibility and close calls.
 * Listeners of DoRegistrationComplete are notified after every submit, whether it failed or
 * succeeded.
 */
using System;
using SharedCS.RegistrationEntry.Model;
using SharedCS.RegistrationEntry.View;

namespace SharedCS.RegistrationEntry.Presenter
{
    public class EnterRegistration
    {
        public delegate void DoRegistrationCompleteHandler();
        private readonly SharedCS.RegistrationEntry.View.IEnterRegistration _iEnterRegView;
        private readonly SharedCS.RegistrationEntry.Model.IRegisterProduct _iRegModel;
        private IResourceAccessor _iResourceAccessor;
        public event DoRegistrationCompleteHandler DoRegistrationComplete;

        public EnterRegistration(IEnterRegistration iEntReg, IRegisterProduct iRegModel, IResourceAccessor iResourceAccessor)
        {
            _iEnterRegView = iEntReg;
            _iRegModel = iRegModel;
            _iResourceAccessor = iResourceAccessor;
        }

        /// <summary>
        /// Stored details that carry an expiry date mean a subscription key is in place. That
        /// switches the title, top text and help link to the subscription wording and hides the
        /// information text.
        /// </summary>
        public void OnEnterRegistrationCode()
        {
            AboutDetails aboutDetails;
            bool useCachedData = false;
            _iRegModel.GetAboutDetails(out aboutDetails, useCachedData);
            if (aboutDetails != null && !string.IsNullOrEmpty(aboutDetails.ExpiryDate))
            {
                _iEnterRegView.SetTitleText(_iResourceAccessor.RegisterDlgSubscriptionTitleText);
                _iEnterRegView.SetTopText(_iResourceAccessor.RegisterDlgSubscriptionTopText);
                _iEnterRegView.SetHyperlinkVisibility(true);
                _iEnterRegView.SetHyperlinkText(_iResourceAccessor.AddNewSubscriptionKeyHelpLinkText);
                _iEnterRegView.SetInformationTextVisibility(false);
            }
            else
            {
                _iEnterRegView.SetTitleText(_iResourceAccessor.RegisterDlgNonMeteredTitleText);
                _iEnterRegView.SetTopText(_iResourceAccessor.RegisterDlgNonMeteredTopText);
                _iEnterRegView.SetHyperlinkVisibility(true);
                _iEnterRegView.SetHyperlinkText(_iResourceAccessor.RegistrationHelpLinkText);
                _iEnterRegView.SetInformationTextVisibility(true);
            }

            _iEnterRegView.ShowEnterRegistrationView();
        }

        public void OnCancelRegistration()
        {
        }

        public void OnDoRegistration(String name, String code)
        {
            AboutDetails aboutdetailscached;
            bool useCachedData = false;
            // The stored details must be read before RegisterProduct, because RegisterProduct
            // overwrites storage on success and the earlier state is needed to recognise a
            // re-registration.
            _iRegModel.GetAboutDetails(out aboutdetailscached, useCachedData);
            AboutDetails aboutDetails = _iRegModel.RegisterProduct(name, code);

            String strRegStatusDescription = "";
            String sWarningURL = "";
            // The first test fails any attempt that is unregistered or could not be saved. The
            // second catches a product that was registered and whose new key is registered but
            // neither VALID nor FUTURE_VERSION, which after validation can only be EXPIRED.
            if (FailedToRegisterUnregisteredProduct(aboutDetails) || FailedToReregisterRegisteredProduct(aboutdetailscached, aboutDetails))
            {
                // A status with no case here leaves the description empty, so the view is still
                // updated with an empty warning.
                switch (aboutDetails.RegStatusFromLastRegisterAttempt)
                {
                    case RegStatus.REGSTATUS_START:
                        strRegStatusDescription = Properties.Resources.RegistrationInvalid;
                        break;
                    case RegStatus.REGSTATUS_OTHER:
                        sWarningURL = aboutDetails.MoreInfoURL;
                        strRegStatusDescription = Properties.Resources.RegistrationOther + FormatURL(sWarningURL);
                        break;
                    case RegStatus.REGSTATUS_PAST_VERSION:
                        sWarningURL = aboutDetails.MoreInfoURL;
                        strRegStatusDescription = Properties.Resources.RegistrationOlder + FormatURL(sWarningURL);
                        break;
                    case RegStatus.REGSTATUS_EXPIRED:
                        strRegStatusDescription = Properties.Resources.RegistrationExpired;
                        break;
                }
                _iEnterRegView.UpdateWarning(strRegStatusDescription, sWarningURL);
            }
            else
            {
                // Passing the empty strings clears any earlier warning before the dialog closes.
                _iEnterRegView.UpdateWarning(strRegStatusDescription, sWarningURL);
                _iEnterRegView.CloseDialog();
            }
            if (DoRegistrationComplete != null)
            {
                DoRegistrationComplete();
            }

        }
        private bool FailedToRegisterUnregisteredProduct(AboutDetails aboutDetails)
        {
            return (aboutDetails != null && (!aboutDetails.IsRegistered || !aboutDetails.WereRegDetailsWrittenToRegistry));
        }

        private bool FailedToReregisterRegisteredProduct(AboutDetails aboutDetailsCached, AboutDetails aboutDetails)
        {
            return aboutDetailsCached != null && aboutDetailsCached.IsRegistered &&
                aboutDetails != null && aboutDetails.IsRegistered &&
                RegStatus.REGSTATUS_VALID != aboutDetails.RegistrationStatus &&
                !(RegStatus.REGSTATUS_FUTURE_VERSION == aboutDetails.RegistrationStatus);
        }

        /// <summary>
        /// Wraps the URL in a tag around the localised more-info text; the leading space separates
        /// it from the status sentence it is appended to.
        /// </summary>
        private string FormatURL(string url)
        {
            url = @" <href=" + url + @">" + SharedCS.Properties.Resources.RegistrationKeyWarningMoreInfo + "</href>";
            return url;
        }
    }
}
