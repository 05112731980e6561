using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using System.Management;
using SharedCS.Win32FindFiles;
using System.Runtime.InteropServices;
using NLog;

namespace SharedCS.NETSystemWrappers
{
    /// <summary>
    /// Lazy wrapper over a directory: the folder is listed once on first use, and the subfolders,
    /// files and access error are then cached together.
    /// </summary>
    public class NXDirectoryInfo : NETSystemWrappers.INXDirectoryInfo
    {
        #region Class Props

        protected string _fullName;
        protected FileAttributes _attributes;
        protected List<NETSystemWrappers.INXDirectoryInfo> _subDirs;
        protected List<NETSystemWrappers.INXFileInfo> _subFiles;

        protected bool? _isInaccessible;
        protected int? _win32_error_code;

        #region getters and setters

        /// <summary>
        /// Gets a string representing the full path to the directory.
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Gets a value representing the file system attributes
        /// for the directory.
        /// </summary>
        public FileAttributes Attributes
        {
            get { return _attributes; }
        }
        #endregion

        #endregion Class Props

        #region Class Methods

        public NXDirectoryInfo()
        {
            // An empty path and no attributes; listing this instance enumerates whatever "\*"
            // resolves to after the prefix is added.
            this._fullName = "";
            this._attributes = 0;
        }

        public NXDirectoryInfo(string dirPath)
        {
            this._fullName = dirPath;
            // The attributes are read through the long-path form so that paths over MAX_PATH still
            // work. A failed call returns 0xFFFFFFFF, which is kept as no attributes.
            uint attributes = SharedCS.Win32FindFiles.Native.GetFileAttributesW(BasicPathUtils.AddLongPathPrefix(_fullName));
            this._attributes = attributes == 0xFFFFFFFF ? 0 : (FileAttributes)attributes;
        }

        /// <summary>
        /// Used during enumeration to reuse the attributes from the find data and avoid a second
        /// file-system call for each child.
        /// </summary>
        public NXDirectoryInfo(string dirPath, FileAttributes attr)
        {
            this._fullName = dirPath;
            this._attributes = attr;
        }

        /// <summary>
        /// Example to access subfolder and subfiles from NXDirectoryInfo
        /// </summary>
        /// <see cref="Task.ScanTask.IScannerWalkDir"/>
        /// <returns></returns>
        public List<NETSystemWrappers.INXDirectoryInfo> GetDirectories()
        {
            // The listing runs when any cached part is missing, so after one listing every
            // accessor reads the same snapshot. Later changes on disk are not seen by this
            // instance.
            if (_subDirs == null || _subFiles == null || _isInaccessible == null || _win32_error_code == null)
                InternalGetDirectoriesAndFiles(this.FullName, out _subDirs, out _subFiles, out _isInaccessible, out _win32_error_code);
            return _subDirs;
        }


        public List<NETSystemWrappers.INXFileInfo> GetFiles()
        {
            // Checks only the two lists, unlike the other accessors. All four outputs are written
            // by one call, so the state stays consistent.
            if (_subDirs == null || _subFiles == null)
                InternalGetDirectoriesAndFiles(this.FullName, out _subDirs, out _subFiles, out _isInaccessible, out _win32_error_code);
            return _subFiles;
        }

        public bool IsFolderInaccessible
        {
            get
            {
                if (_subDirs == null || _subFiles == null || _isInaccessible == null || _win32_error_code == null)
                    InternalGetDirectoriesAndFiles(this.FullName, out _subDirs, out _subFiles, out _isInaccessible, out _win32_error_code);
                // The cast cannot fail here because the listing always assigns a value before
                // returning.
                return (bool)_isInaccessible;
            }
        }

        public int InaccessibleErrorCode
        {
            get
            {
                if (_subDirs == null || _subFiles == null || _isInaccessible == null || _win32_error_code == null)
                    InternalGetDirectoriesAndFiles(this.FullName, out _subDirs, out _subFiles, out _isInaccessible, out _win32_error_code);
                // Zero unless the first FindFirstFileW call failed; errors from FindNextFile are
                // not recorded.
                return (int)_win32_error_code;
            }
        }

        #region private methods

        private void InternalGetDirectoriesAndFiles(string path
                                        , out List<NETSystemWrappers.INXDirectoryInfo> subDirs
                                        , out List<NETSystemWrappers.INXFileInfo> subFiles
                                        , out bool? isInaccessible
                                        , out int? errorCode)
        {
            // The prefix lets FindFirstFileW accept paths longer than MAX_PATH; children are built
            // from this prefixed path and stripped again below.
            path = BasicPathUtils.AddLongPathPrefix(path);

            subDirs = new List<NETSystemWrappers.INXDirectoryInfo>();
            subFiles = new List<NETSystemWrappers.INXFileInfo>();

            isInaccessible = false;
            errorCode = 0;

            IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
            SharedCS.Win32FindFiles.Native.WIN32_FIND_DATAW findData;
            IntPtr findHandle = INVALID_HANDLE_VALUE;

            try
            {
                // The "\*" pattern matches every entry, including "." and "..", which are skipped
                // below.
                findHandle = SharedCS.Win32FindFiles.Native.FindFirstFileW(path + @"\*", out findData);
                if (findHandle != INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        // Without this skip a recursive walk would revisit the current and parent
                        // folders without end.
                        if (findData.cFileName == "." || findData.cFileName == "..")
                            continue;
                        // Avoids a doubled separator when the path already ends in a backslash, as
                        // a drive root such as "C:\" does.
                        string fullpath = path + (path.EndsWith(@"\") ? "" : @"\") + findData.cFileName;

                        if ((findData.dwFileAttributes & FileAttributes.Directory) != 0)
                        {
                            // NOTE: Remove long path prefix modifies the file path (ReconcileFolderFixup())
                            NXDirectoryInfo subdir = new NXDirectoryInfo(BasicPathUtils.RemoveLongPathPrefix(fullpath), findData.dwFileAttributes);
                            subDirs.Add(subdir);
                        }
                        else
                        {
                            // Example: high 1 and low 5 give 4294967301 bytes (1 << 32 plus 5).
                            ulong fileSize = MakeLong(findData.nFileSizeHigh, findData.nFileSizeLow);
                            // True only for a reparse point whose reserved tag lacks the dedup
                            // bits. Deduplicated files are therefore reported as false, like
                            // ordinary files.
                            bool nonDedupReparsePoint = ((findData.dwFileAttributes & FileAttributes.ReparsePoint) != 0) &&  // Dedup handling: Ignore reparsepoints except file tagged as ReparseTagDedup
                                 !((findData.dwReserved0 & (long)SharedCS.Win32FindFiles.Native.ReparseTag.ReparseTagDedup) == (long)SharedCS.Win32FindFiles.Native.ReparseTag.ReparseTagDedup);
                            // NOTE: Remove long path prefix modifies the file path (ReconcileFolderFixup())
                            NXFileInfo subfile = new NXFileInfo(BasicPathUtils.RemoveLongPathPrefix(fullpath), fileSize, nonDedupReparsePoint);
                            subFiles.Add(subfile);
                        }
                    } while (SharedCS.Win32FindFiles.Native.FindNextFile(findHandle, out findData));
                }
                else
                {
                    /*  When performing a RootSubrule scan, the root path could be a file(No Access is Denied), or a directory(Access is denined). For example:
                        (1)RootSubrule(c:/user.me), a file, warning message - "Task "Scan Task1" failed to process the RootSubrule(c:/user.me),  because of file not found."
                        (2)RootSubrule(d:/invalidDir/), a directory -AccessIsDenined, warning message - "Task "Scan Task1" failed to process the RootSubrule(d:/invalidDir/),  because of file or directory  access is denined."
                     */
                    isInaccessible = true;
                    // The error is logged with the unprefixed path, so the log shows the path the
                    // user entered.
                    string rootSubruleErrStr = BasicPathUtils.RemoveLongPathPrefix(path);
                    // Must be read straight after the failed FindFirstFileW call, before any other
                    // call that could overwrite the last error.
                    errorCode = Marshal.GetLastWin32Error();
                    if ((int)SharedCS.Win32FindFiles.Native.ERROR_CODE.ERROR_ACCESS_DENIED == errorCode)
                    {
                        NXLogger.LogInfo(String.Format("Failed to access directory: {0}, Error: {1}", rootSubruleErrStr, "ACCESS IS DENIED"));
                    }
                    else
                    {
                        NXLogger.LogInfo(String.Format("Failed to access directory: {0}, Last Error: {1}", rootSubruleErrStr, errorCode));
                    }
                }
                return;
            }
            catch (Exception) { throw; }
            finally
            {
                // Closed in finally so the search handle is released even when building an entry
                // throws. It is skipped when the first call failed and no handle exists.
                if (findHandle != INVALID_HANDLE_VALUE)
                    SharedCS.Win32FindFiles.Native.FindClose(findHandle);
            }
        }

        private ulong MakeLong(uint high, uint low)
        {
            // The low word is widened to ulong before the OR, so none of its bits are
            // sign-extended or lost.
            return (((ulong)high) << 32) | low;
        }
        #endregion
        #endregion Class Methods

    }
}
