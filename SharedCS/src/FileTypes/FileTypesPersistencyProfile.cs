using System.Collections.Generic;

namespace SharedCS.FileTypes
{
    /// <summary>
    /// A class that holds data elements supporting profiles for the file types.  This class
    /// is a back-end simple type that is used for serialization.
    /// </summary>
    public class FileTypesPersistencyProfile
    {
        /// <summary>
        /// All values are kept as strings for serialization; booleans are written with
        /// bool.ToString, so "True" and "False".
        /// </summary>
        public string Name;
        public string UniqueIdStr;
        public string IncludeReadOnly;
        public string IncludeFilesInZip;

        public List<string> ExtensionTypes;

        public string ImgOptOlderThan;
        public string ImgOptNewerThan;

        public string Version;
        
        /// <summary>
        /// Values are stored as given, with no parsing or checks; the extTypes list is kept, not
        /// copied.
        /// </summary>
        public FileTypesPersistencyProfile(string name, string uniqueIdStr, string inclReadOnly, string inclFilesInZip, 
                                            string imgOptOlderThan, string imgOptNewerThan, List<string> extTypes, string version)
        {
            Name = name;
            UniqueIdStr = uniqueIdStr;
            IncludeReadOnly = inclReadOnly;
            IncludeFilesInZip = inclFilesInZip;
            ImgOptOlderThan = imgOptOlderThan;
            ImgOptNewerThan = imgOptNewerThan;
            ExtensionTypes = extTypes;
            Version = version;
        }
    }
}
