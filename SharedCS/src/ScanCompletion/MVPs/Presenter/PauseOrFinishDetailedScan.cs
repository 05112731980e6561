using System.Windows.Forms;
using SharedCS.Report.MVPs.Presenter;
using SharedCS.Report;

namespace SharedCS.ScanCompletion.MVPs.Presenter {

    /// <summary>
    /// This class holds functionality for stopping, analysing and displaying a report for a
    /// detailed scan that is already in progress. Only a detailed scan can be paused/finished.
    /// Note that though some activity is launched asychrnously (e.g. generating the report),
    /// this is encapsulated in this class and from the calling class view the methods behave 
    /// synchronously. 
    /// </summary>
    
    public class PauseOrFinishDetailedScan {
        private IResourceAccessor _resourceAccessor;
        private bool _pauseFinishInProcess;
        private Form _parentView;
        private ReportCompleteMessage _ReportCompleteStringPresenter;
        private IScanFinaliser _scanFinaliser;
        private ICustomTaskDialogController _taskDialogController;
        private SharedCS.Report.IViewReport _iViewReport;


        /// <summary>
        /// The dialog controller starts as null and is set only when a 'finishing' dialog is shown
        /// for a scan that found files.
        /// </summary>
        public PauseOrFinishDetailedScan(Form parent, ReportCompleteMessage reportCompleteStrings, IScanFinaliser scanFinaliser,
                                         IResourceAccessor resourceAccessor, SharedCS.Report.IViewReport iViewReport) {
            _parentView = parent;
            _ReportCompleteStringPresenter = reportCompleteStrings;
            _scanFinaliser = scanFinaliser;
            _resourceAccessor = resourceAccessor;
            _taskDialogController = null;
            _iViewReport = iViewReport;
        }

        /// <summary>
        /// The delegates below are used by the calling application to request that background processes
        /// are finished or paused, this avoids a circular reference as this class cannot reference 
        /// the calling engine.
        /// </summary>
        
        public delegate void BackgroundStateChangeRequest();
        // This event is for a 'pause' operation
        public event BackgroundStateChangeRequest PauseBackgroundProcessRequest;
        // This event is for a 'Finish' operation
        public event BackgroundStateChangeRequest StopBackgroundProcessRequest;

        /// <summary>
        /// Button1 is Cancel, Button2 is Finish and is the accept button, and Button3 is Pause. The
        /// call blocks until the user picks one, and the caller acts on the result.
        /// </summary>
        public CustomTaskDialog.ButtonEnum ShowQueryCustomTaskDialog(Form parent) {

            CustomTaskDialogConfig taskDialogConfig = new CustomTaskDialogConfig() {
                acceptButton              = CustomTaskDialog.ButtonEnum.Button2,
                cancelButton              = CustomTaskDialog.ButtonEnum.Button1,
                button1String             = _resourceAccessor.MsgBoxButtonCancel,
                button2String             = _resourceAccessor.MsgBoxButtonFinish,
                button3String             = _resourceAccessor.MsgBoxButtonPause,
                titleString               = _resourceAccessor.MsgBoxTitle,
                headerString              = _resourceAccessor.MsgBoxHeading,
                contentString             = _resourceAccessor.MsgBoxText,
                icon                      = _resourceAccessor.AlertImage, 
                parent                    = parent
            };
            
            return CustomTaskDialog.ShowCustomTaskDialogSync(taskDialogConfig);
        }

        public void OnPauseOrFinishDetailedScan(bool scanFoundFiles) {

            // Set before any dialog appears, so OnStateNotification and OnViewReportChoice act
            // only while a pause or finish is under way. On Cancel nothing resets it here.
            _pauseFinishInProcess = true;

            // Defaults to Button2 so that, with no query shown, the switch below takes the
            // 'finish' path.
            CustomTaskDialog.ButtonEnum result = CustomTaskDialog.ButtonEnum.Button2;

            // If there were no files found during the scan, then don't bother querying whether user is sure,
            // just return which means 'finish'. 
            if (scanFoundFiles) {
                result = ShowQueryCustomTaskDialog(_parentView);
            }

            // Button1 (Cancel) and any other value match no case, so the scan carries on
            // untouched.
            switch (result) {

                case CustomTaskDialog.ButtonEnum.Button2:

                    StopAndGenerateReport(scanFoundFiles);
                    break;
                
                case CustomTaskDialog.ButtonEnum.Button3:
                    
                    // Pause
                    if (PauseBackgroundProcessRequest != null) {
                        PauseBackgroundProcessRequest();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the buttons of the 'complete' dialog. Only Button2, 'view report', opens the
        /// report; any other button just closes out the process.
        /// </summary>
        public void OnViewReportChoice(CustomTaskDialog.ButtonEnum button) {

            bool userSaysViewReport = (button == CustomTaskDialog.ButtonEnum.Button2);

            // Unhook the handler and drop the controller first, so a later press on the same
            // dialog does not run this again.
            if ((_taskDialogController != null)) {
                _taskDialogController.RemoveCommandButtonHandler(OnViewReportChoice);
                _taskDialogController = null;
            }

            // Clearing the flag before showing the report means it opens at most once per pause or
            // finish.
            if (_pauseFinishInProcess) {

                _pauseFinishInProcess = false;
                if (userSaysViewReport) {
                    _ReportCompleteStringPresenter.ShowReport(_iViewReport);
                }
            }
        }

        public void OnCancelAsAlreadyFinished() {
            CustomTaskDialog.EnsureClosed();
        }

        // Updates the custom task dialog to be suitable for a 'complete' notification.

        public void UpdateCustomTaskDialogController(ICustomTaskDialogController controller, CustomTaskDialog.CommandButtonPressed handler) {

            // The controller is null when the scan found no files, because no 'finishing' dialog
            // was shown; then nothing is updated.
            if (controller != null) {
                // Re-enables the two buttons that ShowStopAndGenerateCustomTaskDialog disabled
                // while the scan was finishing.
                controller.UpdateButtonEnableState(CustomTaskDialog.ButtonEnum.Button1, true);
                controller.UpdateButtonEnableState(CustomTaskDialog.ButtonEnum.Button2, true);
                controller.UpdateTitleText(_ReportCompleteStringPresenter.GetTitleText());
                controller.UpdateHeadingText(_ReportCompleteStringPresenter.GetHeadingText());
                controller.UpdateContentText(_ReportCompleteStringPresenter.GetMessageText());
                
                controller.SetIcon(_resourceAccessor.InformationImage);
                controller.UpdateSizing();
                // Re-centre after UpdateSizing, because the new texts can change the dialog's
                // size.
                controller.MakeCentral();
                controller.SetCursor(Cursors.Default);
                // From here a button press goes to the given handler, normally OnViewReportChoice.
                controller.SetCommandButtonHandler(handler);

            }
        }

        /// <summary>
        /// This method will be called when the scan has completed. If the process was a 'finish' or 'pause' then the
        /// scan completion state will have already been handled by the 'scan incomplete' state, so in this case in 
        /// the scan 'complete' state we need to determine we were pausing/finishing and handle it (in this case, display
        /// the 'scan complete' task dialog).
        /// </summary>
        
        public void OnStateNotification() {

            // Notifications that arrive outside a pause or finish are ignored.
            if (_pauseFinishInProcess) {

                // Both 'complete' and 'no files found' count as done. Any other status leaves the
                // subscription in place to wait for the next notification.
                if ((DetailedScanCompleteStatus.SCAN_COMPLETE == _scanFinaliser.DetailedScanCompleteFlag()) || 
                    (DetailedScanCompleteStatus.SCAN_NO_FILES_FOUND == _scanFinaliser.DetailedScanCompleteFlag())) {

                    // Reset the flag and unsubscribe before updating the dialog, so a further
                    // notification cannot turn it into a 'complete' dialog twice.
                    _scanFinaliser.ResetDetailedScanCompleteFlag();
                    _scanFinaliser.RemoveStateNotifierDelegate(OnStateNotification);
                    UpdateCustomTaskDialogController(_taskDialogController, OnViewReportChoice);
                }
            }
        }

        public ICustomTaskDialogController ShowStopAndGenerateCustomTaskDialog(Form parent) {

            CustomTaskDialogConfig config = new CustomTaskDialogConfig() {
                acceptButton              = CustomTaskDialog.ButtonEnum.Button2,
                cancelButton              = CustomTaskDialog.ButtonEnum.Button1,
                button1String             = _ReportCompleteStringPresenter.GetCloseButtonText(),
                button2String             = _ReportCompleteStringPresenter.GetViewReportButtonText(),
                button3String             = string.Empty,
                titleString               = _resourceAccessor.MsgBoxTitle,
                headerString              = _resourceAccessor.MsgBoxFinishingHeading,
                contentString             = _resourceAccessor.MsgBoxFinishingText,
                icon                      = _resourceAccessor.IndeterminateImage, 
                parent                    = parent
            };

            // The async variant returns at once and leaves the dialog open while the background
            // stop proceeds.
            ICustomTaskDialogController controller = CustomTaskDialog.ShowCustomTaskDialogAsync(config);

            // A wait cursor and both buttons disabled until UpdateCustomTaskDialogController
            // switches the dialog to 'complete'.
            controller.SetCursor(Cursors.WaitCursor);
            controller.UpdateButtonEnableState(CustomTaskDialog.ButtonEnum.Button1, false);
            controller.UpdateButtonEnableState(CustomTaskDialog.ButtonEnum.Button2, false);

            return controller;
        }


        private void StopAndGenerateReport(bool scanFoundFiles) {

            if (scanFoundFiles) {
                // The 'finishing' dialog is shown only when files were found; otherwise
                // _taskDialogController stays null.
                _taskDialogController = ShowStopAndGenerateCustomTaskDialog(_parentView);
            }

            // Subscribe before requesting the stop, so a completion notification raised during the
            // stop call is not missed.
            _scanFinaliser.AddStateNotifierDelegate(OnStateNotification);

            // Stop
            if (StopBackgroundProcessRequest != null) {
                StopBackgroundProcessRequest();
            }
        }
    }
}
