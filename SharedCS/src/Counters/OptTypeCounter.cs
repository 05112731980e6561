/*
 * Keeps running file counts and byte totals for one file type, split into optimizable and skipped
 * parts, along with a reclaimed-bytes figure. The estimate pass calls UpdateEstimate, which
 * derives reclaimed bytes from the optimizable total and the percentage given at construction. The
 * optimize pass calls UpdateOptSuccess or UpdateOptFailure, which add actual savings or skipped
 * bytes instead. All three update paths write the same fields.
 */
using System;

namespace SharedCS.Counters
{
    //This counter is for directory with optimization ability
    public class OptTypeCounter : IOptTypeCounter
    {
        //Estimate only update
        public void UpdateEstimate(ulong fileSize, bool isOptimizable = true)
        {
            _numberOfFiles++;
            _fileSize += fileSize;
            if (!isOptimizable)
            {
                _skippedFileSize += fileSize;
                _numberOfSkippedFiles++;
            }
            // Recomputed from the running totals on every call, so it replaces the previous value
            // rather than adding to it. Example: 66 percent with 1000 bytes total and 200 skipped
            // gives (800 × 66) / 100 = 528, and integer division drops any remainder.
            _reclaimedFileSize = ((_fileSize - _skippedFileSize) * ((ulong)_percentageReduction)) / 100;
        }

        public void UpdateOptSuccess(ulong fileSize, ulong optFileSize)
        {
            _numberOfFiles++;
            _fileSize += fileSize;
            // Adds the actual saving, fileSize minus optFileSize. The percentage is not used here,
            // and the file counts as optimizable.
            _reclaimedFileSize += fileSize - optFileSize;
        }

        public void UpdateOptFailure(ulong fileSize)
        {
            _numberOfFiles++;
            _fileSize += fileSize;
            _skippedFileSize += fileSize;
            _numberOfSkippedFiles++;
        }

        /// <summary>
        /// percentageReduction defaults to 0, which makes every reclaim figure from UpdateEstimate
        /// 0.
        /// </summary>
        public OptTypeCounter(String typeName, int percentageReduction = 0)
        {
            _typeName = typeName;
            _percentageReduction = percentageReduction;
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        public long TotalFileCount
        {
            get { return _numberOfFiles; }
        }

        public UInt64 TotalFileSize
        {
            get { return _fileSize; }
        }

        public UInt64 TotalOptimizableFileSize
        {
            // Derived rather than stored: TotalFileSize minus skipped bytes, for example 1000 −
            // 200 = 800.
            get { return _fileSize - _skippedFileSize; }
        }

        public Int64 TotalOptimizableFileCount
        {
            get { return _numberOfFiles - _numberOfSkippedFiles; }
        }

        public UInt64 Reclaimed
        {
            get { return _reclaimedFileSize; }
        }

        public UInt64 TotalSkippedFileSize
        {
            get { return _skippedFileSize; }
        }

        public Int64 TotalSkippedFileCount
        {
            get { return _numberOfSkippedFiles; }
        }

        private string _typeName;
        private long _numberOfFiles;
        private UInt64 _fileSize;
        private UInt64 _reclaimedFileSize;
        private UInt64 _skippedFileSize;
        private Int64 _numberOfSkippedFiles;
        private int _percentageReduction;
    }
}
