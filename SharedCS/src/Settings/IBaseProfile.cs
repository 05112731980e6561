/*
 * Declares a profile identified by a settable name and id pair.
 */
namespace SharedCS.Settings
{
	public interface IBaseProfile
	{
		ProfileNameIdPair NameAndId { get; set; }
	}
}
