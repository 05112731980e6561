/*
 * Declares the full settings object: every option value for reading and writing, profile names,
 * the default profile, size-choice strings, per-setting enable and range checks, reset to
 * defaults, and profile save, restore, removal and persistence.
 */
using System.Collections.Generic;

namespace SharedCS.Settings
{
	public interface ISettings : ISettingsValuesMutable, ISettingsValuesImmutable
	{
		List<ProfileNameIdPair> ProfileNames { get; }

		ProfileNameIdPair DefaultProfileNameId { get; }

		List<string> ImgOptMSOSizeStrings { get; }

		List<string> ImgOptPDFSizeStrings { get; }

		bool EnableAdvancedSettings { get; }

		bool IsEnabled(ExternalSettingType type);

		void SetAllValuesToDefaults();

		/// <summary>
		/// Returns whether the setting has a range and gives its bounds through min and max; as out
		/// parameters they are assigned even when false is returned.
		/// </summary>
		bool HasConstraint(ExternalSettingType type, out int min, out int max);

		bool RestoreProfileValues(string profileName);

		void UpdateOrAddProfile(string profileName);

		/// <summary>
		/// Removal takes a unique profile id, while restore and update take a profile name.
		/// </summary>
		void RemoveProfile(string uniqueProfileId);

		bool IsUniqueName(string profileName);

		PersistProfiles<SettingsPersistencyProfile> GetSettingsProfilesForPersistency();

		void RestoreFromPersistency(List<SettingsPersistencyProfile> persistProfs);
	}

	/// <summary>
	/// Values count up from 0 in declared order, so inserting a member renumbers every later one.
	/// </summary>
	public enum ExternalSettingType
	{
		ImgOptPowerPointResize,
		ImgOptWordResize,
		ImgOptExcelResize,

		ImgOptPowerPointSize,
		ImgOptWordSize,
		ImgOptExcelSize,

		ImgOptPowerPointJPEGQuality,
		ImgOptWordJPEGQuality,
		ImgOptExcelJPEGQuality,

		ImgOptPowerPointAllowQuant,
		ImgOptWordAllowQuant,
		ImgOptExcelAllowQuant,

		ImgOptPowerPointAllowJPEG,
		ImgOptWordAllowJPEG,
		ImgOptExcelAllowJPEG,

		ImgOptPDFAllowJPEG,
		ImgOptPDFResize,
		ImgOptPDFSize,
		ImgOptPDFSubsetFonts,

		ImgOptJPEGResize,
		ImgOptJPEGSize,

		ImgOptPDFJPEGQuality,
		ImgOptJPEGJPEGQuality,
		
		ImgOptPowerPointIncludeSlideMasters,

		HidContPowerPointDiscardCropped,
		HidContWordDiscardCropped,
		HidContExcelDiscardCropped,

		HidContPowerPointFlattenEmbedded,
		HidContWordFlattenEmbedded,
		HidContExcelFlattenEmbedded,

		HidContPDFDeletePrivateData,
		HidContJPEGRemoveEXIF,
		HidContWordRemove2007Compatibility,
		HidContExcelCleanExcessCellFormatting

	} // End ExternalSettingType enum
}
