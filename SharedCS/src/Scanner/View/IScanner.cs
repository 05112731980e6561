/*
 * Declares view contracts: two background workers, scan and app, each with handler wiring,
 * cancellation, run, stop and status queries; a stoppable service; and a status view with text,
 * visibility, a timer and the start-button label.
 */
using System.ComponentModel;

namespace SharedCS.Scanner.View
{
	public interface IScanner
	{
		/// <summary>
		/// The only worker member with no separate scan and app forms.
		/// </summary>
		void CreateBackgroundWorker();

		/// <summary>
		/// Handlers use the standard DoWork and RunWorkerCompleted delegate types, and each handler
		/// setter has an UnSet counterpart taking the same type, so a handler added here can be
		/// removed by passing the same delegate.
		/// </summary>
		void SetBackgroundWorkerOnStartHandler(DoWorkEventHandler onStartHandler);

		void UnSetBackgroundWorkerOnStartHandler(DoWorkEventHandler onStartHandler);

		void SetBackgroundWorkerOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler);

		void UnSetBackgroundWorkerOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler);

		void SetBackgroundWorkerScanCancellation(bool allowCancellation);

		void RunBackgroundWorkerASync();

		void StopBackgroundWorkerScan();

		bool IsBackgroundWorkerScanBusy();

		bool IsBackgroundWorkerScanCancellationPending();

		void SetBackgroundWorkerAppOnStartHandler(DoWorkEventHandler onStartHandler);

		void UnSetBackgroundWorkerAppOnStartHandler(DoWorkEventHandler onStartHandler);

		void SetBackgroundWorkerAppOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler);

		void UnSetBackgroundWorkerAppOnFinishedHandler(RunWorkerCompletedEventHandler onFinishedHandler);

		void SetBackgroundWorkerAppCancellation(bool allowCancellation);

		void RunBackgroundWorkerAppASync();

		void StopBackgroundWorkerApp();

		bool IsBackgroundWorkerAppBusy();

		bool IsBackgroundWorkerAppCancellationPending();

		void ShowAboutDlg();
	}

	public interface IService
	{
		void Stop();
	}

	public interface IStatusView
	{
		void SetStatusText(string text);

		void SetStatusVisible(bool isVisible);

		void StartTimer();

		void StopTimer();

		/// <summary>
		/// Takes a plain EventHandler, with a matching unset call below.
		/// </summary>
		void SetTimerTickHandler(System.EventHandler OnTimerTick);

		void UnsetTimerTickHandler(System.EventHandler OnTimerTick);

		void SetStartButtonText(string btnText);

		string GetStartButtonText();
	}
}
