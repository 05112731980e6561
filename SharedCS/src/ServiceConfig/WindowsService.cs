using System;
using System.Management;

namespace SharedCS.ServiceConfig
{
	/// <summary>
	/// An exception that identifies an error accessing a Windows service. The 
	/// Reason property distinguishes specific error conditions.
	/// </summary>
	[Serializable] 
	public class WindowsServiceException : ApplicationException
	{
		/// <summary>
		/// The reason that the exception was thrown.
		/// </summary>
		public enum ReasonCode
		{
			/// <summary>
			/// The requested service does not exist.
			/// </summary>
			NoSuchService,
			/// <summary>
			/// Access to the service was denied.
			/// </summary>
			AccessDenied,
			/// <summary>
			/// The account specified for the service was invalid.
			/// </summary>
			InvalidAccount,
			/// <summary>
			/// Any other error.
			/// </summary>
			UnknownError = 999
		}

		// Internal values

		ReasonCode _reason;

		// Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public WindowsServiceException()
		{
		}

		/// <summary>
		/// Constructs an exception with the specified reason.
		/// </summary>
		/// <param name="reason">The reason for the exception</param>
		public WindowsServiceException(ReasonCode reason) 
			: base(reason.ToString())
		{
			_reason = reason;
		}

		/// <summary>
		/// Constructs an exception with the specified reason and detailed error message.
		/// </summary>
		/// <param name="reason">The reason for the exception.</param>
		/// <param name="message">Details about the error.</param>
		public WindowsServiceException(ReasonCode reason, string message)
			: base(reason.ToString() + ": " + message)
		{
			_reason = reason;
		}

		/// <summary>
		/// Constructs an exception with the specified reason and inner exception.
		/// </summary>
		/// <param name="reason">The reason for the exception.</param>
		/// <param name="innerException">The inner exception.</param>
		public WindowsServiceException(ReasonCode reason, Exception innerException) 
			: base(reason.ToString(), innerException)
		{
			_reason = reason;
		}

		/// <summary>
		/// Constructs an exception with the specified reason and detailed error message.
		/// </summary>
		/// <param name="reason">The reason for the exception.</param>
		/// <param name="message">Details about the error.</param>
		/// <param name="innerException">The inner exception.</param>
		public WindowsServiceException(ReasonCode reason, string message, Exception innerException) 
			: base(reason.ToString() + ": " + message, innerException)
		{
			_reason = reason;
		}

		/// <summary>
		/// The reason the exception was thrown.
		/// </summary>
		public ReasonCode Reason
		{
			get
			{
				// An instance made with the default constructor reports NoSuchService here, the
				// enum's zero value.
				return _reason;
			}
		}
	}

	/// <summary>
	/// Access Windows service information.
	/// </summary>
	public class WindowsService
	{
		// Internal values

		ManagementObject _svc;
		readonly string _query;

		/// <summary>
		/// Create an instance of a WindowsService.
		/// </summary>
		/// <param name="serviceName">The name of the service. This is the
		/// "service name" and not the "display name". The display name is what is
		/// shown in the control panel's Services applet and may contain spaces
		/// and other special characters. The service name is a single word with
		/// no spaces or special characters.
		/// </param>
		public WindowsService(string serviceName) 
		{
			if (serviceName == null)
				throw new ArgumentException("serviceName must not be null");

			// Escape single quotes so a name containing one cannot end the quoted key in the WMI
			// object path.
			serviceName = serviceName.Replace("'", @"\'");
			_query = String.Format(@"Win32_Service.Name='{0}'", serviceName);

			// Construction fails at once with WindowsServiceException if the service is missing or
			// cannot be read.
			Refresh();
		}

		/// <summary>
		/// Refresh the information about the service. Use this method if the 
		/// service is updated outside this WindowsService instance.
		/// </summary>
		public void Refresh()
		{
			// Not disposed here: the object is kept for later property reads and calls.
			ManagementObject svc = new ManagementObject(new ManagementPath(_query));
			{
				try
				{
					// Reading Properties forces the WMI fetch, so lookup errors surface here
					// rather than at a later property read.
					PropertyDataCollection props = svc.Properties;
				}
				catch(ManagementException me)
				{
					switch(me.ErrorCode)
					{
						case ManagementStatus.NotFound:
							throw new WindowsServiceException(
								WindowsServiceException.ReasonCode.NoSuchService, 
								me);
						case ManagementStatus.AccessDenied:
							throw new WindowsServiceException(
								WindowsServiceException.ReasonCode.AccessDenied,
								me);
						default:
							throw new WindowsServiceException(
								WindowsServiceException.ReasonCode.UnknownError,
								me);
					}
				}
				catch(Exception e)
				{
					// Sibling catch: it wraps any other failure as UnknownError, but does not
					// catch the exceptions thrown from the ManagementException handler above.
					throw new WindowsServiceException(
						WindowsServiceException.ReasonCode.UnknownError, e);
				}

				// Replaced only after a successful fetch; on failure the previously held object
				// stays in place.
				_svc = svc;
			}
		}

		/// <summary>
		/// The account under which the service is configured to run.
		/// </summary>
		public string UserName
		{
			get
			{
				return (string)_svc.Properties["StartName"].Value;
			}
		}

		/// <summary>
		/// The path to the executable file.
		/// </summary>
		public string ExePath
		{
			get
			{
				// PathName is the full command line, possibly quoted and with arguments; the
				// helper extracts the executable path from it.
				return BasicPathUtils.GetPathFromCommandLine((string)_svc.Properties["PathName"].Value,"exe");
			}
		}

		/// <summary>
		/// Make service run as specified user.
		/// </summary>
		/// <param name="userName">The full name of the user. If this is null, then
		/// no changes are made. For local accounts, use ".\" (for .NET users) or
		/// "NT_AUTHORITY\" (for Windows) for the domain prefix.</param>
		/// <param name="password">The password for the account. If this is null, 
		/// then it is assumed the account has no password. The default is null.</param>
		public void SetCredentials(string userName, string password)
		{
			// A null user name is rejected, not treated as "no change".
			if (userName == null)
				throw new ArgumentException("userName must not be null");

			// A null password is sent as an empty one.
			if(password == null)
				password = "";

			// Win32_Service.Change takes eleven positional parameters. Only the 7th (StartName)
			// and 8th (StartPassword) are set; nulls leave the other settings as they are.
			object[] args = new object[] { null, null, null, null, null, null,
											userName, password, null, null, null };
			int result = Int32.Parse(_svc.InvokeMethod("Change", args).ToString());

			switch(result)
			{
				case 0:
					break;
				case 2:
					throw new WindowsServiceException(WindowsServiceException.ReasonCode.AccessDenied);
				case 22:
					throw new WindowsServiceException(WindowsServiceException.ReasonCode.InvalidAccount);
				// Other non-zero results keep their number in the exception message.
				default:
					throw new WindowsServiceException(WindowsServiceException.ReasonCode.UnknownError,
						String.Format("Win32_Service.Change failed with result {0}",result));
			}
		}
	}
}
