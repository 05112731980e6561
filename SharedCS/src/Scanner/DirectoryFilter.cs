/*
 * Decides which directories a scan may enter: null, anything not flagged as a directory, and
 * reparse points are rejected, and nested directories are also rejected when hidden or system.
 */
using System.Data.SqlClient;
using System.IO;

using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner {
    public class DirectoryFilter : IDirectoryFilter {
        public bool UseRootDirectory(INXDirectoryInfo dirInfo) {
            if (dirInfo != null) {
                FileAttributes fileAttr = dirInfo.Attributes;
                if (((fileAttr & FileAttributes.Directory) == 0) || ((fileAttr & FileAttributes.ReparsePoint) != 0)) {
                    return false;
                }
                return true;
            } else
                return false;
        }

        public bool UseDirectory(INXDirectoryInfo dirInfo) {
            if (dirInfo != null) {
                FileAttributes fileAttr = dirInfo.Attributes;
                // Unlike the root test, this also rejects hidden or system directories, so a
                // hidden root is still accepted.
                if (((fileAttr & FileAttributes.Directory) == 0) || ((fileAttr & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.ReparsePoint)) != 0)) {
                    return false;
                }
                return true;
            } else
                return false;
        }
    }
}
