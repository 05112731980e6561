/*
 * Holds one saved file type selection, built either from live model values or from a persistence
 * record of strings. Neither constructor throws for missing input; both set the inherited error
 * flag instead, and RestoreFromPersistency reads that flag through ErrorLoadingProfile. When the
 * flag is set by missing input, the other fields keep their default values.
 */
using System;
using System.Collections.Generic;
using SharedCS.Settings;

namespace SharedCS.FileTypes
{
    /// <summary>
    /// A class that holds data elements supporting profiles for the file types.  This class
    /// is a front-end class that can be manipulated by the serialization layer.
    /// </summary>
    public class FileTypesProfile : BaseProfile
    {
        private List<ExtensionType> _fileExtensions;
        private bool _includeReadOnly;
        private bool _includeFilesInZip;
        private int _imgOptOlderThan;
        private int _imgOptNewerThan;
        private string _version;

        public FileTypesProfile(string profileName, List<ExtensionType> fileExtensions, 
                bool includeZip, bool includeReadonly, int imgOptOlderThan, int imgOptNewerThan, string version)
            : base(profileName)
        {
            // A null name or a null list marks the profile as failed to load.
            _errorLoadingProfile = (null == profileName) || (null == fileExtensions);
            if (!_errorLoadingProfile)
            {
                _includeFilesInZip = includeZip;
                _includeReadOnly = includeReadonly;

                _fileExtensions = new List<ExtensionType>();
                _imgOptOlderThan = imgOptOlderThan;
                _imgOptNewerThan = imgOptNewerThan;

                foreach (ExtensionType ext in fileExtensions)
                {
                    // Each entry is cloned, so later changes to the caller's list do not reach
                    // this profile.
                    _fileExtensions.Add(ext.Clone());
                }

                _version = version;
            }
        }

        public FileTypesProfile(FileTypesPersistencyProfile persistProf)
            : base(new ProfileNameIdPair(persistProf.Name, new UniqueProfileID(persistProf.UniqueIdStr)))
        {
            // A missing extension list or a missing ID string marks the profile as failed.
            _errorLoadingProfile = (null == persistProf.ExtensionTypes || null == persistProf.UniqueIdStr);
            if (!_errorLoadingProfile)
            {
                FileTypeDescriptions descriptions = new FileTypeDescriptions();

                List<ExtensionType> extTypes = new List<ExtensionType>();
                // Extension strings are matched exactly against the table, and unknown ones are
                // dropped without error.
                descriptions.CreateExtensionsTypesFromList(persistProf.ExtensionTypes, out extTypes);
                _fileExtensions = extTypes;

                // Only the exact text "True" gives true; "true", null or any other text gives
                // false.
                _includeFilesInZip = (persistProf.IncludeFilesInZip == "True");
                _includeReadOnly = (persistProf.IncludeReadOnly == "True");
                _version = persistProf.Version;

                try
                {
                    // For example "30" gives 30. Text that is not a number, or is too large for an
                    // int, throws, and the catch below turns that into the error flag.
                    _imgOptOlderThan = System.Convert.ToInt32(persistProf.ImgOptOlderThan);
                    _imgOptNewerThan = System.Convert.ToInt32(persistProf.ImgOptNewerThan);
                }
                catch
                {
                    _errorLoadingProfile = true;
                }
            }
        }
        
        public List<ExtensionType> FileExtensions
        {
            get { return _fileExtensions; }
            // The setter stores the given list itself, without copying; FileTypesModel passes in a
            // cloned list.
            set { _fileExtensions = value; }
        }

        public bool IncludeReadOnlyFiles
        {
            get { return _includeReadOnly; }
            set { _includeReadOnly = value; }
        }

        public bool IncludeFilesInZip
        {
            get { return _includeFilesInZip; }
            set { _includeFilesInZip = value; }
        }

        public int ImgOptOlderThan
        {
            get { return _imgOptOlderThan; }
            set { _imgOptOlderThan = value; }
        }

        public int ImgOptNewerThan
        {
            get { return _imgOptNewerThan; }
            set { _imgOptNewerThan = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
