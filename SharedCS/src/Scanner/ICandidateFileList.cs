/*
 * Declares a sink for lists of file info objects, with a settable file filter.
 */
using System.Collections.Generic;

namespace SharedCS.Scanner
{
	public interface ICandidateFileList
	{
		void AddToCandidateFileList(List<SharedCS.NETSystemWrappers.INXFileInfo> listFileInfo);

		void SetFilter(IFileFilter filter);
	}
}
