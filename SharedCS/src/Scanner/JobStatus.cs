/*
 * Job run states with fixed integer values, Running being 0 and RunError 3.
 */
namespace SharedCS.Scanner
{
	public enum JobStatus
	{
		Running = 0,
		RunCompleted = 1,
		RunAborted = 2,
		RunError = 3
	}
}
