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
        /// Flags reparse points other than deduplicated files, which the scan skips.
        /// </summary>
        bool        IsNonDedupReparsePoint { get; }
    }
}
