/*
 * Declares a directory stack: seed it from locations, take path strings one by one, push lists of
 * directory info, and mark the scan finished.
 */
using System.Collections.Generic;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
	public interface IDirectoryStack
	{
		void InitialiseDirectories(List<Location> dirs);

		string GetNextDirectory();

		void PushToDirectoryStack(List<INXDirectoryInfo> listDirectoryInfo);

		void ScanFinished();
	}
}
