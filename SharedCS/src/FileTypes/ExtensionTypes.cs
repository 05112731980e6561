/*
 * Supplies default scan options and a small value type that pairs a file category with an
 * extension. DefaultValues returns fixed defaults and builds a fresh extension list on each read.
 * ExtensionTypeHelper joins a list of ExtensionType into one string of bare extensions.
 */
using System;
using System.Collections.Generic;
using SharedCS.FileTypes.Model;

namespace SharedCS.FileTypes
{
    public class DefaultValues
    {
        public static List<string> SelectedFileExtensions
        {
            get
            {
                // A new list is built on every read, so a caller can add or remove entries without
                // changing the defaults that later callers get.
                return new List<string>
                {
                     "pptx", "pptm", "ppt",
                     "ppsx", "ppsm", "pps",
                     "potx", "potm", "pot",
                     "docx", "docm", "doc",
                     "dotx", "dotm", "dot",
                     "xlsx", "xlsm", "xls",
                     "xltx", "xltm", "xlt",
                     "pdf",
                     "png", "jpeg", "jpg", "jpe", "jfif", "jif", "jfi", "tif", "tiff"
                };
            }
        }

        public static bool IncludeReadOnlyFiles
        {
            get
            {
                return true;
            }
        }

        public static bool IncludeFilesInZip
        {
            get
            {
                return true;
            }
        }

        public static int ImgOptOlderThan
        {
            get
            {
                return 0;
            }
        }

        public static int ImgOptNewerThan
        {
            get
            {
                return 0;
            }
        }
    }

    public class ExtensionTypeHelper
    {
        /// <summary>
        /// Joins the bare extensions with ':' and puts no separator after the last one. For
        /// example, entries for pdf and png give "pdf:png", and an empty list gives an empty
        /// string.
        /// </summary>
        public static string ExtensionsToFilterString(List<ExtensionType> extensions)
        {
            string filterString = string.Empty;

            for (int i = 0; i < extensions.Count; i++)
            {
                filterString += extensions[i]._extension;
                if (i != extensions.Count - 1)
                {
                    filterString += ":";
                }
            }

            return filterString;
        }
    }

    public class ExtensionType : IEquatable<ExtensionType>
    {
        public readonly FileTypeCategory _category;
        public readonly string _extension;

        public ExtensionType(FileTypeCategory category, string extension)
        {
            _category = category;
            _extension = extension;
        }

        public ExtensionType(FileTypeCategory category)
        {
            _category = category;
            // Gives a category-only entry with an empty extension, so UserVisibleString returns
            // "*." for it.
            _extension = "";
        }

        public ExtensionType(ExtensionType rhs)
        {
            _category = rhs._category;
            // The copy gets its own string instance built from the source's characters, not a
            // shared reference.
            _extension = new String(rhs._extension.ToCharArray());
        }

        public ExtensionType Clone()
        {
            return new ExtensionType(this);
        }

        public string UserVisibleString()
        {
            // The extension is stored without a dot, so "pdf" becomes "*.pdf".
            return "*." + _extension;
        }

        public bool Equals(ExtensionType et)
        {
            // Two entries are equal only when the extension matches by ordinal, case-sensitive
            // string comparison and the category is the same.
            return (et._extension.Equals(_extension) && et._category == _category);
        }
    }
}
