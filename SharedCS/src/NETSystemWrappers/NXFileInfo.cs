using System.IO;

namespace SharedCS.NETSystemWrappers
{
    /// <summary>
    /// Immutable file entry. The size and dedup flag are captured at enumeration time and are not
    /// re-read from disk.
    /// </summary>
    public class NXFileInfo : NETSystemWrappers.INXFileInfo
    {
        #region Class Props

        protected string _fullName;
        protected bool _nonDedupReparsePoint;
        protected ulong _fileSize;

        #region getters and setter

        /// <summary>
        /// Gets a string representing the extension part of fileName. 
        /// For example, if you have a fileName of "c:\public\public.htm", the returned extension is ".htm".
        /// </summary>
        public string Extension
        {
            // Returns an empty string when the name has no extension.
            get { return System.IO.Path.GetExtension(_fullName) ; }
        }
        
        /// <summary>
        /// Gets a string representing the full path of the file.
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Gets the size of the current file a 64-bit value.
        /// </summary>
        public ulong FileSize
        {
            get
            {
                return _fileSize;
            }
        }

        /// <summary>
        /// Gets whether the file is a reparse point without the dedup tag of Windows Server 2012
        /// </summary>
        public bool IsNonDedupReparsePoint
        {
            // Holds the value computed during enumeration: true for a reparse point not tagged as
            // dedup, false otherwise.
            get { return _nonDedupReparsePoint; }
        }
        #endregion
        #endregion Class Props

        /// <param name="fullName">The file path</param>
        /// <param name="fileSize">The size of file, optimization to avoid access the file</param>
        public NXFileInfo(string fullName, ulong fileSize, bool nonDedupReparsePoint)
        {
            this._fullName = fullName;
            this._fileSize = fileSize;
            this._nonDedupReparsePoint = nonDedupReparsePoint;
        }
    }
}
