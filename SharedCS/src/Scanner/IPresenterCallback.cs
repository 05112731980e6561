/*
 * Declares start and finish handlers whose signatures match the BackgroundWorker DoWork and
 * RunWorkerCompleted event delegates.
 */
using System.ComponentModel;

namespace SharedCS.Scanner
{
	public interface IPresenterCallback
	{
		void OnStartScanBackgroundWorker(object sender, DoWorkEventArgs e);
		void OnFinishedScanBackgroundWorker(object sender, RunWorkerCompletedEventArgs e);
	}
}
