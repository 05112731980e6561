using System.ServiceProcess;

namespace NXServer
{
    /// <summary>
    /// The program run as a Windows service.
    /// </summary>
    public class ScannerService : ServiceBase
    {
        public const string Name = "AlsaRaFileServer";
    }
}
