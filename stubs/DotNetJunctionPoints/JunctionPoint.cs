// Stand-in for the DotNetJunctionPoints library, written from the project's calls, not from the
// library: junction points are symbolic links here. Paths may use "\" (Windows form rooted at "\",
// e.g. "\tmp\link" for /tmp/link); a link's target is given back in the same form.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DotNetJunctionPoints
{
    public static class JunctionPoint
    {
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        static string UnixPath(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            return p.Length == 0 ? "/" : p;
        }

        static string ReadLink(string path)
        {
            var buffer = new byte[4096];
            long n = (long)readlink(UnixPath(path), buffer, (IntPtr)buffer.Length);
            return n < 0 ? null : Encoding.UTF8.GetString(buffer, 0, (int)n);
        }

        /// <summary>True when the path (a trailing separator is ignored) is a symbolic link.</summary>
        public static bool Exists(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            return ReadLink(path) != null;
        }

        /// <summary>The link's target as a full path in "\" form; IOException when the path is not a link.</summary>
        public static string GetTarget(string path)
        {
            string target = ReadLink(path) ?? throw new IOException("Path is not a junction point.");
            string unix = UnixPath(path);
            if (!target.StartsWith("/"))
                target = Path.Combine(Path.GetDirectoryName(unix) ?? "/", target);
            string full = Path.GetFullPath(target).TrimEnd('/');
            return full.Length == 0 ? @"\" : full.Replace('/', '\\');
        }
    }
}
