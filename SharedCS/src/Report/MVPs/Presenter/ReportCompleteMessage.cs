/*
 * Picks how to show saved scan reports and when to tell the user that a detailed scan has
 * finished. ReportViewerFactory holds IReportViewer strategies and hands back the first one whose
 * name test matches; each strategy pulls report data from the reports model and opens the matching
 * view. ReportCompleteMessage reads the scan-complete flag from the finaliser and the window and
 * state checks from the application state. It then either shows a blocking dialog offering the
 * first saved report or turns on taskbar flashing, keeping its own flag so that flashing is
 * switched on only once. It also shows a separate alert when no locations could be reached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SharedCS.Report.MVPs.Presenter
{
    public class ReportViewerFactory
    {
        private List<IReportViewer> _listReportViewers = new List<IReportViewer>();

        /// <summary>
        /// Viewers are tried in the order they were added and the first match wins, so a name
        /// containing more than one marker goes to the earliest added viewer. Returns null when
        /// nothing matches.
        /// </summary>
        public IReportViewer GetReportViewer(String report)
        {
            foreach (var viewer in _listReportViewers)
            {
                if (viewer.CanViewReport(report))
                    return viewer;
            }
            return null;
        }

        public void AddReportViewer(IReportViewer viewer)
        {
            _listReportViewers.Add(viewer);
        }
    }

    public class ReportViewerEvaluation : IReportViewer
    {
        #region IReportViewer Members

        public void ShowReport(MVPs.Model.IDetailedScanReports model, String reportName, IViewReport iViewReport)
        {
            var report = model.GetReportXML(reportName);
            // The version is read from the XML text before the text is wrapped in a StringReader
            // for the evaluation view.
            var reportVersion = iViewReport.detailedReportVersion(report);
            var reportReader = new System.IO.StringReader(report);
            iViewReport.OpenEvaluationReportView(reportReader, reportVersion);
        }

        public bool CanViewReport(string report)
        {
            // Matches any name containing "ds" anywhere, not only as a prefix. Contains is called
            // on the name, so the name must not be null.
            return report.Contains("ds");
        }

        #endregion
    }

    public class ReportViewerSinglePass : IReportViewer
    {
        #region IReportViewer Members

        public void ShowReport(MVPs.Model.IDetailedScanReports model, String reportName, IViewReport iViewReport)
        {
            var report = model.GetReportXML(reportName);
            var reportVersion = iViewReport.detailedReportVersion(report);
            var reportReader = new System.IO.StringReader(report);
            iViewReport.OpenSinglePassReportView(reportReader);
        }

        public bool CanViewReport(string report)
        {
            // Either of the two substrings anywhere in the name is enough to match.
            return report.Contains("sp") || report.Contains("opt");
        }

        #endregion
    }

    public class ReportViewerLiveReport : IReportViewer
    {
        public ReportViewerLiveReport()
        {
        }

        #region IReportViewer Members

        public void ShowReport(MVPs.Model.IDetailedScanReports model, String reportName, IViewReport iViewReport)
        {
            // Ignores reportName and asks the model for its live report reader instead.
            var reportReader = model.GetOptimizeLiveReportXML();
            iViewReport.OpenOptimizeLiveReportView(reportReader);
        }

        public bool CanViewReport(string report)
        {
            // Only a null or empty name matches here, which is the case the substring viewers
            // cannot take.
            return (String.IsNullOrEmpty(report));
        }

        #endregion
    }

    public class ReportViewerQuickScan : IReportViewer
    {
        public ReportViewerQuickScan()
        {
        }

        #region IReportViewer Members

        public void ShowReport(MVPs.Model.IDetailedScanReports model, String reportName, IViewReport iViewReport)
        {
            var reportXmlString = model.GetReportXML(reportName);
            var reportReader = new System.IO.StringReader(reportXmlString);
            iViewReport.OpenQuickScanReportView(reportReader);
        }

        public bool CanViewReport(string reportName)
        {
            return reportName.Contains("qs");
        }

        #endregion
    }

    //This class is resposible for issuing the message that a saved report has been completed
    //The Report Complete box can be a dialog, or a taskbar notification
    //Order of priorities:

    // 1   The message box can be displayed only if there is
    //     at least one unread saved report.
    // 2   If the main window isn't in the foreground, issue a taskbar
    //     notification instead of a dialog
    // 3   The message dialog will appear only if the main window is in the
    //     the foreground
    // 4   The message box for reports only appears if the state is scan complete.
    public class ReportCompleteMessage
    {
        #region delegates
        public delegate void AboutToShowReportCompleteMessageBoxHandler();
        #endregion
        private IResourceAccessor _resourceAccessor;
        private MVPs.Model.IDetailedScanReports _reportsModel;
        private bool _taskbarFlashNotificationSet; //When the report is available, or the taskbar button is clicked
        //we want to stop the taskbar flashing notification

        private SharedCS.ScanCompletion.IScanFinaliser _scanFinaliser;
        private SharedCS.ScanCompletion.IScanCounts _scanCounts;
        private IApplicationState _applicationState;
        private IViewReport _iViewReport;

        public event AboutToShowReportCompleteMessageBoxHandler AboutToShowReportCompleteMessageBox;

        /// <summary>
        /// _scanCounts and _scanFinaliser may be null for the report-complete path, which then
        /// yields empty message text or shows nothing.
        /// </summary>
        public ReportCompleteMessage(MVPs.Model.IDetailedScanReports reportsModel, SharedCS.ScanCompletion.IScanFinaliser scanFinaliser, SharedCS.ScanCompletion.IScanCounts scanCounts, IApplicationState applicationState, IResourceAccessor resourceAccessor, IViewReport iViewReport)
        {
            _reportsModel = reportsModel;
            _taskbarFlashNotificationSet = false;
            _scanFinaliser = scanFinaliser;
            _scanCounts = scanCounts;
            _applicationState = applicationState;
            _resourceAccessor = resourceAccessor;
            _iViewReport = iViewReport;
        }
        /// <summary>
        /// The evaluation state is tested first, so if both states report OK the evaluation title
        /// wins; if neither does, the title is empty.
        /// </summary>
        public string GetTitleText()
        {
            if (_applicationState.StateOKToDisplayEvaluationReport())
            {
                return _resourceAccessor.MsgBoxTitleStopped;
            }

            if (_applicationState.StateOKToDisplaySinglePassReport())
            {
                return _resourceAccessor.MsgBoxTitleSinglePassStopped;
            }

            return string.Empty;
        }

        public string GetHeadingText()
        {
            return _resourceAccessor.MsgBoxReportReadyHeader;
        }

        /// <summary>
        /// Follows the same state order as GetTitleText; missing scan counts, or neither state
        /// being OK, gives empty text.
        /// </summary>
        public string GetMessageText()
        {
            if (_scanCounts != null)
            {
                if (_applicationState.StateOKToDisplayEvaluationReport())
                {
                    return _scanCounts.SummaryMessageText;
                }

                if (_applicationState.StateOKToDisplaySinglePassReport())
                {
                    return _scanCounts.SummaryMessageSinglePassText;
                }
            }

            return string.Empty;
        }

        public string GetViewReportButtonText()
        {
            return (_resourceAccessor.MsgBoxButtonViewReport);
        }

        public string GetCloseButtonText()
        {
            return (_resourceAccessor.MsgBoxButtonClose);
        }

        /// <summary>
        /// Fetches the list afresh on each call, and ShowReport fetches it again afterwards.
        /// </summary>
        public bool IsReportAvailable()
        {
            return (0 < _reportsModel.GetReportsList().Count);
        }

        /// <summary>
        /// Opens only the first report in the list. For DetailedScanEvaluation, an OK single-pass
        /// state takes priority over the evaluation view. QuickScanUtility opens the quick-scan
        /// view. Any other report type opens nothing, although the XML has already been read.
        /// </summary>
        public void ShowReport(IViewReport iViewReport)
        {
            if (IsReportAvailable())
            {
                var reportName = _reportsModel.GetReportsList()[0];
                var report = _reportsModel.GetReportXML(reportName);
                var reportVersion = iViewReport.detailedReportVersion(report); 
                var reportReader = new System.IO.StringReader(report);
                if (Model.ReportType.DetailedScanEvaluation == _reportsModel.ReportType)
                {
                    if(_applicationState.StateOKToDisplaySinglePassReport())
                    {
                        iViewReport.OpenSinglePassReportView(reportReader);
                    }
                    else
                    {
                        iViewReport.OpenEvaluationReportView(reportReader, reportVersion);
                    }
                }
                else if (Model.ReportType.QuickScanUtility == _reportsModel.ReportType)
                {
                    iViewReport.OpenQuickScanReportView(reportReader);
                }
            }
        }

        /// <summary>
        /// Invoked from the dialog's help link through the static event hooked in
        /// OnShowNoAccessibleLocationsMessage; it opens the help topic on inaccessible locations.
        /// </summary>
        public void OnShowHelp()
        {
            HelpDocProvider helpDocProvider = new HelpDocProvider();
            helpDocProvider.ShowHelp("inaccessible-locations");
        }

        public CustomTaskDialog.ButtonEnum ShowCustomTaskDialog()
        {
            // Close is Button1 and the cancel choice, while View Report is Button2 and the accept
            // choice. The call blocks until the dialog closes and returns the pressed button.
            return CustomTaskDialog.ShowCustomTaskDialogSync(new CustomTaskDialogConfig()
            {
                icon = _resourceAccessor.InformationImage,
                titleString = GetTitleText(),
                headerString = GetHeadingText(),
                contentString = GetMessageText(),
                button1String = GetCloseButtonText(),
                cancelButton = CustomTaskDialog.ButtonEnum.Button1,
                button2String = GetViewReportButtonText(),
                acceptButton = CustomTaskDialog.ButtonEnum.Button2
            });
        }

        public void OnShowReportCompleteMessageBoxIfNecessary()
        {
            // The event is raised on every call, before any check, even when nothing is shown
            // afterwards.
            if (AboutToShowReportCompleteMessageBox != null)
            {
                AboutToShowReportCompleteMessageBox();
            }

            if (_scanFinaliser != null)
            {
                // The dialog needs all of these: scan complete, the window in front, an OK report
                // state and at least one saved report. If any is missing, the complete flag stays
                // set, so a later call can still show the dialog.
                if ((ScanCompletion.DetailedScanCompleteStatus.SCAN_COMPLETE == _scanFinaliser.DetailedScanCompleteFlag()) && (_applicationState.MainFormIsInForeground()))
                {
                    if (_applicationState.StateOKToDisplayEvaluationReport() || _applicationState.StateOKToDisplaySinglePassReport())
                    {
                        if (IsReportAvailable())
                        {
                            if (_taskbarFlashNotificationSet)
                            {
                                _taskbarFlashNotificationSet = false;
                                _applicationState.SetMainFormTaskBarFlashNotificationState(false);
                            }
                            _scanFinaliser.ResetDetailedScanCompleteFlag(); //Turn off the detailed scan complete signal

                            // The flag is cleared before this blocking dialog, so a call arriving
                            // while the dialog is open fails the SCAN_COMPLETE test and cannot
                            // show a second dialog.
                            var buttonResult = ShowCustomTaskDialog();
                            if (buttonResult.Equals(CustomTaskDialog.ButtonEnum.Button2))
                            {
                                ShowReport(_iViewReport);
                            }

                            // Returning here skips the flashing step below, which applies only
                            // when the window is behind others.
                            return;
                        }
                    }
                }

                // The _taskbarFlashNotificationSet guard switches flashing on only once; only the
                // dialog path above turns it off again.
                if (!_applicationState.MainFormIsInForeground() && !_taskbarFlashNotificationSet)
                {
                    _taskbarFlashNotificationSet = true;
                    _applicationState.SetMainFormTaskBarFlashNotificationState(true);
                }
            }
        }
        public void OnShowNoAccessibleLocationsMessage()
        {
            // Unlike the report path, this alert is shown unconditionally. Clearing the flag first
            // means OnShowReportCompleteMessageBoxIfNecessary will not show the report dialog
            // until the finaliser sets the flag again.
            _scanFinaliser.ResetDetailedScanCompleteFlag(); //Turn off the detailed scan complete signal

            CustomTaskDialogConfig customTaskDialogConfig = default(CustomTaskDialogConfig);
            customTaskDialogConfig.icon = _resourceAccessor.AlertImage;
            customTaskDialogConfig.titleString = _resourceAccessor.LocationsNotAccessibleTitle;
            customTaskDialogConfig.headerString = _resourceAccessor.LocationsNotAccessibleHeader;
            customTaskDialogConfig.contentString = _resourceAccessor.LocationsNotAccessibleContent;
            customTaskDialogConfig.button1String = _resourceAccessor.MsgBoxButtonClose;
            customTaskDialogConfig.acceptButton = CustomTaskDialog.ButtonEnum.Button1;
            customTaskDialogConfig.helpTextString = _resourceAccessor.LocationsNotAccessibleHelpLinkText;
            // The handler is added to a static event for this dialog only and removed once it
            // closes, so repeated calls do not stack OnShowHelp handlers.
            CustomTaskDialog.HelpLinkPressedEvent += new CustomTaskDialog.HelpLinkPressed(OnShowHelp);
            CustomTaskDialog.ShowCustomTaskDialogSync(customTaskDialogConfig);
            // Removing with a new delegate instance works because C# delegates compare equal when
            // they wrap the same method on the same object.
            CustomTaskDialog.HelpLinkPressedEvent -= new CustomTaskDialog.HelpLinkPressed(OnShowHelp);
        }
    }
}
