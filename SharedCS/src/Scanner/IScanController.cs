/*
 * Declares one parameterless scan entry point with no result.
 */
namespace SharedCS.Scanner
{
	public interface IScanController
	{
		void DoScan();
	}
}
