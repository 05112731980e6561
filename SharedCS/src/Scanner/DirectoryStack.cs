using SharedCS.Scanner.Model;
using SharedCS.NETSystemWrappers;
using System.Collections.Generic;

namespace SharedCS.Scanner
{
    /// <summary>
    /// Directory stack used to hold directories in the scan queue
    /// </summary>
    public class DirectoryStack : IDirectoryStack
    {
        /* Private fields */

        //
        /// <summary>
        /// The place where all the directories (Locations) will be stored once pushed into the stack.
        /// </summary>
        IStorageDirectoryData _storageDirectoryData;

        //
        /// <summary>
        /// Used to filter directories to be eliminated.
        /// </summary>
        IDirectoryFilter _filter;

        /* Constructors */

        //
        /// <summary>
        /// Initializes the internal representation of a the directory stack.
        /// </summary>
        /// <param name="storageDirectoryData">Object provides methods to access a stack of directories.</param>
        public DirectoryStack(IStorageDirectoryData storageDirectoryData, IDirectoryFilter filter)
        {
            _storageDirectoryData = storageDirectoryData;
            _filter = filter;
        }

        /* Public methods */

        //
        /// <summary>
        /// Given the list of root locations to process (Scan), remove any root locations 
        /// that are not valid according to the filter... then initiate the stack ready for
        /// the scanning process that follows.
        /// </summary>
        /// <param name="dirs">List of locations representing root directories to scan from.</param>
        public void InitialiseDirectories(List<Location> dirs)
        {
            // Filter out any root locations that do not pass the filter, ready for processing
            // in the InitialiseDirectories(...) method, which then updates the directory stack.
            dirs = FilterLocations(dirs);

            // Only roots that passed the filter reach storage; an empty list after filtering
            // leaves the stack with nothing to scan.
            _storageDirectoryData.InitialiseDirectories(dirs);
        }

        //
        /// <summary>
        /// Gets the next directory in the directory stack in path form Location::m_fileInfo::FullName
        /// </summary>
        /// <returns>A single path of a directory.</returns>
        public string GetNextDirectory()
        {
            // Returns null or empty when the stack is exhausted; DoScan treats either as the end
            // of the scan.
            return _storageDirectoryData.GetNextDirectory();
        }

        //
        /// <summary>
        /// Places list of directories onto directory stack after filtering out any unwanted directories.
        /// </summary>
        /// <param name="listDirectoryInfo">List of directories.</param>
        public void PushToDirectoryStack(List<INXDirectoryInfo> listDirectoryInfo)
        {
            // Filtering happens here, before storage, so rejected directories are never scanned
            // and none of their subdirectories are found.
            listDirectoryInfo = FilterDirectories(listDirectoryInfo);
            _storageDirectoryData.PushToDirectoryStack(listDirectoryInfo);
        }


        //
        /// <summary>
        /// To be called to tell storage layer finished scanning current run.
        /// </summary>
        public void ScanFinished()
        {
            _storageDirectoryData.ScanFinished();
        }

        /* Private Methods */

        //
        /// <summary>
        /// Filter out any root locations that are not valid according to the file filter.
        /// The check performed is IDirectoryFilter::UseRootDirectory().
        /// </summary>
        /// <param name="locs">Populated list of root locations to scan from.</param>
        /// <returns>List of locations representing root directories to process/scan from.</returns>
        List<Location> FilterLocations(List<Location> locs)
        {
            // A new list is built so the caller's list is not modified.
            List<Location> passFilter = new List<Location>();

            foreach (Location loc in locs)
            {
                // Other code checks to see if root location is also a file.
                // Though to be more specific and helpful to current maintainer
                // convert to a directory before making the call to filter
                // the directory.
                INXDirectoryInfo dirInfo = new NXDirectoryInfo(loc.Path);

                // ...just to be safe check as a location that it definitely is
                // a path to a directory, and one the user has left active.
                if (loc.FolderType == Location.RuleType.RootFolderPath && loc.IsActive &&
                    _filter.UseRootDirectory(dirInfo))
                {
                    passFilter.Add(loc);
                }
                else
                {
                    NXLogger.LogDebug($"Not an active root folder path or 'UseDirectory' failed for: {loc.Path}");
                }
            }


            return passFilter;
        }

        //
        /// <summary>
        /// Given list of directories filter out any unwanted directories using the filtering method
        /// provided by IDirectoryFilter.UseDirectory(...).. This method is applied to all directories
        /// as they are encountered and prior to being pushed onto the directory stack.
        /// </summary>
        /// <param name="listDirectoryInfo">List of directories.</param>
        /// <returns>List of filtered directories.</returns>
        List<INXDirectoryInfo> FilterDirectories(List<INXDirectoryInfo> listDirectoryInfo)
        {
            // Order of the surviving directories is kept, which decides the order they come back
            // off the stack.
            List<INXDirectoryInfo> listDirs = new List<INXDirectoryInfo>();

            foreach (INXDirectoryInfo dir in listDirectoryInfo)
            {
                if (_filter.UseDirectory(dir))
                {
                    listDirs.Add(dir);
                }
                else
                {
					NXLogger.LogDebug($"UseDirectory failed for: {dir.FullName}");
                }
            }

            return listDirs;
        }
    }
}
