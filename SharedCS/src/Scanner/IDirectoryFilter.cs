/*
 * Declares a directory filter with separate checks for root and other directories.
 */
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
	public interface IDirectoryFilter
	{
		bool UseRootDirectory(INXDirectoryInfo dirInfo);

		bool UseDirectory(INXDirectoryInfo dirInfo);
	}
}
