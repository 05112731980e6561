/*
 * Supplies the shared dialogs with their text, images and warning colour through
 * IResourceAccessor. Each string property looks up a resource whose key is the property's own
 * name, through one static ResourceManager. Renaming a property therefore changes the key it
 * reads, and the resources need a matching entry. No value is kept between reads, so each get asks
 * the manager again and the current UI culture at that moment picks the translation. The images
 * and icon come from the system's stock icons rather than from the resources.
 */
using System.Drawing;
using System.Resources;
using SharedCS;

namespace NXServer
{
    /// <summary>
    /// The program's strings and images for the shared dialogs; the strings come from
    /// ResourceAccessor.resx.
    /// </summary>
    public class ResourceAccessor : IResourceAccessor
    {
        /// <summary>
        /// Built from the class's type, so the base name is the type's full name,
        /// NXServer.ResourceAccessor, in this assembly. The manager loads a culture's resource set
        /// on first use and keeps it for later lookups. Being static, it is shared by every
        /// instance of the class.
        /// </summary>
        private static readonly ResourceManager Strings = new ResourceManager(typeof(ResourceAccessor));

        /// <summary>
        /// Every string property uses this same pattern: nameof turns the property name into the
        /// resource key at compile time. GetString returns null when the key is missing from every
        /// resource set it falls back through.
        /// </summary>
        public string ReparsePointSelectedWarning { get { return Strings.GetString(nameof(ReparsePointSelectedWarning)); } }
        public string MsgBoxTitleStopped { get { return Strings.GetString(nameof(MsgBoxTitleStopped)); } }
        public string MsgBoxTitleSinglePassStopped { get { return Strings.GetString(nameof(MsgBoxTitleSinglePassStopped)); } }
        public string MsgBoxReportReadyHeader { get { return Strings.GetString(nameof(MsgBoxReportReadyHeader)); } }
        public string MsgBoxButtonViewReport { get { return Strings.GetString(nameof(MsgBoxButtonViewReport)); } }
        public string MsgBoxButtonClose { get { return Strings.GetString(nameof(MsgBoxButtonClose)); } }
        public string MsgBoxButtonCancel { get { return Strings.GetString(nameof(MsgBoxButtonCancel)); } }
        public string MsgBoxButtonFinish { get { return Strings.GetString(nameof(MsgBoxButtonFinish)); } }
        public string MsgBoxButtonPause { get { return Strings.GetString(nameof(MsgBoxButtonPause)); } }
        public string MsgBoxFinishingHeading { get { return Strings.GetString(nameof(MsgBoxFinishingHeading)); } }
        public string MsgBoxFinishingText { get { return Strings.GetString(nameof(MsgBoxFinishingText)); } }
        public string MsgBoxHeading { get { return Strings.GetString(nameof(MsgBoxHeading)); } }
        public string MsgBoxText { get { return Strings.GetString(nameof(MsgBoxText)); } }
        public string MsgBoxTitle { get { return Strings.GetString(nameof(MsgBoxTitle)); } }
        public string EditFolderWindowTitle { get { return Strings.GetString(nameof(EditFolderWindowTitle)); } }
        public string LocationSameLevelAsSubFolderRulesWarning { get { return Strings.GetString(nameof(LocationSameLevelAsSubFolderRulesWarning)); } }
        public string LocationHasExcludeRulesWarning { get { return Strings.GetString(nameof(LocationHasExcludeRulesWarning)); } }
        /// <summary>
        /// The prefix and suffix are separate keys, read one at a time; this class does nothing to
        /// join them.
        /// </summary>
        public string FatalErrorMessagePrefix { get { return Strings.GetString(nameof(FatalErrorMessagePrefix)); } }
        public string FatalErrorMessageSuffix { get { return Strings.GetString(nameof(FatalErrorMessageSuffix)); } }
        public string NonFatalErrorMessagePrefix { get { return Strings.GetString(nameof(NonFatalErrorMessagePrefix)); } }
        public string NonFatalErrorMessageSuffix { get { return Strings.GetString(nameof(NonFatalErrorMessageSuffix)); } }
        public string ScanningUnexpectedErrorMessage { get { return Strings.GetString(nameof(ScanningUnexpectedErrorMessage)); } }
        public string UnhandledExceptionWindowTitle { get { return Strings.GetString(nameof(UnhandledExceptionWindowTitle)); } }
        public string FailedToDeleteReport { get { return Strings.GetString(nameof(FailedToDeleteReport)); } }
        public string NoEventSource { get { return Strings.GetString(nameof(NoEventSource)); } }
        public string LocationsNotAccessibleTitle { get { return Strings.GetString(nameof(LocationsNotAccessibleTitle)); } }
        public string LocationsNotAccessibleHeader { get { return Strings.GetString(nameof(LocationsNotAccessibleHeader)); } }
        public string LocationsNotAccessibleContent { get { return Strings.GetString(nameof(LocationsNotAccessibleContent)); } }
        public string LocationsNotAccessibleHelpLinkText { get { return Strings.GetString(nameof(LocationsNotAccessibleHelpLinkText)); } }
        public string ErrorDlgContinueButtonText { get { return Strings.GetString(nameof(ErrorDlgContinueButtonText)); } }
        public string ErrorDlgOkButtonText { get { return Strings.GetString(nameof(ErrorDlgOkButtonText)); } }
        public string ReportsDlgOutOfDateWarning { get { return Strings.GetString(nameof(ReportsDlgOutOfDateWarning)); } }
        public string InformationTitleText { get { return Strings.GetString(nameof(InformationTitleText)); } }
        /// <summary>
        /// The metered, non-metered and subscription texts are independent keys. Which one a dialog
        /// shows depends on the caller, not on this class.
        /// </summary>
        public string RegisterDlgMeteredTitleText { get { return Strings.GetString(nameof(RegisterDlgMeteredTitleText)); } }
        public string RegisterDlgNonMeteredTitleText { get { return Strings.GetString(nameof(RegisterDlgNonMeteredTitleText)); } }
        public string RegisterDlgMeteredTopText { get { return Strings.GetString(nameof(RegisterDlgMeteredTopText)); } }
        public string RegisterDlgNonMeteredTopText { get { return Strings.GetString(nameof(RegisterDlgNonMeteredTopText)); } }
        public string RegisterDlgSubscriptionTopText { get { return Strings.GetString(nameof(RegisterDlgSubscriptionTopText)); } }
        public string RegisterDlgSubscriptionTitleText { get { return Strings.GetString(nameof(RegisterDlgSubscriptionTitleText)); } }
        public string LicenceDialogClose { get { return Strings.GetString(nameof(LicenceDialogClose)); } }
        public string LicenceDialogExit { get { return Strings.GetString(nameof(LicenceDialogExit)); } }
        public string LicenceDialogContinue { get { return Strings.GetString(nameof(LicenceDialogContinue)); } }
        public string RegistrationHelpLinkText { get { return Strings.GetString(nameof(RegistrationHelpLinkText)); } }
        public string AddNewSubscriptionKeyHelpLinkText { get { return Strings.GetString(nameof(AddNewSubscriptionKeyHelpLinkText)); } }

        /// <summary>
        /// Each read calls ToBitmap on the stock icon, which makes a new Bitmap every time. That
        /// Bitmap holds GDI+ memory until it is disposed, so repeated reads give repeated copies.
        /// </summary>
        public Bitmap AlertImage { get { return SystemIcons.Warning.ToBitmap(); } }
        public Bitmap InformationImage { get { return SystemIcons.Information.ToBitmap(); } }
        /// <summary>
        /// The indeterminate state uses the system's question icon.
        /// </summary>
        public Bitmap IndeterminateImage { get { return SystemIcons.Question.ToBitmap(); } }
        /// <summary>
        /// Returns the Icon from SystemIcons directly, with no conversion to a bitmap.
        /// </summary>
        public Icon ApplicationIcon { get { return SystemIcons.Application; } }
        /// <summary>
        /// A fixed named colour, not a resource, so it stays the same in every culture.
        /// </summary>
        public Color WarningTextColour { get { return Color.Firebrick; } }
    }
}
