/*
 * Keeps a named pair of running totals, file count and summed file size, in a dictionary of
 * ULongCount objects keyed by the string names of a private enum. AddFileSize counts one file and
 * adds its size, while UpdateFileCount and UpdateFileSize each add to one total alone. Clear swaps
 * in a fresh dictionary of zeroed counters.
 */
using System.Collections.Generic;

namespace SharedCS.BaseCounters
{
    public class FileCounters : IFileCounters
    {
        readonly string _name;
        /// <summary>
        /// Keys are CountType names as strings; CreateCounters adds both entries, so the indexer
        /// lookups below find them.
        /// </summary>
        Dictionary<string, IULongCount> _counts = null;

        public FileCounters(string name)
        {
            _counts = CreateCounters();
            _name = name;
        }

        private enum CountType
        {
            NumberOfFiles,
            TotalFileSize,
            MaxCountType = TotalFileSize

        };

        public string Name
        {
            get { return _name; }
        }

        public ulong TotalFileCount
        {
            get
            {
                return _counts[CountType.NumberOfFiles.ToString()].Total;
            }
        }

        public ulong TotalFileSize
        {
            get
            {
                return _counts[CountType.TotalFileSize.ToString()].Total;
            }
        }

        public void Clear()
        {
            // Replaces the whole dictionary instead of zeroing each counter, so earlier ULongCount
            // objects are left with their old totals.
            _counts = CreateCounters();
        }

        public void AddFileSize(ulong size)
        {
            _counts[CountType.NumberOfFiles.ToString()].Increment();
            // Counts one file and adds its size to both totals: AddFileSize(300) twice gives a
            // count of 2 and a size of 600.
            _counts[CountType.TotalFileSize.ToString()].Add(size);
        }

        Dictionary<string, IULongCount> CreateCounters()
        {
            return new Dictionary<string, IULongCount>()
            {
                { CountType.NumberOfFiles.ToString(), new ULongCount() },
                { CountType.TotalFileSize.ToString(), new ULongCount() }
            };
        }

        public void UpdateFileCount(ulong count)
        {
            // Update adds to the total rather than replacing it: UpdateFileCount(5) after two
            // AddFileSize calls gives 7.
            _counts[CountType.NumberOfFiles.ToString()].Update(count);
        }

        public void UpdateFileSize(ulong size)
        {
            _counts[CountType.TotalFileSize.ToString()].Update(size);
        }
    }
}
