/*
 * Builds the main window, and in its constructor the program's whole object graph: database-backed
 * storage and job records, registration and About box, the shared settings and file types models
 * with their dialogs, the locations model and presenter, and the scanner presenter over two
 * background workers. The window acts as the locations view, status view and run manager, so the
 * presenters drive it back through those methods while its buttons call into them. Profile changes
 * are saved and the list redrawn through the newest window. The counters text is rebuilt on a
 * one-second timer and when the timer stops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS;
using SharedCS.BaseCounters;
using SharedCS.FileTypes;
using SharedCS.FileTypes.Model;
using SharedCS.Locations.Model;
using SharedCS.Locations.Presenter;
using SharedCS.Locations.View;
using SharedCS.Scanner;
using SharedCS.Scanner.Model;
using SharedCS.Scanner.View;
using SharedCS.Settings;
using SharedCS.Properties;
using SharedCS.Report.Dialog;
using SharedCS.Report.MVPs.Presenter;
using SharedCS.ServiceConfig;
using SharedCS.ServiceConfig.Model;
using SharedCS.ServiceConfig.Presenter;
using System.ServiceProcess;
using ReportViewer;
using LocationsPresenter = SharedCS.Locations.Presenter.Locations;

namespace NXServer
{
    /// <summary>
    /// The main window: the locations list, the run's counters and status, and a button for each
    /// job. Its constructor creates the program's models and presenters over the database beside
    /// the program.
    /// </summary>
    public class MainForm : NXForm, SharedCS.Locations.View.ILocations, IStatusView, IRunManager
    {
        private readonly AboutAndRegistration _about;
        /// <summary>
        /// One counters object is handed to storage, to the job records and to the scanner, and
        /// ShowCounters reads its LastCounters.
        /// </summary>
        private readonly CustomCounters _counters = new CustomCounters();
        private readonly BackgroundWorkers _workers;
        private readonly DataStorageCoordinator _storage;
        private readonly DBConnection _db;
        private readonly JobDataAccessor _jobs;
        // The program has one settings and one file types dialog, shared by the main windows it
        // opens.
        private static readonly SettingsModel _settings = new SettingsModel();
        private static readonly FileTypesModel _fileTypes = new FileTypesModel();
        private static SettingsMVPDelegate _settingsDialog;
        private static FileTypesMVPDelegate _fileTypesDialog;
        /// <summary>
        /// The newest MainForm. The profile-changed handlers are attached once to the static models
        /// and call through this field, so only the latest window saves and redraws.
        /// </summary>
        private static MainForm _current;
        private readonly LocationsModel _locationsModel;
        private readonly LocationsPresenter _locations;
        private readonly RunProfiles _runProfiles;
        private readonly ScannerMVP _scanner;

        private readonly ListView _locationsList = new ListView();
        private readonly Label _emptyLocationsLabel = new Label();
        private readonly Label _countersLabel = new Label();
        private readonly ToolStripStatusLabel _statusLabel = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar();
        /// <summary>
        /// Ticks once a second while started. Each tick runs ShowCounters and any handler the
        /// scanner presenter adds through SetTimerTickHandler.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 1000 };
        /// <summary>
        /// Buttons keyed by the caption given to AddButton. The state handlers and
        /// SetStartButtonText look them up by that caption, so a caption has to change in both
        /// places at once; the Start entry keeps its key even after its text changes.
        /// </summary>
        private readonly Dictionary<string, SimpleButton> _buttons = new Dictionary<string, SimpleButton>();

        public MainForm() : base(new ResourceAccessor())
        {
            _about = new AboutAndRegistration(_resourceAccessor);
            // The lambda reads _about when it runs, not now.
            _workers = new BackgroundWorkers(() => _about.About.OnAbout());
            IStorageCandidateFileAccessor store = new StorageFactory().CreateStorage(StorageFactory.StorageType.DB, _counters);
            _storage = new DataStorageCoordinator(store, store);
            _db = store.DBConnection;
            _jobs = new JobDataAccessor(_db, _counters);
            // Job event names are written to the database only when they are not there yet.
            if (!_jobs.IsJobEventNamesSetup())
            {
                _jobs.SetUpJobEventNames();
            }

            // Set before the once-only handlers below are attached, so _current is never null when
            // they fire.
            _current = this;
            // The static models are reloaded from this window's storage each time a window is
            // made.
            ProfilesStore.Load(_storage, _settings);
            ProfilesStore.Load(_storage, _fileTypes);
            // Only the first window creates the two dialogs and attaches the change handlers;
            // later windows reuse them. That is why the handlers go through _current instead of
            // capturing this window.
            if (_settingsDialog == null)
            {
                _settingsDialog = new SettingsMVPDelegate(new SettingsDlg(_resourceAccessor), _settings, _resourceAccessor);
                _fileTypesDialog = new FileTypesMVPDelegate(new FileTypesDlg(_resourceAccessor), _fileTypes, FileTypeCategories());
                _settings.SettingsProfilesChanged += () => _current.OnProfilesChanged();
                _fileTypes.FileTypesProfilesChanged += () => _current.OnProfilesChanged();
            }

            _locationsModel = new LocationsModel(new LocationsPersistence(_storage), _settings, _fileTypes, this);
            _locations = new LocationsPresenter(this, _locationsModel);
            // The presenter redraws the list whenever the model reports a change.
            _locationsModel.LocationsChanged += _locations.OnLocationsChanged;
            _runProfiles = new RunProfiles(_locationsModel, _storage);
            // The file filter and the optimiser process both read the same RunProfiles, which
            // OnStart prepares before each run.
            _scanner = new ScannerMVP(_storage, _jobs, _workers, this, _locationsModel, new CustomFileFilter(_runProfiles), _counters,
                                      new OptimiserProcess(_runProfiles), null, false, _about.Registration, new ReportGenerator(store.DBConnection));

            // BuildWindow comes before loading, so the columns exist and the button-state handlers
            // are attached before the presenter first fills the list; the four selection buttons
            // start disabled.
            BuildWindow();
            // The model loads the saved locations, and the explicit OnLocationsChanged then draws
            // them.
            _locationsModel.GetLocations();
            _locations.OnLocationsChanged();
            _timer.Tick += (s, e) => ShowCounters();
            // Shows the stored counters at once, before any tick.
            ShowCounters();
        }

        public LocationsModel LocationsModel { get { return _locationsModel; } }
        public IDataStorageCoordinator Storage { get { return _storage; } }

        private void BuildWindow()
        {
            Text = Program.ProductName;
            ClientSize = new System.Drawing.Size(900, 520);
            StartPosition = FormStartPosition.CenterScreen;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 74, Padding = new Padding(4) };
            AddButton(buttons, "Start", (s, e) => OnStart());
            AddButton(buttons, "Stop", (s, e) => OnStop());
            AddButton(buttons, "Add folder...", (s, e) => OnAddFolder());
            AddButton(buttons, "Add folders...", (s, e) => OnAddFolders());
            AddButton(buttons, "Add subfolder rule...", (s, e) => OnAddSubFolderRule());
            AddButton(buttons, "Remove", (s, e) => _locations.OnRemoveSelectedLocations());
            AddButton(buttons, "Activate", (s, e) => _locations.OnSetActiveStatusSelectedLocations(true));
            AddButton(buttons, "Deactivate", (s, e) => _locations.OnSetActiveStatusSelectedLocations(false));
            AddButton(buttons, "Settings profiles...", (s, e) => OnSettingsProfiles());
            AddButton(buttons, "File types profiles...", (s, e) => OnFileTypesProfiles());
            AddButton(buttons, "Reports...", (s, e) => Reports.OnShowEvaluationReportsView());
            AddButton(buttons, "Live report", (s, e) => Reports.OnLaunchOptimizeReport());
            AddButton(buttons, "Service account...", (s, e) => OnServiceAccount());
            AddButton(buttons, "About", (s, e) => _about.About.OnAbout());

            _locationsList.View = View.Details;
            _locationsList.FullRowSelect = true;
            _locationsList.HideSelection = false;
            _locationsList.Dock = DockStyle.Fill;
            foreach (string column in new[] { "Location", "Rule", "Active", "Settings profile", "File types profile", "State" })
            {
                // The Location column is 300 pixels wide and the other five columns are 110.
                _locationsList.Columns.Add(column, column == "Location" ? 300 : 110);
            }
            _locationsList.SelectedIndexChanged += (s, e) => _locations.OnLocationsSelectionChanged();
            _emptyLocationsLabel.Text = "There are no locations yet: add a folder to scan.";
            _emptyLocationsLabel.Dock = DockStyle.Top;
            _countersLabel.Dock = DockStyle.Bottom;
            _countersLabel.Height = 60;

            StatusStrip status = new StatusStrip();
            status.Items.Add(_statusLabel);
            status.Items.Add(_progress);
            _progress.Style = ProgressBarStyle.Marquee;
            _progress.Visible = false;

            Controls.Add(_locationsList);
            Controls.Add(_emptyLocationsLabel);
            Controls.Add(_countersLabel);
            Controls.Add(buttons);
            Controls.Add(status);

            // Remove is enabled while at least one row is selected; the other three buttons follow
            // the flags the presenter sends.
            _locations.StateNotifications.LocationSelectionSizeChanged += count =>
                _buttons["Remove"].Enabled = count > 0;
            _locations.StateNotifications.SinglePathIsSelectedWhichIsRootPathWithSubfolders += enabled =>
                _buttons["Add subfolder rule..."].Enabled = enabled;
            _locations.StateNotifications.ActiveRootLocationsSelected += enabled => _buttons["Deactivate"].Enabled = enabled;
            _locations.StateNotifications.InactiveRootLocationsSelected += enabled => _buttons["Activate"].Enabled = enabled;
            foreach (string caption in new[] { "Remove", "Add subfolder rule...", "Activate", "Deactivate" })
            {
                _buttons[caption].Enabled = false;
            }
        }

        private void AddButton(FlowLayoutPanel panel, string caption, EventHandler click)
        {
            SimpleButton button = new SimpleButton { Text = caption, AutoSize = true };
            button.Click += click;
            panel.Controls.Add(button);
            // A repeated caption would replace the earlier entry here, while both buttons stayed
            // on the panel.
            _buttons[caption] = button;
        }

        private static List<FileTypeCategoryItem> FileTypeCategories()
        {
            return new List<FileTypeCategoryItem>
            {
                new FileTypeCategoryItem(Resources.FileTypesWord, FileTypeCategory.WORD, true),
                new FileTypeCategoryItem(Resources.FileTypesExcel, FileTypeCategory.EXCEL, true),
                new FileTypeCategoryItem(Resources.FileTypesPowerpoint, FileTypeCategory.POWERPOINT, true),
                new FileTypeCategoryItem(Resources.FileTypesPDF, FileTypeCategory.PDF, false),
                new FileTypeCategoryItem(Resources.FileTypesJPEG, FileTypeCategory.JPEG, false),
                new FileTypeCategoryItem(Resources.FileTypesTIFF, FileTypeCategory.TIFF, false),
                new FileTypeCategoryItem(Resources.FileTypesPNG, FileTypeCategory.PNG, false),
            };
        }

        #region Run

        /// <summary>
        /// Start, pause and resume share the one button, as the presenter names it.
        /// </summary>
        private void OnStart()
        {
            // RunProfiles is prepared before the presenter starts, because the filter and the
            // optimiser were given it and read it during the run.
            _runProfiles.Prepare();
            _scanner.Presenter.OnStart();
            ShowCounters();
        }

        private void OnStop()
        {
            if (IsRunUnderway())
            {
                // The presenter is told which of the two workers are busy at the moment of the
                // abort.
                _scanner.Presenter.OnAborted(_workers.IsBackgroundWorkerScanBusy(), _workers.IsBackgroundWorkerAppBusy());
            }
        }

        /// <summary>
        /// A run is underway while a worker is busy, and while a paused run still has folders to
        /// scan or files to optimise.
        /// </summary>
        private bool IsRunUnderway()
        {
            // Example: with both workers idle, the scan finished and 3 candidate files still
            // unprocessed, the run counts as underway and Stop aborts it. With the scan finished
            // and 0 files left, Stop does nothing.
            return _workers.IsBackgroundWorkerScanBusy() || _workers.IsBackgroundWorkerAppBusy()
                || !_storage.IsScanFinished(false) || _storage.GetCandidateFileUnproccessedCount() > 0;
        }

        /// <summary>
        /// The counters of the latest run: files found, optimised with their sizes before and after,
        /// and the other results.
        /// </summary>
        private void ShowCounters()
        {
            // The storage logs its counters before LastCounters is read.
            _storage.LogCounters(true);
            List<string> lines = new List<string>();
            Dictionary<string, IFileCounters> counters = _counters.LastCounters;
            IFileCounters before, after;
            // The before and after counters make one "Optimized" line only when both are present,
            // e.g. "Optimized: 5 files, 1,000,000 bytes before, 600,000 bytes after". If only one
            // of them exists it is shown nowhere, because the loop below skips both names.
            if (counters.TryGetValue("OptimizedBeforeCounts", out before) && counters.TryGetValue("OptimizedAfterCounts", out after))
            {
                lines.Add(string.Format("Optimized: {0} files, {1:N0} bytes before, {2:N0} bytes after", before.TotalFileCount, before.TotalFileSize, after.TotalFileSize));
            }
            List<string> others = new List<string>();
            foreach (IFileCounters counter in counters.Values)
            {
                if (counter.Name != "OptimizedBeforeCounts" && counter.Name != "OptimizedAfterCounts")
                {
                    others.Add(string.Format("{0}: {1} ({2:N0} bytes)", counter.Name, counter.TotalFileCount, counter.TotalFileSize));
                }
            }
            // Every other counter goes on a second line, joined by ";  "; when there are none this
            // line is empty.
            lines.Add(string.Join(";  ", others));
            _countersLabel.Text = string.Join(Environment.NewLine, lines);
        }

        #endregion

        #region Locations

        private void OnAddFolder()
        {
            AddFolderDlg dlg = new AddFolderDlg(_resourceAccessor);
            AddLocation presenter = new AddLocation(dlg, _locationsModel, _resourceAccessor);
            dlg.AddOkClicked += presenter.OnAcceptPath;
            dlg.AddPathSelected += presenter.OnPathSelected;
            dlg.AddWarningChanged += presenter.OnWarningChanged;
            // The profile lists are filled when the dialog loads, and again after each profile
            // dialog returns, so a profile made or renamed there shows up at once.
            dlg.AddFolderDlgLoad += () => FillProfileChoosers(dlg);
            dlg.SettingsButtonClicked += name => { _settingsDialog.OnChangeSettings(name); FillProfileChoosers(dlg); };
            dlg.FileTypesButtonClicked += name => { _fileTypesDialog.OnShowDialog(name); FillProfileChoosers(dlg); };
            presenter.OnAddLocation();
        }

        /// <summary>
        /// Offers the default and the saved profiles, keeping the choice made so far.
        /// </summary>
        private void FillProfileChoosers(AddFolderDlg dlg)
        {
            // The current choices are read before the lists are replaced.
            ProfileNameIdPair settingsChoice = dlg.SettingsSelProfileNameIdPair;
            ProfileNameIdPair fileTypesChoice = dlg.FileTypesSelProfileNameIdPair;
            List<ProfileNameIdPair> settings = _settings.ProfileNames;
            settings.Insert(0, _settings.DefaultProfileNameId);
            List<ProfileNameIdPair> fileTypes = _fileTypes.ProfileNames;
            fileTypes.Insert(0, _fileTypes.DefaultProfileNameId);
            dlg.SettingsProfileOptions = settings;
            dlg.FileTypesProfileOptions = fileTypes;
            // FindIndex gives -1 for a choice no longer offered, and that becomes 0, the default:
            // if the chosen profile was deleted, the default is selected.
            dlg.SettingsSelProfile = Math.Max(0, settings.FindIndex(p => p.Equals(settingsChoice)));
            dlg.FileTypesSelProfile = Math.Max(0, fileTypes.FindIndex(p => p.Equals(fileTypesChoice)));
        }

        private void OnAddFolders()
        {
            AddFoldersDlg dlg = new AddFoldersDlg(_resourceAccessor);
            AddMultipleLocations presenter = new AddMultipleLocations(dlg, _locationsModel, _resourceAccessor);
            dlg.FoldersChanged += presenter.OnMultipleEntriesValueChanged;
            // AddFoldersDlg raises OkClicked before it closes, so GetFolders still sees the typed
            // text here.
            dlg.OkClicked += () => presenter.OnAcceptPaths(dlg.GetFolders());
            presenter.OnShowDialogAndAddMultipleLocations();
        }

        private void OnAddSubFolderRule()
        {
            List<int> selected = GetLocationsListSelectedIndices();
            // A subfolder rule needs exactly one selected root; any other selection does nothing.
            if (selected.Count != 1)
            {
                return;
            }
            // The selected row index is used directly in CachedLocations, so the rows have to be
            // added in the same order as that list.
            Location root = _locationsModel.CachedLocations[selected[0]];
            AddSubFolderRuleDlg dlg = new AddSubFolderRuleDlg(_resourceAccessor, _settings, _fileTypes);
            AddSubFolderRule presenter = new AddSubFolderRule(dlg, _locationsModel, _resourceAccessor);
            // The model is told which root is selected before the presenter opens the dialog.
            _locationsModel.CurrentLocationSelection = root.Path;
            dlg.PathSelected += presenter.OnPathSelected;
            dlg.WarningChanged += presenter.OnWarningChanged;
            dlg.IncludeSelected += presenter.OnIncludeFolderSelected;
            dlg.ExcludeSelected += presenter.OnExcludeFolderSelected;
            dlg.OkClicked += presenter.OnAcceptPath;
            presenter.OnAddSubFolderRule(root.Path);
        }

        public void PrepareToLoadLocations()
        {
            // BeginUpdate here is matched by EndUpdate in FinishLoadingLocations, so both have to
            // be called. The empty label stays hidden unless SetEmptyLocationsLabelToVisible is
            // called in between.
            _locationsList.BeginUpdate();
            _locationsList.Items.Clear();
            _emptyLocationsLabel.Visible = false;
        }

        public void FinishLoadingLocations()
        {
            _locationsList.EndUpdate();
        }

        public void AddRootNodeLocationToView(LocationDisplayable locDisp) { AddLocationRow(locDisp, "Folder"); }

        public void AddInclSubfolderRuleToView(LocationDisplayable locDisp) { AddLocationRow(locDisp, "Include subfolder"); }

        public void AddExclSubfolderRuleToView(LocationDisplayable locDisp) { AddLocationRow(locDisp, "Exclude subfolder"); }

        private void AddLocationRow(LocationDisplayable locDisp, string rule)
        {
            // Exclude rules show blank profile columns, and a location whose folder does not exist
            // is marked Missing.
            bool include = locDisp.IsInclude;
            _locationsList.Items.Add(new ListViewItem(new[]
            {
                locDisp.Location.Path, rule, locDisp.Location.IsActive ? "Yes" : "No",
                include ? locDisp.SettingsProfName : "", include ? locDisp.FileTypesProfName : "",
                locDisp.Exists ? "" : "Missing"
            }));
        }

        public List<int> GetLocationsListSelectedIndices()
        {
            List<int> indices = new List<int>();
            foreach (int index in _locationsList.SelectedIndices)
            {
                indices.Add(index);
            }
            return indices;
        }

        public void SetEmptyLocationsLabelToVisible()
        {
            _emptyLocationsLabel.Visible = true;
        }

        #endregion

        #region Reports and service account

        /// <summary>
        /// The reports dialog over the saved reports, with a viewer for each kind of report.
        /// </summary>
        public ManageReports Reports
        {
            // Each read builds a new viewer factory, dialog and presenter, so the two report
            // buttons each get a fresh one.
            get
            {
                ReportViewerFactory factory = new ReportViewerFactory();
                factory.AddReportViewer(new ReportViewerLiveReport());
                factory.AddReportViewer(new ReportViewerSinglePass());
                factory.AddReportViewer(new ReportViewerEvaluation());
                factory.AddReportViewer(new ReportViewerQuickScan());
                QuickScanReportsDlg dlg = new QuickScanReportsDlg(_resourceAccessor);
                ManageReports presenter = new ManageReports(dlg, new DetailedScanReports(_db), factory, new ViewReport());
                dlg.OpenSelectedReport += presenter.OnOpenSelectedReport;
                dlg.DeleteSelectedReports += presenter.OnDeleteSelectedReports;
                dlg.OpenDoubleClickedReport += presenter.OnOpenDoubleClickedReport;
                dlg.SelectionChanged += presenter.OnSelectionChanged;
                return presenter;
            }
        }

        private void OnServiceAccount()
        {
            ServiceConfigDlg dlg = new ServiceConfigDlg(_resourceAccessor, string.Empty);
            // The model is bound to the scanner service by name through a ServiceController.
            ServiceConfigModel model = new ServiceConfigModel(ScannerService.Name, new ServiceController(ScannerService.Name), null);
            ServiceConfig presenter = new ServiceConfig(dlg, model);
            try
            {
                presenter.Username = model.ServiceUserName;
            }
            catch (WindowsServiceException)
            {
                // The service cannot be read (no WMI under Mono): it runs as the user who starts it.
                presenter.Username = Environment.UserName;
            }
            // Saving is joined to the presenter only after the user name is settled.
            dlg.SaveServiceConfig += presenter.OnSaveServiceConfig;
            presenter.OnChangeServiceConfig();
        }

        #endregion

        #region Profiles

        private void OnProfilesChanged()
        {
            // Both models are saved whenever either one changes, and the list is redrawn because
            // it shows profile names.
            ProfilesStore.Save(_storage, _settings);
            ProfilesStore.Save(_storage, _fileTypes);
            _locations.OnLocationsChanged();
        }

        private void OnSettingsProfiles()
        {
            new ProfilesDlg(_resourceAccessor, "Settings profiles", _settings, _settings.DefaultProfileNameId,
                            name => _settingsDialog.OnChangeSettings(name), id => _settings.RemoveProfile(id)).ShowDialog();
        }

        private void OnFileTypesProfiles()
        {
            new ProfilesDlg(_resourceAccessor, "File types profiles", _fileTypes, _fileTypes.DefaultProfileNameId,
                            name => _fileTypesDialog.OnShowDialog(name), id => _fileTypes.RemoveProfile(id)).ShowDialog();
        }

        #endregion

        #region IStatusView

        public void SetStatusText(string text) { _statusLabel.Text = text; }

        /// <summary>
        /// Shows or hides the progress bar, not the status text.
        /// </summary>
        public void SetStatusVisible(bool isVisible) { _progress.Visible = isVisible; }

        public void StartTimer() { _timer.Start(); }

        public void StopTimer()
        {
            _timer.Stop();
            // Redraws the counters once more, so a run's final totals stay on screen after the
            // ticks stop.
            ShowCounters();
        }

        public void SetTimerTickHandler(EventHandler OnTimerTick) { _timer.Tick += OnTimerTick; }

        public void UnsetTimerTickHandler(EventHandler OnTimerTick) { _timer.Tick -= OnTimerTick; }

        /// <summary>
        /// The presenter changes this text, but the dictionary key stays "Start", so lookups keep
        /// working.
        /// </summary>
        public void SetStartButtonText(string btnText) { _buttons["Start"].Text = btnText; }

        public string GetStartButtonText() { return _buttons["Start"].Text; }

        #endregion

        #region IRunManager

        public void ResetCurrentRunWithAbort()
        {
            // Does nothing when no run is underway, because OnStop checks IsRunUnderway.
            OnStop();
        }

        public bool IsRegistered()
        {
            return _about.IsRegistered();
        }

        #endregion
    }
}
