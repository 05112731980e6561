/*
 * Model contract for file-type selection. On top of the mutable filter values, it tracks ALL or
 * CUSTOM inclusion overall and per category, and toggles categories and single extensions. It also
 * manages named profiles, including exporting them for persistence and restoring from it.
 */
using System.Collections.Generic;
using SharedCS.Settings;

namespace SharedCS.FileTypes.Model
{
    public enum FileTypeInclusion { ALL, CUSTOM }
    public enum FileTypeCategory { WORD, PDF, JPEG, POWERPOINT, EXCEL, TIFF, ZIP, PNG }

    public interface IFileTypes : IFileTypesValuesMutable
    {
        FileTypeInclusion Inclusion { get; set; }
        FileTypeInclusion GetFileTypeInclusionForCategory(FileTypeCategory category);
        List<ExtensionType> GetFileExtensionsForCategory(FileTypeCategory category);

        void ToggleCategory(FileTypeCategory category, bool isChecked);
        void ToggleExtension(ExtensionType type, bool isChecked);
        bool IsSelected(ExtensionType type);

        bool AtLeastOneExtensionSelected();

        List<ProfileNameIdPair> ProfileNames { get; }
        ProfileNameIdPair DefaultProfileNameId { get; }
        bool RestoreProfileValues(string profileName);
        bool IsUniqueName(string profileName);

        void UpdateOrAddProfile(string profileName);
        /// <summary>
        /// Removal works by unique profile id, while RestoreProfileValues and IsUniqueName work by
        /// profile name.
        /// </summary>
        void RemoveProfile(string uniqueProfileId);

        PersistProfiles<FileTypesPersistencyProfile> GetFileTypesProfilesForPersistency();
        void RestoreFromPersistency(List<FileTypesPersistencyProfile> persistProfs);
    }
}
