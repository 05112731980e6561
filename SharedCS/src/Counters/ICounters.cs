/*
 * Contracts for the counters of a scan session. ITypeCounter is a read-only per-type count and
 * size. IOptTypeCounter adds optimizable, skipped and reclaimed figures for supported types.
 * IScanStateCountersBase collects one session: Update records scanned files, and the Opt*Update
 * methods record each optimization outcome by file type enum or extension string. Results are
 * exposed as per-type counters, lists and extension-keyed dictionaries, alongside start and end
 * times and a report status.
 */
namespace SharedCS.Counters
{
    using System;
    using System.Collections.Generic;

    // Common to all counters.
    public interface ITypeCounter
    {
        string      TypeName { get; }
        /// <summary>
        /// Counts are signed long while sizes are ulong; the optimizable and skipped figures below
        /// keep the same split.
        /// </summary>
        long        TotalFileCount { get; }
        ulong       TotalFileSize { get; }
    }

    public interface IOptTypeCounter : ITypeCounter
    {
        ulong       TotalOptimizableFileSize { get; }
        long        TotalOptimizableFileCount { get; }

        ulong       Reclaimed { get; }

        ulong       TotalSkippedFileSize { get; }
        long        TotalSkippedFileCount { get; }
    }

    public enum ReportStatus
    {
        /// <summary>
        /// NotDefined is -1, which keeps it apart from the outcome codes that start at Complete =
        /// 0.
        /// </summary>
        NotDefined = -1,
        Complete = 0,
        Aborted = 1,
        Error = 2, // User should never have to see this report. Internal error for QA.
        ErrorOptimizer = 3,
        ErrorServiceRequest = 4,
        ErrorServiceRequestTimeout = 5,
    }

    // ----- Methods to manage storing all the information from a scan session ------

    public interface IScanStateCountersBase
    {
        void Clear();

        /// <summary>
        /// The time source is passed in as an INowProvider, so any clock implementation can supply
        /// StartTime and EndTime.
        /// </summary>
        void Start(INowProvider nowProvider);
        void End(INowProvider nowProvider);

        DateTime                        StartTime { get; }
        DateTime                        EndTime { get; }

        void                            Update(SupportedFileType.Type fileType, string ext, ulong fileSize, bool isOptimizable);
        IList<ITypeCounter>             UnOptimizableTypes { get; }         //   \
        IDictionary<string, ITypeCounter> SkippedErrorTypes { get; }        //    | These three should never
        IDictionary<string, ITypeCounter> NotSelectedTypes { get; }         //   /  overlap one another.
        IDictionary<string, ITypeItemCounter> ItemCounterTypes { get; }

        /// <summary>
        /// The total comes back through an out parameter rather than a return value.
        /// </summary>
        void                            TotalReduction(out ulong totalReduction);

        // - Skipped but supported file types.
        IOptTypeCounter                 ExcelCount { get; }
        IOptTypeCounter                 JPEGCount { get; }
        IOptTypeCounter                 PDFCount { get; }
        IOptTypeCounter                 PowerPointCount { get; }
        IOptTypeCounter                 WordCount { get; }
        IOptTypeCounter                 ZipCount { get; }
        IOptTypeCounter                 TIFFCount { get; }
        IOptTypeCounter                 PNGCount { get; }

        ITypeCounter                    SkippedCount { get; }
        ITypeCounter                    SupportedCount { get; }
        ITypeCounter                    TotalCount { get; }
        ITypeCounter                    UnsupportedCount { get; }
        ITypeCounter                    NotSelected { get; }
        ITypeItemCounter                TotalItemCount { get; }

        ReportStatus                      Status { get; set; }

        void OptUnsupportedUpdate(string ext, ulong fileSize);
        void OptSuccessUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize, ulong OptFileSize);
        void OptFailureUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize, ErrorCodes.ErrorCode errorCode);
        void OptNotSelectedUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize);
        /// <summary>
        /// Attachment count is signed and attachment size unsigned, matching the AttachmentCount
        /// and AttachmentSize properties of ITypeItemCounter.
        /// </summary>
        void UpdateItemCounter(ItemCounterType.Type itemType, ulong fileSize, long attachmentCount, ulong attachmentSize);
    }

    public interface ITypeItemCounter
    {
        string TypeName { get; }
        ulong  Size { get; }
        long   Count { get; }
        long   AttachmentCount { get; }
        ulong  AttachmentSize { get; }
    }
}
