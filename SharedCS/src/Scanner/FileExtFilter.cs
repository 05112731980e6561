using SharedCS;
using System.Collections.Generic;
using System;
using SharedCS.FileTypes;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner
{
    /// <summary>
    /// Allows a file only when its lower-cased extension, without the leading dot, is in the
    /// selected list; matching is therefore case-insensitive.
    /// </summary>
    public class FileExtFilter : IFileFilter
    {

        //
        /// <summary>
        /// Storage for selected file extensions.
        /// </summary>
        private List<string> _extensionsAllowed;

        //
        /// <summary>
        /// Initializes an instance of type FileExtFilter.
        /// </summary>
        /// <param name="extensionsAllowed">A list of selected file extensions to allow.</param>
        public FileExtFilter(List<ExtensionType> extensionsAllowed)
        {
            // Extensions are stored without a dot, so UseFile strips the dot from a file's
            // extension before comparing.
            _extensionsAllowed = new List<string>();

            foreach (ExtensionType ext in extensionsAllowed)
            {
                // Force internal representation of allowed extensions to be lower case
                _extensionsAllowed.Add(ext._extension.ToLower());
            }
        }

        //
        /// <summary>
        /// Based on state of this instance of type FileExtFilter, determines whether
        /// or not it is wanted to use this file.
        /// </summary>
        /// <param name="file">File information, providing access to file name.</param>
        /// <returns>True if wanted to use this file; false if not.</returns>
        public virtual bool UseFile(INXFileInfo file)
        {
            // if possible never process these reparse tag type files because dont know file size
            if (file.IsNonDedupReparsePoint)
            {
                // Reparse points without the dedup tag are rejected before the extension is considered.
                return false;
            }

            // Note on design decision to force file extensions to lower case...
            // Reason for convert to lowercase on file is probably because
            // "A filename suffix can be up to 256 characters and contain multiple periods.
            // for example .png.bin" i.e. might contain upper case characters.

            // Note also... the code base is full of mix of code forcing or not forcing to
            // lower case... this is probably a good thing to have as sometimes necessary to
            // have case sensitive match e.g. clean sharepoint which has reserved upper case
            // names to indicate editors name. (Outlook TM clean) is built like that too.
            
            // Get extension of file and covert any upper case characters to lower case chars.
            string extension = file.Extension.ToLower();

            // if extension not of the format EXT... remove the initial dot DOT+EXT
            // because need to match format of extensions kept in allowed list,
            // which do not have a dot.
            if (!string.IsNullOrEmpty(extension) && extension[0] == '.')
            {
                // remove the first character in-place
                extension = extension.Substring(1);
            }

            // Check to see if file extension is in list... if yes then want list, else do not want it
            return _extensionsAllowed.Contains(extension);
        }
    }
}
