using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using SharedCS.Win32FindFiles;
using System.IO;

namespace SharedCS
{
    public static class BasicPathUtils
    {
        [DllImport("shlwapi.dll")]
        static extern bool PathIsNetworkPath(string pszPath);


        /// <summary>
        /// "C:\" and "\\server\share" are roots; "C:\dir" is not, because its root is shorter than
        /// the path.
        /// </summary>
        public static bool PathIsRoot(string path)
        {
            return Path.GetPathRoot(path) == path;
        }

        public static bool PathAIsChildOfOrSameAsPathB(string pathA, string pathB)
        {
            if (String.IsNullOrEmpty(pathA) || String.IsNullOrEmpty(pathB))
                return false;

            return PathAEqualsPathB(pathA, pathB) || PathAIsChildOfPathB(pathA, pathB);
        }

        // Return true if pathA is a subfolder of pathB
        public static bool PathAIsChildOfPathB(string pathA, string pathB)
        {
            if (String.IsNullOrEmpty(pathA) || String.IsNullOrEmpty(pathB))
                return false;

            // Perform case insens comparison
            pathA = AddTrailingBackslash(pathA.ToLower());
            // The trailing backslash keeps "c:\foobar\" from counting as a child of "c:\foo\",
            // since it does not start with "c:\foo\".
            pathB = AddTrailingBackslash(pathB.ToLower());

            // GetFullPath resolves relative and ".." parts, so both sides compare in the same
            // absolute form.
            pathA = System.IO.Path.GetFullPath(pathA);
            pathB = System.IO.Path.GetFullPath(pathB);

            return (!PathAEqualsPathB(pathA, pathB) && pathA.StartsWith(pathB));
        }

        public static string AddTrailingBackslash(string path)
        {
            // An empty string is returned unchanged.
            if (path.Length > 0 && '\\' != path[path.Length - 1])
            {
                path += "\\";
            }
            return path;
        }

        public static string RemoveTrailingBackslash(string path)
        {
            int nLength = path.Length;

            // Only one trailing backslash is removed, and never from a root, so "C:\" stays and
            // "C:\dir\" becomes "C:\dir".
            if ((nLength > 1) && ('\\' == path[nLength - 1]) && (path != System.IO.Path.GetPathRoot(path)))
                path = path.Remove(nLength - 1);

            return path;
        }

        // Determines whether a path is for a network folder
        public static bool IsPathNetworkPath(string path)
        {
            return PathIsNetworkPath(path);
        }

        // Converts a local network path to a UNC path
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern int WNetGetUniversalName(string lpLocalPath, [MarshalAs(UnmanagedType.U4)] int dwInfoLevel, IntPtr lpBuffer, [MarshalAs(UnmanagedType.U4)] ref int lpBufferSize);

        // convert a path to a UNC path
        public static string GetUniversalPath(string path)
        {
            string strOut = null;
            IntPtr intPtr = System.IntPtr.Zero;

            try
            {
                // Call WNetGetUniversalName for the path, this should fail but it
                // will populate a value in lpBufferSize that is needed in the 
                // next call.
                int iVal = 0;
                // Any result from this sizing call other than 234 counts as failure, and the
                // method returns an empty string.
                if (234 != WNetGetUniversalName(path, 1, new IntPtr(IntPtr.Size), ref iVal))
                {
                    throw new Exception();
                }

                // Allocate memory using the value in lpBufferSize
                intPtr = Marshal.AllocCoTaskMem(iVal);

                // Call WNetGetUniversalName against to get the UNC path
                if (0 != WNetGetUniversalName(path, 1, intPtr, ref iVal))
                {
                    throw new Exception();
                }

                // Convert the intrPtr to useable string
                strOut = Marshal.PtrToStringAuto(new IntPtr((Int64)intPtr + (Int64)IntPtr.Size), iVal);

                // Cut the string at its terminating null
                strOut = strOut.Substring(0, strOut.IndexOf('\0'));
            }
            catch
            {
                // Every failure returns an empty string, not null, so callers must test for empty.
                strOut = "";
            }
            finally
            {
                // Free allocated memory
                Marshal.FreeCoTaskMem(intPtr);
            }
            return strOut;
        }

        // convert a path to UNC if it is a local network path
        public static string EnsureUNCpath(string path)
        {
            // Only existing directories are converted; files and missing folders come back
            // unchanged.
            if (IsPathNetworkPath(path) && System.IO.Directory.Exists(path))
            {
                System.Uri uri = new System.Uri(path);
                if (!uri.IsUnc)
                {
                    // This may return an empty string if the network lookup fails.
                    path = GetUniversalPath(path);
                }
            }
            return path;
        }

        public static bool PathAEqualsPathB(string pathA, string pathB)
        {
            if (pathA == null || pathB == null)
                return false;

            pathA = AddTrailingBackslash(pathA);
            pathB = AddTrailingBackslash(pathB);

            // Only letter case and one trailing backslash are ignored, so "C:\A" equals "c:\a\",
            // but relative or ".." forms are not resolved.
            return pathA.ToLower() == pathB.ToLower();
        }

        // Deals w/ case where folder is denied due to permissions -- still want
        // it included so user can expand if needed
        public static void IsFolderAccessDenied(string folderPath, out bool accessDenied)
        {
            accessDenied = false;

            IntPtr dirHandle = Native.INVALID_HANDLE_VALUE;
            Native.WIN32_FIND_DATAW dirData;

            dirHandle = Native.FindFirstFileW(folderPath + "\\*", out dirData);
            // Only an access-denied error sets true; a missing folder or any other failure reports
            // false.
            if (Native.INVALID_HANDLE_VALUE == dirHandle)
            {
                // 5 = ERROR_ACCESS_DENIED
                if ((int)Native.ERROR_CODE.ERROR_ACCESS_DENIED == Marshal.GetLastWin32Error())
                {
                    accessDenied = true;
                    return;
                }
                else
                {
                    accessDenied = false;
                    return;
                }
            }

            // The find handle is closed only when it was opened.
            Native.FindClose(dirHandle);
        }

        public static string GetPathFromCommandLine(string commandLine, string fileExtension)
        {
            if (null == commandLine || null == fileExtension || 0 == fileExtension.Length)
                return null;
            // Trimming lets the "^" anchor match a command line that has leading spaces.
            commandLine = commandLine.Trim();
            // The extension goes into the pattern as written, so it is read as regex syntax. A
            // quoted form like "\"C:\a b\x.db\" /y" gives "C:\a b\x.db".
            Regex regGetDbOpen = new Regex(@"^\""([^\""]+\." + fileExtension + ")\"", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            Match matchGetDbOpen = regGetDbOpen.Match(commandLine);
            if (matchGetDbOpen.Success)
            {
                return matchGetDbOpen.Groups[1].Value;
            }
            else
            {
                // Unquoted fallback: the greedy ".*" runs up to the last match of the extension,
                // so "C:\x.db -y" gives "C:\x.db".
                Regex regMatchPath = new Regex(@"(^.*\." + fileExtension + ")", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                matchGetDbOpen = regMatchPath.Match(commandLine);
                if (matchGetDbOpen.Success)
                {
                    return matchGetDbOpen.Groups[1].Value;
                }
            }

            return null;
        }

        public static bool IsValidUNCPath(string path)
        {
            try
            {
                // This accepts any path GetFullPath can resolve, local or UNC. Exceptions other
                // than the three caught here propagate.
                System.IO.Path.GetFullPath(path);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
            return true;
        }

        // Add long path prefix so file ops can occur on paths exceeding 260 characters.
        // A bit iffy, see: https://msdn.microsoft.com/en-us/library/aa365247.aspx
        // Specific rules could change over time, but these supposedly work as of Win7/Win10 + .NET 4.
        public static string AddLongPathPrefix(string path)
        {
            string prefixedPath = null;

            // A path that already has the prefix is returned unchanged, so calling this twice adds
            // nothing.
            if (path.StartsWith("\\\\?\\"))
            {
                prefixedPath = path;
            }
            else if (path.StartsWith("\\\\"))
            {
                // Substring(1) keeps one leading backslash, so "\\srv\share" becomes
                // "\\?\UNC\srv\share".
                prefixedPath = "\\\\?\\UNC" + path.Substring(1);
            }
            else
            {
                prefixedPath = "\\\\?\\" + path;
            }

            return prefixedPath;
        }

        public static string RemoveLongPathPrefix(string longPath)
        {
            string standardPath = longPath;
            // The UNC test must come first because "\\?\UNC" also starts with "\\?\". Substring(8)
            // drops "\\?\UNC\".
            if (longPath.StartsWith("\\\\?\\UNC"))
            {
                standardPath = "\\\\" + longPath.Substring(8);
            }
            else if (longPath.StartsWith("\\\\?\\"))
            {
                standardPath = longPath.Substring(4);
            }
            return standardPath;
        }

        // Get U64 size from the path of file or folder. File need not be open.
        // Returns true if file/folder was found and retrieval of size succeeded, else false.
        public static bool GetFileSize(string path, out UInt64 fileSize)
        {
            fileSize = 0;
            bool ret = false;

            // The prefix lets FindFirstFileW reach paths longer than 260 characters.
            path = AddLongPathPrefix(path);

            IntPtr itemHandle = Native.INVALID_HANDLE_VALUE;
            Native.WIN32_FIND_DATAW itemData;

            itemHandle = Native.FindFirstFileW(path, out itemData);
            if (Native.INVALID_HANDLE_VALUE != itemHandle)
            {
                // Directories give false and size 0.
                if ((itemData.dwFileAttributes & System.IO.FileAttributes.Directory) == 0)
                {
                    // This is a file (or symbollic link, etc.)
                    fileSize = ((UInt64)itemData.nFileSizeHigh) << 32 | itemData.nFileSizeLow;
                    ret = true;
                }
                Native.FindClose(itemHandle);
            }
            return ret;
        }
    }
}
