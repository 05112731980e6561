/*
 * Profile kinds; FileTypes is 0, Settings 1 and Schedule 2.
 */
namespace SharedCS.Settings
{
	public enum ProfilesType
	{
		FileTypes = 0,
		Settings,
		Schedule
	}
}
