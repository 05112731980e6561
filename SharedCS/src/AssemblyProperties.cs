using System;
using System.Reflection;

namespace SharedCS
{
    public class AssemblyProperties
    {
        public AssemblyProperties()
        {
        }

        /// <summary>
        /// Gets the version of the assembly, based on version information.
        /// </summary>
        /// <returns>String representation of version.</returns>
        public static string GetVersion()
        {
            string version = Assembly.GetCallingAssembly().GetName().Version.ToString();
            version = version.Substring(0, version.LastIndexOf('.'));
            return version;
        }
    }
}
