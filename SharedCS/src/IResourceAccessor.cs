/*
 * Gives shared code its localized strings, images, icon and warning colour through read-only
 * properties. The groups are message box titles, buttons and headings; location warnings; error
 * message prefixes and suffixes; report and licence dialog texts; and registration dialog texts in
 * metered, non-metered and subscription variants.
 */
using System.Drawing; // For color/image

using System.Windows.Forms;

namespace SharedCS
{
    public interface IResourceAccessor
    {
        // ----------------- Messages -------------
        string ReparsePointSelectedWarning { get; }
        /// <summary>
        /// Bitmap members match the Bitmap type that CustomTaskDialogConfig.icon and
        /// ICustomTaskDialogController.SetIcon take.
        /// </summary>
        Bitmap AlertImage { get; }
        string MsgBoxTitleStopped { get; }
        string MsgBoxTitleSinglePassStopped { get; }
        string MsgBoxReportReadyHeader { get; }
        string MsgBoxButtonViewReport { get; }
        string MsgBoxButtonClose { get; }
        string MsgBoxButtonCancel { get; }
        string MsgBoxButtonFinish { get; }
        string MsgBoxButtonPause { get; }
        string MsgBoxFinishingHeading { get; }
        string MsgBoxFinishingText { get; }
        string MsgBoxHeading { get; }
        string MsgBoxText { get; }
        string MsgBoxTitle { get; }
        Bitmap InformationImage { get; }
        Bitmap IndeterminateImage { get; }

        string EditFolderWindowTitle { get; }
        string LocationSameLevelAsSubFolderRulesWarning { get; }
        string LocationHasExcludeRulesWarning { get; }
        
        string FatalErrorMessagePrefix { get; }
        string FatalErrorMessageSuffix { get; }

        string NonFatalErrorMessagePrefix { get; }
        string NonFatalErrorMessageSuffix { get; }

        string ScanningUnexpectedErrorMessage { get; }

        string UnhandledExceptionWindowTitle { get; }

	    string	FailedToDeleteReport { get; }

	    string	NoEventSource { get; }

        string LocationsNotAccessibleTitle { get; }

        string LocationsNotAccessibleHeader { get; }

        string LocationsNotAccessibleContent { get; }

        string LocationsNotAccessibleHelpLinkText { get; }

        /// <summary>
        /// ApplicationIcon is typed Icon rather than Bitmap, as Windows Forms window icons use the
        /// Icon type.
        /// </summary>
        Icon ApplicationIcon { get; }

        string ErrorDlgContinueButtonText { get; }

        string ErrorDlgOkButtonText { get; }

        string ReportsDlgOutOfDateWarning { get; }

        string InformationTitleText { get; }

        /// <summary>
        /// Metered and non-metered variants come in title and top-text pairs; subscription has its
        /// own pair further down.
        /// </summary>
        string RegisterDlgMeteredTitleText { get; }
        string RegisterDlgNonMeteredTitleText { get; }

        string RegisterDlgMeteredTopText { get; }
        string RegisterDlgNonMeteredTopText { get; }

        string RegisterDlgSubscriptionTopText { get; }
        string RegisterDlgSubscriptionTitleText { get; }

        string LicenceDialogClose { get; }
        string LicenceDialogExit { get; } 
        string LicenceDialogContinue { get; }

        /// <summary>
        /// A Color value for drawing warning text, not a string.
        /// </summary>
        Color WarningTextColour { get; }

        string RegistrationHelpLinkText { get; }
        string AddNewSubscriptionKeyHelpLinkText { get; }
    }
}
