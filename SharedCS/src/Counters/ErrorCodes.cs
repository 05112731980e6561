/*
 * Lists the outcomes an optimization attempt can report, and ScanStateCountersBase keys its
 * per-error counters by each member's ToString name.
 */
namespace SharedCS.Counters
{
    public class ErrorCodes
    {
        public enum ErrorCode
        {
            /// <summary>
            /// Value 0 and the default for an unset ErrorCode. It is the only member with no error
            /// counter, so it marks success.
            /// </summary>
            NoError,
            AlreadyOptimized,
            CannotReduce,
            SupportedNotSelected,
            NotWithinDateLimit,
            OffLine,
            ReadOnly,
            Encrypted,
            JPEGFailsCriteria,
            UnknownError,
            UnsupportedType,
            FileInUse,
            OldOfficeVersion,
            TaggingFailed,
            Unparsable,
            FastSaved,
            PDFError,
            DeletedMovedRenamed,
            PipeError,
            PDFSubset,
            FutureVersion,
            OutOfSpace,
            NotSavedByOffice,
            UnsupportedTIFFFile,
            UnsupportedTIFFTags
        }
    }
}
