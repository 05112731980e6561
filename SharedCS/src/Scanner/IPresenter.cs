/*
 * Declares presenter calls that poll scan and app cancellation, expose and reset a shared
 * Semaphore, and ask whether scanning should continue.
 */
using System.Threading;

namespace SharedCS.Scanner
{
	public interface IPresenter
	{
		bool IsScanCancellationPending();

		ulong finishedScanningADirectory();

		bool IsAppCancellationPending();

		Semaphore AppSemaphore
		{
			get;
		}

		void ResetSemaphore();

		void OnStopService();

		bool ContinueScanning();
	} // End interface IPresenter.
}
