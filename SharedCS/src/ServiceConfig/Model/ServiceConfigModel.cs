/*
 * Checks and changes the account a Windows service runs under, then restarts the service so the
 * change takes effect. Credentials are first tried by starting the service's own executable as
 * that user. They are then written through WindowsService and the account is given the service
 * logon right. A running service is then stopped and started again. Around the restart the shared
 * pipe event is reset and set again, and the ConnectPipe and PipeError handlers are raised
 * afterwards.
 */
using System;
using System.Security;
using System.Diagnostics;
using System.ServiceProcess;
using System.ComponentModel;
using System.Threading;
using System.Globalization;

namespace SharedCS.ServiceConfig.Model {
    /// <summary>
    /// Summary description for the Model for ServiceConfig
    /// </summary>
    public class ServiceConfigModel : IServiceConfig {
        public delegate void ConnectPipeNotification();
        /// <summary>
        /// Raised after credentials are set, and only when PipeError also has a handler.
        /// </summary>
        public event ConnectPipeNotification ConnectPipe;

        public delegate bool PipeErrorNotification();
        /// <summary>
        /// Raised right after ConnectPipe; its return value is not used here.
        /// </summary>
        public event PipeErrorNotification PipeError;

        private WindowsService _windowsService;
        private readonly string _serviceName;
        private System.ServiceProcess.ServiceController _svc;
        private readonly TimeSpan _serviceStateChangePeriod = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Shared with the caller and may be null, in which case nothing is signalled.
        /// </summary>
        private System.Threading.ManualResetEvent _pipeConnectedEvent;

        public ServiceConfigModel(string strServiceName, System.ServiceProcess.ServiceController svc, ManualResetEvent pipeConnectedEvent) {
            _serviceName = strServiceName;
            _svc = svc;
            _pipeConnectedEvent = pipeConnectedEvent;
        }

        /// <summary>
        /// Asked for on first use, not on construction, so that the dialog opens even when the
        /// service cannot be read (WindowsService reads it on construction and throws
        /// WindowsServiceException).
        /// </summary>
        private WindowsService Service {
            get {
                if(_windowsService == null)
                    _windowsService = new WindowsService(_serviceName);
                return _windowsService;
            }
        }

        public string ServiceUserName {
            get {
                // Re-reads the service so a change made since the last read is returned.
                Service.Refresh();
                return Service.UserName;
            }
        }

        public TimeSpan ServiceStateChangePeriod {
            get {
                return _serviceStateChangePeriod;
            }
        }

        public ServiceConfigResult CheckServiceCredentials(string userName, string password) {
            if("LocalSystem" == userName)
                return ServiceConfigResult.NoError;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Password = new SecureString();
            foreach(char c in password)
                startInfo.Password.AppendChar(c);

            // For example, CORP\svc gives domain CORP and user svc, while svc alone gives domain .
            // and user svc.
            string[] userParts = userName.Split('\\');
            startInfo.UserName = userParts.Length == 2 ? userParts[1] : userParts[0];
            startInfo.Domain = userParts.Length == 2 ? userParts[0] : ".";

            try
            {
                Service.Refresh();
                startInfo.FileName = Service.ExePath;
                startInfo.Arguments = "/testcredentials";
                startInfo.UseShellExecute = false;
                // Only a failure to launch the process under these credentials is judged; a
                // started process is waited for, but its exit code is not read.
                using(Process proc = Process.Start(startInfo))
                    proc.WaitForExit();
            }
            catch(Win32Exception e)
            {
                switch(e.NativeErrorCode)
                {
                    case 5:
                        return ServiceConfigResult.AccessDeniedServiceAccount;
                    case 267:
                        return ServiceConfigResult.AccessDeniedServiceAccount;
                    case 1326:
                        return ServiceConfigResult.LogonFailure;
                    default:
                        throw;
                }
            }
            catch(WindowsServiceException)
            {
                // The service cannot be read (missing, refused, or no WMI as under Mono), so the
                // current user cannot change it either.
                return ServiceConfigResult.AccessDeniedCurrentUser;
            }
            return ServiceConfigResult.NoError;
        }

        public ServiceConfigResult SetServiceCredentials(string userName, string password)
        {
            try
            {
                // Reading Service may itself throw WindowsServiceException when the service cannot
                // be read, which the default branch below handles.
                Service.SetCredentials(userName, password);
            }
            catch(WindowsServiceException wse)
            {
                switch(wse.Reason) {
                    case WindowsServiceException.ReasonCode.AccessDenied:
                        return ServiceConfigResult.AccessDeniedCurrentUser;
                    case WindowsServiceException.ReasonCode.InvalidAccount:
                        return ServiceConfigResult.InvalidAccount;
                    default:
                        // A service that could not be read is treated as in CheckServiceCredentials.
                        if(_windowsService == null)
                            return ServiceConfigResult.AccessDeniedCurrentUser;
                        throw;
                }
            }

            using(Torvenix.LsaSecurity.LsaWrapper wrapper = new Torvenix.LsaSecurity.LsaWrapper()) {
                string nonDomainUserName = userName;
                // The privilege is granted to the name without a leading .\ prefix, and not at all
                // to LocalSystem in any letter case.
                if(@".\" == nonDomainUserName.Substring(0, 2))
                    nonDomainUserName = nonDomainUserName.Substring(2);

                if(string.Compare(nonDomainUserName, "LocalSystem", true, CultureInfo.InvariantCulture) != 0)
                    wrapper.AddPrivileges(nonDomainUserName, "SeServiceLogonRight");
            }

            // Only a running service is restarted; a stopped one keeps the new account for its
            // next start.
            if(_svc.Status == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                _svc.Stop();
                // WaitForStatus throws a TimeoutException if the service has not stopped within
                // the 20-second period.
                _svc.WaitForStatus(ServiceControllerStatus.Stopped, _serviceStateChangePeriod);

                // Signal user can't change while service restarts
                if(_pipeConnectedEvent != null)
                    _pipeConnectedEvent.Reset();

                try
                {
                    _svc.Start();
                }
                catch(InvalidOperationException ex)
                {
                    // A start refused with native code 1069 is reported as LogonFailure; other
                    // start failures propagate.
                    if(ex.InnerException != null && ex.InnerException is Win32Exception && ((Win32Exception)ex.InnerException).NativeErrorCode == 1069)
                        return ServiceConfigResult.LogonFailure;
                    else
                        throw;
                }
                _svc.WaitForStatus(ServiceControllerStatus.Running, _serviceStateChangePeriod);
            }

            // With both handlers subscribed, the pipe is reconnected, the event is set again even
            // if it was not reset above, and PipeError is called.
            if(this.ConnectPipe != null && this.PipeError != null) {
                this.ConnectPipe();
                if(_pipeConnectedEvent != null)
                    _pipeConnectedEvent.Set();
                this.PipeError();
            }

            return ServiceConfigResult.NoError;
        }

    }
}
