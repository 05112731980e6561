/*
 * Classifies files into a fixed set of document, archive and image kinds by extension, using a
 * static table from lowercase dotted extensions to Type. FromPath takes the path's extension,
 * lowercases it with GetCanonicalExtension and looks it up with FromExtension. Any extension not
 * in the table maps to Unknown.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SharedCS.Counters
{
    public class SupportedFileType
    {
        /// <summary>
        /// Unknown is -1, so the rest number from 0: PowerPoint is 0, Word 1, and so on up to PNG
        /// at 7.
        /// </summary>
        public enum Type { Unknown = -1, PowerPoint, Word, Excel, PDF, JPEG, ZIP, TIFF, PNG };

        /// <summary>
        /// Keys are lowercase and include the leading dot; the dictionary uses the default
        /// case-sensitive comparer, so lookups must use the same form.
        /// </summary>
        private static Dictionary<string, Type> TypeExtensions = new Dictionary<string, Type>()
        {
            // PowerPoint
            { ".ppt", Type.PowerPoint }, { ".pot", Type.PowerPoint }, { ".pps", Type.PowerPoint }, 
            { ".ppa", Type.PowerPoint }, { ".ppam", Type.PowerPoint }, { ".pptx", Type.PowerPoint }, 
            { ".potx", Type.PowerPoint }, { ".ppsx", Type.PowerPoint }, { ".sldx", Type.PowerPoint },
            { ".pptm", Type.PowerPoint }, { ".potm", Type.PowerPoint }, { ".ppsm", Type.PowerPoint }, 
            { ".sldm", Type.PowerPoint }, 
            
            // Word 
            { ".docx", Type.Word }, { ".docm", Type.Word }, 
            { ".doc", Type.Word },{ ".dotx", Type.Word }, { ".dotm", Type.Word }, { ".dot", Type.Word },
        
            // Excel
            { ".xlsx", Type.Excel }, { ".xlsm", Type.Excel },
            { ".xls", Type.Excel }, { ".xltx", Type.Excel }, { ".xltm", Type.Excel }, { ".xlt", Type.Excel },
            
            // PDF
            { ".pdf", Type.PDF },
        
            // JPEG 
            { ".jpeg", Type.JPEG }, { ".jpg", Type.JPEG }, { ".jpe", Type.JPEG }, { ".jfif", Type.JPEG }, 
            { ".jif", Type.JPEG }, { ".jfi", Type.JPEG },

            // ZIP
            { ".zip", Type.ZIP },

            // TIFF
            { ".tiff", Type.TIFF }, { ".tif", Type.TIFF },

            // PNG
            { ".png", Type.PNG }
        };

        /// <summary>
        /// Expects the canonical form: ".PDF" or "pdf" gives Unknown, and null makes TryGetValue
        /// throw ArgumentNullException.
        /// </summary>
        public static Type FromExtension(string ext)
        {
            Type result;
            bool found = TypeExtensions.TryGetValue(ext, out result);

            return found ? result : Type.Unknown;
        }

        public static Type FromPath(string path)
        {
            return FromExtension(GetCanonicalExtension(path));
        }

        public static string GetCanonicalExtension(string path)
        {
            // "C:\docs\Report.PDF" gives ".pdf" and so PDF; "archive.tar.gz" gives ".gz", and a
            // path without an extension gives "" and so Unknown.
            return Path.GetExtension(path).ToLowerInvariant();
        }
    }
}
