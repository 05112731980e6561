namespace SharedCS.NETSystemWrappers
{
    /// <summary>
    /// A wrapper over file data. The size is a ulong to match the counters.
    /// </summary>
    public interface INXFileInfo
    {
        string      Extension { get; }
        string      FullName { get; }
        ulong        FileSize { get; }
        /// <summary>
        /// Flags deduplicated files, which the scan can treat differently.
        /// </summary>
        bool        HasReparseTagDedup { get; }
    }
}
