/*
 * Declares service-account access: read the service user name and a state-change period, and check
 * or set credentials, each call returning a ServiceConfigResult.
 */
namespace SharedCS.ServiceConfig.Model
{
	public interface IServiceConfig
	{
		string ServiceUserName
		{
			get;
		}

		System.TimeSpan ServiceStateChangePeriod
		{
			get;
		}

		ServiceConfigResult CheckServiceCredentials(string userName, string password);

		ServiceConfigResult SetServiceCredentials(string userName, string password);
	}

	public enum ServiceConfigResult
	{
		NoError,
		AccessDeniedCurrentUser,
		AccessDeniedServiceAccount,
		InvalidAccount,
		LogonFailure
	}
}
