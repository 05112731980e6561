/*
 * Declares callbacks for found directory and file lists, an inaccessible path with its Win32 error
 * code, and a finished directory, which returns a ulong.
 */
using System.Collections.Generic;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
	public interface IScannerControllerCallback
	{
		void foundDirectories(List<INXDirectoryInfo> listDirectoryInfo);

		void foundFiles(List<INXFileInfo> listFileInfo);

		void foundInAccessibleFolder(string path, int win32_error_code);

		ulong finishedScanningADirectory();
	}
}
