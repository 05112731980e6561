namespace SharedCS.Utility
{
    public static class PathExtensions
    {
        /// <summary>
        /// True when path lies inside folder or is the folder itself; the comparison ignores case
        /// and a trailing backslash.
        /// </summary>
        public static bool IsSubPathOf(this string path, string folder)
        {
            return BasicPathUtils.PathAIsChildOfOrSameAsPathB(path, folder);
        }
    }
}
