/*
 * Declares read access to profiles and the default name, plus lookup of extra built-in profiles by
 * UniqueProfileID or by string id.
 */
using System.Collections.ObjectModel;

namespace SharedCS.Settings
{
	public interface IProfilesAccessor
	{
		ReadOnlyCollection<IBaseProfile> GetProfiles();

		string GetDefaultName();

		string GetExtraBuiltInProfileName(UniqueProfileID profileId);

		bool IsExtraBuiltInProfile(string strId);
	}
}
