/*
 * Declares chooser state: current and previous name-id pairs, default and new-profile labels,
 * read-only extra built-in profiles, the profile kind and the full name list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SharedCS.Settings
{
	public interface IProfileChooser
	{
		ProfileNameIdPair CurrentProfileNameIdPair { get; set; }

		ProfileNameIdPair PreviousSelProfileNameIdPair { get; set; }

		string DefaultProfileString { get; }

		string NewProfileString { get; }

		ReadOnlyCollection<ProfileNameIdPair> ExtraBuiltInProfiles { get; }

		ProfilesType ProfileType { get; }

		List<ProfileNameIdPair> ProfileNames { get; }
	}
}
