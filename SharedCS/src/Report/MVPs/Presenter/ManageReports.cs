/*
 * Presents the list of saved reports and handles the open, double-click, optimise and delete
 * actions from the reports view. Each action re-reads the model's report list and keeps only names
 * for which the viewer factory returns a viewer. The view, the existence checks and the button
 * states therefore all work from the same filtered list. Opening or deleting first checks that the
 * names are still in that list; if any are gone, the user is warned and the list is reloaded.
 * Button enablement is recomputed from the view's current selection after loading or deleting.
 */
using SharedCS.Report.MVPs.Model;
using SharedCS.Report.MVPs.View;
using System;
using System.Collections.Generic;

namespace SharedCS.Report.MVPs.Presenter {
    public class ManageReports {
        private IManageReports _iView;
        private IDetailedScanReports _iModel;
        /// <summary>
        /// Serves two roles: a non-null viewer for a name marks that report as listable, and the
        /// same call supplies the viewer that displays it.
        /// </summary>
        private ReportViewerFactory _reportViewerFactory;
        IViewReport _iViewReport;

        public ManageReports(IManageReports iView, IDetailedScanReports iModel, ReportViewerFactory reportViewerFactory, IViewReport iViewReport) {
            _iView = iView;
            _iModel = iModel;
            _reportViewerFactory = reportViewerFactory;
            _iViewReport = iViewReport;

        }

        public void OnShowEvaluationReportsView() {
            // The list is loaded before control states are computed, because UpdateControlStates
            // reads the selection the view now holds.
            RefreshViewData();
            UpdateControlStates();
            _iView.ShowReportsView();
        }

        private void RefreshViewData() {
            List<string> reportsWithoutNotviewable = _iModel.GetReportsList();
            reportsWithoutNotviewable = FilterReports(reportsWithoutNotviewable);
            Dictionary<string, string> reports = _iModel.GenerateUserFriendlyReportNames(reportsWithoutNotviewable);
            _iView.LoadReportsList(reports);
            if (reports.Count == 0) {
                _iView.SetNoReportsLabelToVisible();
            }
        }

        public void OnSelectionChanged() {
            UpdateControlStates();
        }

        public void OnOpenSelectedReport() {
            List<string> selectedReports = _iView.GetSelectedReports();
            // Opens only when exactly one report is selected; with none or several selected the
            // call does nothing.
            if (1 == selectedReports.Count) {
                ShowReport(selectedReports[0]);
            }
        }

        public void OnOpenDoubleClickedReport(string reportFileName) {
            List<string> reports = new List<string>();
            reports.Add(reportFileName);
            // An empty result means the name is still listed; otherwise the check has already
            // warned the user and reloaded the list.
            if (0 == CheckForNonExistentReports(reports).Count) {
                ShowReport(reportFileName);
            }
        }

        public void OnLaunchOptimizeReport() {
            ShowReport("");
        }

        public void OnDeleteSelectedReports() {
            List<string> selectedReportNames = _iView.GetSelectedReports();
            List<string> reportsWithoutNotviewable = _iModel.GetReportsList();
            reportsWithoutNotviewable = FilterReports(reportsWithoutNotviewable);
            List<string> selectedReports = new List<string>();
            // DeleteReports removes entries from the list it is given, so it receives this
            // separate copy rather than the list returned by the view.
            foreach (var reportName in selectedReportNames)
            {
                selectedReports.Add(reportName);

            }
            DeleteReports(selectedReports);
        }

        List<string> CheckForNonExistentReports(List<string> reports) {
            List<string> reportsWithoutNotviewable = _iModel.GetReportsList();
            reportsWithoutNotviewable = FilterReports(reportsWithoutNotviewable);
            List<string> deleteReports = new List<string>();
            foreach (string reportName in reports) {
                // Exact, case-sensitive string match. Example: reports [a, b] against listed [b,
                // c] returns [a] and causes one warning and one reload.
                if (reportsWithoutNotviewable.FindIndex(name => name == reportName) == -1) {
                    deleteReports.Add(reportName);
                }
            }
            if (0 < deleteReports.Count) {
                _iView.ShowReportsMissingWarning();
                RefreshViewData();
            }
            return deleteReports;
        }

        private void DeleteReports(List<string> reportsToDelete) {
            // A missing name passed twice comes back twice, and each Remove takes out one
            // occurrence, so duplicates are fully dropped.
            List<string> reportsNotViewable = CheckForNonExistentReports(reportsToDelete);
            foreach (string reportName in reportsNotViewable) {
                reportsToDelete.Remove(reportName);
            }
            // The model is called only when at least one still-listed name remains.
            if (0 < reportsToDelete.Count) {
                _iModel.DeleteReports(reportsToDelete);
                RefreshViewData();
                UpdateControlStates();
            }
        }

        private void ShowReport(string reportName) {
           
            // An empty name skips the existence check and goes straight to the factory, which is
            // how OnLaunchOptimizeReport opens its view.
            bool reportExists = true;
            if (!String.IsNullOrEmpty(reportName)) //optimise report
            {
                List<string> reports = new List<string>();
                reports.Add(reportName);
                reportExists = 0 == CheckForNonExistentReports(reports).Count;
            }

            if (reportExists) {
                try {
                    IReportViewer reportViewer = _reportViewerFactory.GetReportViewer(reportName);

                    // A null viewer means nothing is shown and no message is given.
                    if (reportViewer != null) {
                        reportViewer.ShowReport(_iModel, reportName, _iViewReport);
                    }
                }
                catch (Exception) {
                    // Any exception from getting or running the viewer ends in this one generic
                    // error message.
                    _iView.ShowReportError();
                }
            }
        }

        private void UpdateControlStates() {
            List<string> selectedReports = _iView.GetSelectedReports();
            List<string> reportsWithoutNotviewable = _iModel.GetReportsList();
            reportsWithoutNotviewable = FilterReports(reportsWithoutNotviewable);
            // True when the filtered report list is empty, whatever the selection.
            bool noneSelected = reportsWithoutNotviewable.Count == 0;
            bool singleSelected = selectedReports.Count == 1;
            bool multipleSelected = selectedReports.Count > 1;

            // Example: with three listed reports and two selected, open is disabled and remove is
            // enabled; with none selected, both are disabled.
            if (noneSelected || (!noneSelected && !singleSelected && !multipleSelected)) {
                _iView.EnableOpenReportControl(false);
                _iView.EnableRemoveReportControl(false);
            }

            else if (!noneSelected && singleSelected) {
                _iView.EnableOpenReportControl(true);
                _iView.EnableRemoveReportControl(true);
            }

            else if (!noneSelected && multipleSelected) {
                _iView.EnableOpenReportControl(false);
                _iView.EnableRemoveReportControl(true);
            }
        }

        /// <summary>
        /// Keeps input order and returns a new list; the factory is asked once per name.
        /// </summary>
        private List<string> FilterReports(List<string> reports) {
            List<string> reportsWithoutNotviewable = new List<string>();
            foreach (string reportName in reports) {
                if (_reportViewerFactory.GetReportViewer(reportName) != null) {
                    reportsWithoutNotviewable.Add(reportName);
                }
            }
            return reportsWithoutNotviewable;
        }
    }
}
