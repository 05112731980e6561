namespace SharedCS.BaseCounters
{
    // Common to all counters.
    public interface IFileCounters
    {
        void        Clear();
        /// <summary>
        /// Adds to the running size, while the Update methods overwrite the totals with absolute
        /// values.
        /// </summary>
        void        AddFileSize(ulong size);

        void        UpdateFileCount(ulong totalCount);
        void        UpdateFileSize(ulong totalSize);

        string      Name { get; }
        ulong       TotalFileCount { get; }
        ulong       TotalFileSize { get; }
    }

    /// <summary>
    /// A running ulong total with add, increment and overwrite operations.
    /// </summary>
    public interface IULongCount
    {
        void Add(ulong count);
        void Increment();
        void Update(ulong count);

        ulong       Total { get; }
    }
}
