/*
 * Declares a scanner that takes one directory path and returns a ulong.
 */
namespace SharedCS.Scanner
{
	public interface IDirectoryScanner
	{
		ulong ScanDirectory(string directoryPath);
	}
}
