/*
 * View contract for a file-types profile picker: mostly write-only setters the presenter fills,
 * plus the readable selected profile.
 */
using System.Collections.Generic;
using SharedCS.Settings;

namespace SharedCS.FileTypes
{
    public interface IFileTypesProfileChooser
    {
        List<ProfileNameIdPair> FileTypesProfileOptions { set; }
        bool FileTypesProfileEditBtnState { set; }
        string FileTypesProfileEditBtnText { set; }
        int FileTypesSelProfile { get; set; }
        ProfileNameIdPair FileTypesSelProfileNameIdPair { get; set; }
    }
}
