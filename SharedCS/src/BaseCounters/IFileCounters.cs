namespace SharedCS.BaseCounters
{
    // Common to all counters.
    public interface IFileCounters
    {
        void        Clear();
        /// <summary>
        /// Adds to the running size; the Update methods add to the totals too, as the buffers that
        /// merge each folder's counts rely on.
        /// </summary>
        void        AddFileSize(ulong size);

        void        UpdateFileCount(ulong totalCount);
        void        UpdateFileSize(ulong totalSize);

        string      Name { get; }
        ulong       TotalFileCount { get; }
        ulong       TotalFileSize { get; }
    }

    /// <summary>
    /// A running ulong total with add, increment and update operations; update adds as add does.
    /// </summary>
    public interface IULongCount
    {
        void Add(ulong count);
        void Increment();
        void Update(ulong count);

        ulong       Total { get; }
    }
}
