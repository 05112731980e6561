using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using SharedCS;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{

    /// <summary>
    /// Given a directory, get list of subdirectories and files
    /// </summary>
    public class DirectoryScanner : IDirectoryScanner
    {

        /* Private Fields */

        //
        /// <summary>
        /// Provides callback to scanner controller and ultimately client of scanner logic to report newly
        /// found sub-directories and files and whether to continue scanning.s
        /// </summary>
        private IScannerControllerCallback _controllerCallback;

        /* Constructors */

        //
        /// <summary>
        /// Initializes a new instance of the DirectoryScanner class.
        /// </summary>
        /// <param name="controllerCallback">Provides callback to scanner controller and ultimately client of scanner logic to report newly
        /// found sub-directories and files and whether to continue scanning.</param>
        public DirectoryScanner(IScannerControllerCallback controllerCallback)
        {
            _controllerCallback = controllerCallback;
        }
        /* Public Methods */

        //
        /// <summary>
        /// Get list of subdirectorys and list of files in a directory and reort this information back to the client via callback
        /// object.
        /// </summary>
        /// <param name="directoryPath">A directory.</param>
        /// <returns>A value indicating how many newly accumulated sub-directories and files.</returns>
        public ulong ScanDirectory(string directoryPath)
        {
            // Both lists stay null if the directory cannot be read; the directory list is replaced
            // by an empty one below, the file list is left null and foundFiles skips it.
            List<INXDirectoryInfo> listDirectoryInfo = null;
            List<INXFileInfo> listFileInfo = null;
            
            bool isFolderInAccesible = false;
            int inaccesibleErrorCode = 0;

            try
            {
                NXDirectoryInfo dirInfo = new NXDirectoryInfo(directoryPath);
                listDirectoryInfo = dirInfo.GetDirectories();
                listFileInfo = dirInfo.GetFiles();

                // An inaccessible folder is reported through these properties rather than by an
                // exception, so it still reaches the callback with an error code.
                isFolderInAccesible = dirInfo.IsFolderInaccessible;
                if (isFolderInAccesible)
                {
                    inaccesibleErrorCode = dirInfo.InaccessibleErrorCode;
                }

                NXLogger.LogDebug(string.Format("In {0} there were {1} subdirectories and {2} regular files", directoryPath,
                   listDirectoryInfo.Count, listFileInfo.Count));
            
            }
            catch (DirectoryNotFoundException exception)
            {
                NXLogger.LogError(String.Format("DirectoryScanner DirectoryNotFoundException, Error message: {0}",
                     exception.Message));
            }
            catch (SecurityException exception)
            {
                NXLogger.LogError(string.Format("DirectoryScanner SecurityException, Error message: {0}",
                     exception.Message));
            }
            catch (UnauthorizedAccessException exception)
            {
                NXLogger.LogError(String.Format("DirectoryScanner UnauthorizedAccessException, Error message: {0}",
                     exception.Message));
            }
            catch (Exception exception)
            {
                NXLogger.LogError(string.Format("DirectoryScanner Exception, Error message: {0}",
                     exception.Message));
            }

            // foundDirectories receives an empty list, never null, so a failed read simply pushes
            // nothing onto the stack.
            if (listDirectoryInfo == null)
            {
                listDirectoryInfo = new List<INXDirectoryInfo>();
            }

            // report back to client whether in progress or finished backtrack procesing
            _controllerCallback.foundDirectories(listDirectoryInfo);
            _controllerCallback.foundFiles(listFileInfo);
            // A zero code is not reported even when the folder is flagged inaccessible.
            if (isFolderInAccesible && 0 != inaccesibleErrorCode)
            {
                _controllerCallback.foundInAccessibleFolder(directoryPath, inaccesibleErrorCode);
            }

            // The returned count is what the caller uses to release the file processing semaphore,
            // so it must come after the lists above are handed on.
            return _controllerCallback.finishedScanningADirectory();
        }
    }
}
