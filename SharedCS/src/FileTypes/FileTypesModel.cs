/*
 * Keeps the file type selection being edited, along with a list of named saved profiles. The
 * selection holds the chosen extensions, the read-only and zip flags, and two image age values.
 * RestoreProfileValues copies a saved profile, or the defaults, into these editing fields.
 * UpdateOrAddProfile writes the fields back into the profile whose ID matches the current name/id
 * pair, adding one if none does. Profiles leave as FileTypesPersistencyProfile string records and
 * return through RestoreFromPersistency, where FileTypesProfile parses those strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SharedCS.FileTypes.Model;
using SharedCS.Properties;
using SharedCS.Settings;

namespace SharedCS.FileTypes
{
    public class FileTypesModel : IFileTypes, IFileTypesValuesMutable, IFileTypesValuesImmutable, IProfileChooser, IProfilesAccessor
    {
        /// <summary>
        /// Written into every profile saved by UpdateOrAddProfile, through _version.
        /// </summary>
        private static string VERSION_FTP = "1";
        private string _version = VERSION_FTP;
        
        private IFileTypeDescriptions _fileTypeDescriptions;
        /// <summary>
        /// The live selection. The SelectedFileExtensions getter hands out this same list object,
        /// and several methods here replace it with a new list.
        /// </summary>
        private List<ExtensionType> _selectedFileExtensions;
        private bool _includeReadOnly;
        private bool _includeFilesInZip;

        private int _imgOptOlderThan;
        private int _imgOptNewerThan;

        /// <summary>
        /// Emptied by InitializeModel, and no method in this class adds to it.
        /// </summary>
        private List<ProfileNameIdPair> _extraProfiles;

        /// <summary>
        /// Saved profiles. UpdateOrAddProfile matches entries by ID, while RestoreProfileValues and
        /// GetProfile match them by name.
        /// </summary>
        private List<FileTypesProfile> _fileTypesProfiles = new List<FileTypesProfile>();

        /// <summary>
        /// Creates a container for file type values.
        /// </summary>
        public FileTypesModel()
        {
            _fileTypeDescriptions = new FileTypeDescriptions();
            _selectedFileExtensions = new List<ExtensionType>();
            _includeReadOnly = DefaultValues.IncludeReadOnlyFiles;
            _includeFilesInZip = DefaultValues.IncludeFilesInZip;

            // Runs RestoreDefaultValues, which sets the two flags again from DefaultValues and
            // also sets the extensions and image values.
            InitializeModel();
            _currentProfileNameIdPair = ProfileNameIdPair.NullProfileNameIdPair();
        }

        private void InitializeModel()
        {
            RestoreDefaultValues();

            // reset any extra built in file types here.
            _extraProfiles = new List<ProfileNameIdPair>();
        }
        
        private void RestoreDefaultValues()
        {
            List<string> defaultExtensions = DefaultValues.SelectedFileExtensions;
            // Clear empties the old list object, so a caller still holding it sees it empty; the
            // out call then swaps in a new list.
            _selectedFileExtensions.Clear();
            _fileTypeDescriptions.CreateExtensionsTypesFromList(defaultExtensions, out _selectedFileExtensions);

            _includeReadOnly = DefaultValues.IncludeReadOnlyFiles;
            _includeFilesInZip = DefaultValues.IncludeFilesInZip;

            _imgOptOlderThan = DefaultValues.ImgOptOlderThan;
            _imgOptNewerThan = DefaultValues.ImgOptNewerThan;
        }

        /// <summary>
        /// Return a name/id pair for the default file type profile.
        /// </summary>
        public ProfileNameIdPair DefaultProfileNameId
        {
            // The default profile always carries a null ID.
            get { return new ProfileNameIdPair(DefaultProfileString, null); }
        }

        private ProfileNameIdPair _currentProfileNameIdPair;

        /// <summary>
        /// Restores values from a Profile to the user given profile name.
        /// </summary>
        /// <param name="profileName"></param>
        public bool RestoreProfileValues(string profileName)
        {
            // Set before any branch, so an unknown name still leaves the current pair holding that
            // name with a null ID.
            _currentProfileNameIdPair = new ProfileNameIdPair(profileName, null);

            // An empty name or the file types default name both mean default values, and the current
            // pair keeps a null ID.
            if (profileName.Length == 0 || profileName == Properties.Resources.FileTypesDefaultProfileString)
            {
                RestoreDefaultValues();
                return true;
            }

            FileTypesProfile prof = GetProfile(profileName);
            if (prof != null)
            {
                _currentProfileNameIdPair = new ProfileNameIdPair(profileName, prof.NameAndId.ID);
                _selectedFileExtensions = new List<ExtensionType>();
                _includeFilesInZip = prof.IncludeFilesInZip;
                _includeReadOnly = prof.IncludeReadOnlyFiles;
                _imgOptOlderThan = prof.ImgOptOlderThan;
                _imgOptNewerThan = prof.ImgOptNewerThan;
                // The model gets its own list of cloned entries, so later toggling does not edit
                // the stored profile's list.
                _selectedFileExtensions = CloneFileExts(prof.FileExtensions);
                return true;
            }

            // when a passed-in profile name can't be found, go back to defaults:
            RestoreDefaultValues();
            // False tells the caller the name was not found, even though defaults were loaded.
            return false;
        }

        public ProfileNameIdPair CurrentProfileNameIdPair
        {
            get { return _currentProfileNameIdPair; }
            set { _currentProfileNameIdPair = value; }
        }

        /// <summary>
        /// A single static instance shared by every model.
        /// </summary>
        public static GlobalFileTypesCache sGlobalFiletypesCache = new GlobalFileTypesCache();

        private ProfileNameIdPair _previousSelFileTypes;

        public ProfileNameIdPair PreviousSelProfileNameIdPair
        {
            get { return _previousSelFileTypes; }
            set { _previousSelFileTypes = value; }
        }

        /// <summary>
        /// Updates or adds the named profile.
        /// </summary>
        /// <param name="profileName"></param>
        public void UpdateOrAddProfile(string profileName)
        {
            FileTypesProfile foundProfile = null;

            // Matching is by ID, not by name, so a rename of the current profile updates it in
            // place.
            for (int i = 0; i < _fileTypesProfiles.Count; ++i)
            {
                if (_fileTypesProfiles[i].NameAndId.ID == _currentProfileNameIdPair.ID)
                {
                    foundProfile = _fileTypesProfiles[i];
                    break;
                }
            }

            if (foundProfile == null)
            {
                // The profile constructor clones the extensions, so the new profile does not share
                // the live list.
                foundProfile = new FileTypesProfile(profileName, _selectedFileExtensions, 
                    _includeFilesInZip, _includeReadOnly, _imgOptOlderThan, _imgOptNewerThan, _version);
                _fileTypesProfiles.Add(foundProfile);
            }
            else
            {
                foundProfile.FileExtensions = CloneFileExts(_selectedFileExtensions);
                foundProfile.NameAndId.Name = profileName;
                foundProfile.IncludeFilesInZip = _includeFilesInZip;
                foundProfile.IncludeReadOnlyFiles = _includeReadOnly;
                foundProfile.ImgOptOlderThan = _imgOptOlderThan;
                foundProfile.ImgOptNewerThan = _imgOptNewerThan;
                foundProfile.Version = _version;
            }

            // Saving under the default name stores the current values, then resets the editing
            // fields to defaults.
            if (profileName == Properties.Resources.FileTypesDefaultProfileString)
            {
                RestoreDefaultValues();
            }

            // Taking the ID from the profile ties later UpdateOrAddProfile calls to this same
            // entry.
            _currentProfileNameIdPair = new ProfileNameIdPair(profileName, foundProfile.NameAndId.ID);
            if (FileTypesProfilesChanged != null)
            {
                FileTypesProfilesChanged();
            }
        }


        /// <summary>
        /// Check to see if a profile name is unique.
        /// </summary>
        /// <param name="profileName"></param>
        /// <returns></returns>
        public bool IsUniqueName(string profileName)
        {
            foreach (FileTypesProfile prof in _fileTypesProfiles)
            {
                // The profile whose ID equals the current ID is skipped, so the current profile
                // may keep its own name. For example, with current ID X named "A",
                // IsUniqueName("A") returns true.
                if (!(_currentProfileNameIdPair.ID != null && _currentProfileNameIdPair.ID == prof.NameAndId.ID))
                {
                    // Case-sensitive, so "a" and "A" count as different names.
                    if (profileName == prof.NameAndId.Name)
                    {
                        return false;
                    }
                }
            }

            // The two reserved strings are never accepted as names.
            return (profileName != DefaultProfileString && profileName != NewProfileString);
        }

        /// <summary>
        /// Get a list of profile name/on disk id.
        /// </summary>
        public List<ProfileNameIdPair> ProfileNames
        {
            get
            {
                List<ProfileNameIdPair> nameAndIds = new List<ProfileNameIdPair>();

                foreach (FileTypesProfile prof in _fileTypesProfiles)
                {
                    // Builds new pairs each call, but the ID objects are the profiles' own.
                    nameAndIds.Add(new ProfileNameIdPair(prof.NameAndId.Name, prof.NameAndId.ID));
                }

                return nameAndIds;
            }
        }

        public ReadOnlyCollection<IBaseProfile> GetProfiles()
        {
            var list = new List<IBaseProfile>();

            foreach (FileTypesProfile prof in _fileTypesProfiles)
            {
                list.Add(prof);
            }

            // The wrapper covers a new list, but the profile objects in it are the live ones.
            return list.AsReadOnly();
        }

        public event FileTypesProfilesChangedHandler FileTypesProfilesChanged;
        public delegate void FileTypesProfilesChangedHandler();

        /// <summary>
        /// Get the extra built in file type profiles.
        /// </summary>
        public ReadOnlyCollection<ProfileNameIdPair> ExtraBuiltInProfiles
        {
            get { return _extraProfiles.AsReadOnly(); }
        }

        /// <summary>
        /// Get the name of an extra built in file type profile by unique id.
        /// </summary>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public string GetExtraBuiltInProfileName(UniqueProfileID profileId)
        {
            if (profileId != null)
            {
                foreach (ProfileNameIdPair profNameId in _extraProfiles)
                {
                    // IDs are compared by their string forms, so two separate ID objects with
                    // equal text match.
                    if (profileId.ToString().Equals(profNameId.ID.ToString()))
                    {
                        return profNameId.Name;
                    }
                }
            }

            // Returned both for a null ID and for no match.
            return String.Empty;
        }


        /// <summary>
        /// Check to see if the given id string is an .xml on disk id for an extra built in profile.
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public bool IsExtraBuiltInProfile(string strId)
        {
            if (strId != null)
            {
                foreach (ProfileNameIdPair profNameId in _extraProfiles)
                {
                    // A null strId skips the loop and gives false.
                    if (strId.Equals(profNameId.ID.ToString()))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get the default profile name.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultName()
        {
            return Properties.Resources.FileTypesDefaultProfileString;
        }

        /// <summary>
        /// Get an object that represents profiles that can be persisted through
        /// .NET serialization.
        /// </summary>
        /// <returns></returns>
        public PersistProfiles<FileTypesPersistencyProfile> GetFileTypesProfilesForPersistency()
        {
            List<FileTypesPersistencyProfile> persistProfiles = new List<FileTypesPersistencyProfile>();

            foreach (FileTypesProfile prof in _fileTypesProfiles)
            {
                // Booleans become "True" or "False" through ToString, matching the "True" test in
                // the FileTypesProfile persistence constructor; the integers are parsed back there
                // with Convert.ToInt32.
                FileTypesPersistencyProfile persistProf = new FileTypesPersistencyProfile(
                    prof.NameAndId.Name, prof.NameAndId.ID.ToString(), prof.IncludeReadOnlyFiles.ToString(),
                    prof.IncludeFilesInZip.ToString(), prof.ImgOptOlderThan.ToString(), 
                    prof.ImgOptNewerThan.ToString(), FileTypesPersistencyHelper.ConvertToPersistencyFileTypes(prof.FileExtensions), prof.Version);
                persistProfiles.Add(persistProf);
            }

            return new PersistProfiles<FileTypesPersistencyProfile>(persistProfiles);
        }

        /// <summary>
        /// Restore given profiles from some persistency.
        /// </summary>
        /// <param name="persistProfs"></param>
        public void RestoreFromPersistency(List<FileTypesPersistencyProfile> persistProfs)
        {
            // The old profiles are discarded first, and FileTypesProfilesChanged is not raised.
            _fileTypesProfiles.Clear();

            foreach (FileTypesPersistencyProfile persistProf in persistProfs)
            {
                FileTypesProfile prof = new FileTypesProfile(persistProf);

                if (!prof.ErrorLoadingProfile)
                {
                    _fileTypesProfiles.Add(prof);
                }
                else
                {
                    // Profiles added before the failing record stay loaded, and later ones are
                    // never read.
                    throw new Exception("A file types profile could not be restored using data from the back end as an error occurred when loading it.");
                }
            }
        }

        /// <summary>
        /// Remove a profile from an existing persistency.
        /// </summary>
        /// <param name="uniqueProfileId"></param>
        public void RemoveProfile(string uniqueProfileId)
        {
            foreach (FileTypesProfile prof in _fileTypesProfiles)
            {
                if (uniqueProfileId == prof.NameAndId.ID.ToString())
                {
                    // Removing inside the foreach works only because of the break below; another
                    // loop step after Remove would throw InvalidOperationException.
                    _fileTypesProfiles.Remove(prof);

                    if (FileTypesProfilesChanged != null)
                    {
                        FileTypesProfilesChanged();
                    }
                    // Only the first profile with a matching ID is removed.
                    break;
                }
            }
        }

        public string DefaultProfileString
        {
            get { return Properties.Resources.FileTypesDefaultProfileString; }
        }

        public string NewProfileString
        {
            get { return Properties.Resources.FileTypesNewProfileString; }
        }

        public ProfilesType ProfileType
        {
            get { return ProfilesType.FileTypes; }
        }

        public FileTypeInclusion Inclusion
        {
            get { return _fileTypeDescriptions.GetGeneralFileTypeInclusion(_selectedFileExtensions); }
            // Only ALL has an effect; assigning CUSTOM leaves the selection unchanged.
            set
            {
                if (FileTypeInclusion.ALL == value)
                {
                    // The selection becomes a new list holding every table entry.
                    _fileTypeDescriptions.SetAllExtensions(out _selectedFileExtensions);
                }
            }
        }

        /// <summary>
        /// Get whether at least one extension is selected.
        /// </summary>
        /// <returns></returns>
        public bool AtLeastOneExtensionSelected()
        {
            return _selectedFileExtensions.Count > 0;
        }

        public List<ExtensionType> SelectedFileExtensions
        {
            get { return _selectedFileExtensions; }
            set { _selectedFileExtensions = value; }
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

        public FileTypeInclusion GetFileTypeInclusionForCategory(FileTypeCategory category)
        {
            List<ExtensionType> allCatFileTypes = _fileTypeDescriptions.GetAllFileTypesForCategory(category);
            // Only counts are compared. For example, JPEG has six table entries, so six selected
            // JPEG entries give ALL. PDF with nothing selected compares 1 with 0 and gives CUSTOM,
            // since no other result exists.
            List<ExtensionType> selCatFileTypes = _selectedFileExtensions.FindAll(delegate(ExtensionType t)
            {
                return t._category == category;
            });

            if (allCatFileTypes.Count == selCatFileTypes.Count)
            {
                return FileTypeInclusion.ALL;
            }

            return FileTypeInclusion.CUSTOM;
        }

        public List<ExtensionType> GetFileExtensionsForCategory(FileTypeCategory category)
        {
            return _fileTypeDescriptions.GetAllFileTypesForCategory(category);
        }

        public void ToggleCategory(FileTypeCategory category, bool setOn)
        {
            if (setOn)
            {
                // Goes through ToggleExtension, which skips entries already selected.
                List<ExtensionType> exts = _fileTypeDescriptions.GetAllFileTypesForCategory(category);
                foreach (ExtensionType ext in exts)
                {
                    ToggleExtension(ext, true);
                }
            }
            else
            {
                // Turning a category off removes every selected entry of that category, including
                // repeats.
                _selectedFileExtensions.RemoveAll(delegate(ExtensionType extType)
                {
                    return category == extType._category;
                });
            }
        }

        public void ToggleExtension(ExtensionType type, bool setOn)
        {
            if (setOn)
            {
                // Nothing is added when the given entry is already selected.
                if (!_selectedFileExtensions.Contains(type))
                {
                    // Entries of categories other than JPEG and TIFF are added one at a time.
                    if (FileTypeCategory.JPEG != type._category && FileTypeCategory.TIFF != type._category)
                    {
                        _selectedFileExtensions.Add(type);
                    }
                    else // JPEG and TIFF file types are toggled as a whole category.
                    {
                        List<ExtensionType> extensionsToToggle = null;
                        if (FileTypeCategory.JPEG == type._category)
                        {
                            extensionsToToggle = GetFileExtensionsForCategory(FileTypeCategory.JPEG);
                        }
                        else if (FileTypeCategory.TIFF == type._category)
                        {
                            extensionsToToggle = GetFileExtensionsForCategory(FileTypeCategory.TIFF);
                        }

                        if (extensionsToToggle != null)
                        {
                            // Adds every table entry of the category, whichever member was
                            // clicked; for example, turning on "jpg" selects all six JPEG
                            // extensions.
                            foreach (ExtensionType extension in extensionsToToggle)
                            {
                                _selectedFileExtensions.Add(extension);
                            }
                        }
                    }
                }
            }
            else
            {
                if (FileTypeCategory.JPEG != type._category && FileTypeCategory.TIFF != type._category)
                {
                    // List.Remove takes out only the first equal entry.
                    _selectedFileExtensions.Remove(type);
                }
                else
                {
                    // Turning off any JPEG or TIFF member removes the whole category.
                    List<ExtensionType> extensionsToToggle = null;
                    if (FileTypeCategory.JPEG == type._category)
                    {
                        extensionsToToggle = GetFileExtensionsForCategory(FileTypeCategory.JPEG);
                    }
                    else if (FileTypeCategory.TIFF == type._category)
                    {
                        extensionsToToggle = GetFileExtensionsForCategory(FileTypeCategory.TIFF);
                    }


                    if (extensionsToToggle != null)
                    {
                        foreach (ExtensionType extension in extensionsToToggle)
                        {
                            _selectedFileExtensions.Remove(extension);
                        }
                    }
                }
            }
        }

        public bool IsSelected(ExtensionType type)
        {
            return _selectedFileExtensions.Contains(type);
        }

        /// <summary>
        /// Returns the first profile with this exact, case-sensitive name, or null if none has it.
        /// </summary>
        private FileTypesProfile GetProfile(string profileName)
        {
            foreach (FileTypesProfile profile in _fileTypesProfiles)
            {
                if (profileName == profile.NameAndId.Name)
                {
                    return profile;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list from each entry's Clone(); used so that the model and the stored
        /// profiles do not share one list.
        /// </summary>
        public static List<ExtensionType> CloneFileExts(List<ExtensionType> extsToClone)
        {
            List<ExtensionType> cloneExts = new List<ExtensionType>();

            foreach (ExtensionType ext in extsToClone)
            {
                cloneExts.Add(ext.Clone());
            }

            return cloneExts;
        }

        #region Helper classes


        /// <summary>
        /// A helper class that supports converting back and forth to persistency etc.
        /// </summary>
        public class FileTypesPersistencyHelper
        {
            /// <summary>
            /// Convert from a List of file types to a list of their extension strings.
            /// </summary>
            /// <param name="extTypes"></param>
            /// <returns></returns>
            public static List<string> ConvertToPersistencyFileTypes(List<ExtensionType> extTypes)
            {
                // Keeps list order. On load these strings are matched exactly by
                // CreateExtensionsTypesFromList, and any string without a match is dropped.
                List<string> extensions = new List<string>();

                foreach (ExtensionType ext in extTypes)
                {
                    extensions.Add(ext._extension);
                }

                return extensions;
            }
        }

        #endregion
    }
}
