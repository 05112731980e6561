/*
 * Declares the service-account dialog with write-only user, password, account and cursor
 * properties, plus close, show and warning calls.
 */
namespace SharedCS.ServiceConfig.View
{
	public interface IServiceConfig
	{
		string UserName
		{
			set;
		}

		string Password
		{
			set;
		}

		bool LocalSystemAccount
		{
			set;
		}

		bool WaitCursor
		{
			set;
		}

		void Close();

		void ShowServiceConfigView();

		void ShowWarning(ServiceConfigWarning warning);
	}

	/// <summary>
	/// Same names as ServiceConfigResult without NoError, so each value here is one lower than its
	/// namesake there.
	/// </summary>
	public enum ServiceConfigWarning
	{
		AccessDeniedCurrentUser,
		AccessDeniedServiceAccount,
		InvalidAccount,
		LogonFailure
	}
}
