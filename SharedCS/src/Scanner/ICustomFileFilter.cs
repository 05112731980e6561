/*
 * Declares a filter that maps one file info to a long status value.
 */
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
	public interface ICustomFileFilter
	{
		long FilterStatus(INXFileInfo fileInfo);
	}
}
