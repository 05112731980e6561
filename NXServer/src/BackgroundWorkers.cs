/*
 * Wraps two BackgroundWorker objects behind IScanner. Through it the scanner presenter can attach
 * and detach work and completion handlers, switch cancellation on, start, stop and poll each
 * worker without touching it directly. The scan worker and the app worker have matching sets of
 * methods. ShowAboutDlg only calls the callback given at construction.
 */
using System;
using System.ComponentModel;
using SharedCS.Scanner.View;

namespace NXServer
{
    /// <summary>
    /// The scanner's two background workers: one walks the folders, the other optimises the files
    /// it finds.
    /// </summary>
    public class BackgroundWorkers : IScanner
    {
        private readonly Action _showAbout;
        /// <summary>
        /// Replaced by CreateBackgroundWorker; handlers attached to the old workers stay on them
        /// and do not move to the new ones.
        /// </summary>
        private BackgroundWorker _scan;
        private BackgroundWorker _app;

        public BackgroundWorkers(Action showAbout)
        {
            _showAbout = showAbout;
            CreateBackgroundWorker();
        }

        /// <summary>
        /// Creates fresh workers with no handlers and with cancellation off, so every Set call for
        /// handlers and cancellation has to be made again after this.
        /// </summary>
        public void CreateBackgroundWorker()
        {
            _scan = new BackgroundWorker();
            _app = new BackgroundWorker();
        }

        public void SetBackgroundWorkerOnStartHandler(DoWorkEventHandler onStartHandler) { _scan.DoWork += onStartHandler; }
        public void UnSetBackgroundWorkerOnStartHandler(DoWorkEventHandler onStartHandler) { _scan.DoWork -= onStartHandler; }
        public void SetBackgroundWorkerOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler) { _scan.RunWorkerCompleted += onFinishedHandler; }
        public void UnSetBackgroundWorkerOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler) { _scan.RunWorkerCompleted -= onFinishedHandler; }
        public void SetBackgroundWorkerScanCancellation(bool allowCancellation) { _scan.WorkerSupportsCancellation = allowCancellation; }
        /// <summary>
        /// BackgroundWorker.RunWorkerAsync throws InvalidOperationException while the worker is
        /// still busy; IsBackgroundWorkerScanBusy tells whether a start is allowed.
        /// </summary>
        public void RunBackgroundWorkerASync() { _scan.RunWorkerAsync(); }
        public void StopBackgroundWorkerScan() { Stop(_scan); }
        public bool IsBackgroundWorkerScanBusy() { return _scan.IsBusy; }
        public bool IsBackgroundWorkerScanCancellationPending() { return _scan.CancellationPending; }

        public void SetBackgroundWorkerAppOnStartHandler(DoWorkEventHandler onStartHandler) { _app.DoWork += onStartHandler; }
        public void UnSetBackgroundWorkerAppOnStartHandler(DoWorkEventHandler onStartHandler) { _app.DoWork -= onStartHandler; }
        public void SetBackgroundWorkerAppOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler) { _app.RunWorkerCompleted += onFinishedHandler; }
        public void UnSetBackgroundWorkerAppOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler) { _app.RunWorkerCompleted -= onFinishedHandler; }
        public void SetBackgroundWorkerAppCancellation(bool allowCancellation) { _app.WorkerSupportsCancellation = allowCancellation; }
        public void RunBackgroundWorkerAppASync() { _app.RunWorkerAsync(); }
        public void StopBackgroundWorkerApp() { Stop(_app); }
        public bool IsBackgroundWorkerAppBusy() { return _app.IsBusy; }
        public bool IsBackgroundWorkerAppCancellationPending() { return _app.CancellationPending; }

        public void ShowAboutDlg() { _showAbout(); }

        /// <summary>
        /// A worker that is not running, or cannot be cancelled, has nothing to stop.
        /// </summary>
        private static void Stop(BackgroundWorker worker)
        {
            // CancelAsync throws InvalidOperationException when WorkerSupportsCancellation is
            // false, hence that check. It only sets CancellationPending; the DoWork handler has to
            // look at that flag and stop on its own.
            if (worker.IsBusy && worker.WorkerSupportsCancellation)
            {
                worker.CancelAsync();
            }
        }
    }
}
