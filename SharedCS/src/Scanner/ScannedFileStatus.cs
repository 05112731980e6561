using SharedCS.NETSystemWrappers;
using System;

namespace SharedCS.Scanner
{
    ///<summary>
    /// Associates TELLETRA file info  with a status.
    ///</summary>
    public class ScannedFileStatus
    {
        /* Private fields */
        //
        /// <summary>
        /// File info.
        /// </summary>
        private INXFileInfo _fileInfo;

        /// <summary>
        /// Status associated with file - used to keep track of NTFS
        /// file system based file operations.
        /// </summary>
        private Int64 _status;

        /* Constructors */

        //
        /// <summary>
        /// Initializes a new instance of ScannedFileStatus, storing a file and a status associated with it.
        /// </summary>
        /// <param name="fileInfo">File info, including access to file name.</param>
        /// <param name="status">Status associated with file.</param>
        public ScannedFileStatus( INXFileInfo fileInfo, Int64 status )
        {
            _fileInfo = fileInfo;
            _status = status;
        }

        /* Public properties */

        //
        /// <summary>
        /// Get status associated with file.
        /// </summary>
        public Int64 Status 
        {   get 
            {
                return _status;
            }
        }

        /// <summary>
        /// Get object encapsulating information about a given file.
        /// </summary>
        public INXFileInfo NXFileInfo
        {
            get 
            {
                return _fileInfo;
            }
        }
    }
}
