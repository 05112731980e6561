/*
 * Holds a fixed table of known file extensions, each tagged with a category, and answers lookups
 * against it. The constructor fills the table once, and every other method only reads it. Results
 * are either single entries from the table or new lists holding those same entry objects. Matching
 * a string is case-insensitive in FindExtensionType but exact in CreateExtensionsTypesFromList, so
 * "DOCX" is found by the first and dropped by the second.
 */
using System.Collections.Generic;
using SharedCS.FileTypes.Model;

namespace SharedCS.FileTypes
{
    public class FileTypeDescriptions : IFileTypeDescriptions
    {
        /// <summary>
        /// Filled once by the constructor with 31 entries, grouped by category, and never changed
        /// afterwards by this class.
        /// </summary>
        private readonly List<ExtensionType> _extensions;

        /// <summary>
        /// Returns the first table entry whose extension text equals the argument, ignoring case.
        /// </summary>
        public ExtensionType FindExtensionType(string extension)
        {
            foreach (ExtensionType ext in _extensions)
            {
                // Both sides are upper-cased before comparing, so "JPG" matches the stored "jpg";
                // a null argument throws here.
                if (ext._extension.ToUpper().Equals(extension.ToUpper()))
                {
                    return ext;
                }
            }
            // No table entry matched.
            return null;
        }

        /// <summary>
        /// Constructor that sets file extensions and descriptions.
        /// </summary>
        public FileTypeDescriptions()
        {
            // The order of these calls fixes the order of every list that SetAllExtensions and
            // GetAllFileTypesForCategory return.
            _extensions = new List<ExtensionType>();
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "docx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "docm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "doc"));
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "dotx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "dotm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.WORD, "dot"));

            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xlsx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xlsm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xls"));
            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xltx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xltm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.EXCEL, "xlt"));

            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jpeg"));
            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jpg"));
            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jpe"));
            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jfif"));
            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jif"));
            _extensions.Add(new ExtensionType(FileTypeCategory.JPEG, "jfi"));

            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "pptx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "pptm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "ppt"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "ppsx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "ppsm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "pps"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "potx"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "potm"));
            _extensions.Add(new ExtensionType(FileTypeCategory.POWERPOINT, "pot"));

            _extensions.Add(new ExtensionType(FileTypeCategory.PDF, "pdf"));

            _extensions.Add(new ExtensionType(FileTypeCategory.TIFF, "tif"));
            _extensions.Add(new ExtensionType(FileTypeCategory.TIFF, "tiff"));
            _extensions.Add(new ExtensionType(FileTypeCategory.PNG, "png"));
        }

        /// <summary>
        /// Get whether the given file extensions are all of the file extensions or
        /// a custom subset.
        /// </summary>
        /// <param name="extensions"></param>
        /// <returns></returns>
        public FileTypeInclusion GetGeneralFileTypeInclusion(List<ExtensionType> extensions)
        {
            // Starts as ALL and drops to CUSTOM at the first table entry missing from the
            // argument. Extra entries in the argument do not change the result. An empty list
            // gives CUSTOM.
            FileTypeInclusion inclusion = FileTypeInclusion.ALL;

            foreach (ExtensionType e in _extensions)
            {
                // Uses ExtensionType equality through List.Contains.
                if (!extensions.Contains(e))
                {
                    inclusion = FileTypeInclusion.CUSTOM;
                    break;
                }
            }

            return inclusion;
        }

        /// <summary>
        /// OUTPUTS the list of all file extensions.
        /// </summary>
        /// <param name="extensions"></param>
        public void SetAllExtensions(out List<ExtensionType> extensions)
        {
            // The out list is always new, but it holds the table's own entry objects rather than
            // copies.
            extensions = new List<ExtensionType>();

            foreach (ExtensionType e in _extensions)
            {
                extensions.Add(e);
            }
        }

        /// <summary>
        /// INPUT a FileTypeCategory.  RETURNS all the file types within this category.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public List<ExtensionType> GetAllFileTypesForCategory(FileTypeCategory category)
        {
            // Always a new list; a category with no entries yields an empty list, not null.
            List<ExtensionType> types = new List<ExtensionType>();
            foreach (ExtensionType e in _extensions)
            {
                if (e._category == category)
                    types.Add(e);
            }
            return types;
        }

        /// <summary>
        /// INPUTS a list of strings.
        /// OUTPUTS a list of associated extension types within the _extensions member field.
        /// </summary>
        /// <param name="extStrings"></param>
        /// <param name="extTypes"></param>
        public void CreateExtensionsTypesFromList(List<string> extStrings, out List<ExtensionType> extTypes)
        {
            extTypes = new List<ExtensionType>();

            foreach (string ext in extStrings)
            {
                // Exact, case-sensitive match on the stored text. For example ["pdf", "abc"]
                // yields one entry, and a string repeated in the input yields the same entry
                // twice.
                ExtensionType foundType = _extensions.Find(delegate(ExtensionType extType)
                {
                    return ext == extType._extension;
                });

                // Strings with no table entry are skipped silently.
                if (foundType != null)
                {
                    extTypes.Add(foundType);
                }
            }
        }
    }
}
