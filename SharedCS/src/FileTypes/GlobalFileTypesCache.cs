/*
 * Holds one set of file type values that starts from the defaults and is not tied to any profile.
 * FileTypesModel keeps a single static instance of it. The extension list comes from the default
 * extension strings, matched against the FileTypeDescriptions table.
 */
using System.Collections.Generic;

namespace SharedCS.FileTypes
{
    public class GlobalFileTypesCache : IFileTypesValuesMutable, IFileTypesValuesImmutable
    {
        private List<ExtensionType> _selectedFileExtensions;
        private int _imgOptOlderThan;
        private int _imgOptNewerThan;

        public GlobalFileTypesCache()
        {
            FileTypeDescriptions descriptions = new FileTypeDescriptions();

            // Default strings that have no match in the table are dropped.
            descriptions.CreateExtensionsTypesFromList(DefaultValues.SelectedFileExtensions, out _selectedFileExtensions);
        }

        public List<ExtensionType> SelectedFileExtensions
        {
            get { return _selectedFileExtensions; }
            set { _selectedFileExtensions = value; }
        }

        /// <summary>
        /// The two flags start from DefaultValues, but the image values are left at 0 rather than
        /// set from DefaultValues.
        /// </summary>
        private bool _includeReadOnlyFiles = DefaultValues.IncludeReadOnlyFiles;

        public bool IncludeReadOnlyFiles
        {
            get { return _includeReadOnlyFiles; }
            set { _includeReadOnlyFiles = value; }
        }

        private bool _includeFilesInZip = DefaultValues.IncludeFilesInZip;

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
    }
}
