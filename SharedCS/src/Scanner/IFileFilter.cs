/*
 * Declares a yes-or-no check on a single file info.
 */
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
	public interface IFileFilter
	{
		bool UseFile(INXFileInfo file);
	}
}
