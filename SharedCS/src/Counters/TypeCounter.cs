/*
 * Accumulates, for one named file type, how many files were seen and their summed size; each
 * Update counts one file, so Update(100) then Update(50) gives 2 files and a size of 150.
 */
namespace SharedCS.Counters
{
    public class TypeCounter : ITypeCounter
    {
        private string _typeName;
        private long _numberOfFiles;
        private ulong _fileSize;

        public TypeCounter(string typeName)
        {
            _typeName = typeName;
        }

        public void Update(ulong fileSize)
        {
            _numberOfFiles++;
            _fileSize += fileSize;
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        public long TotalFileCount
        {
            get { return _numberOfFiles; }
        }

        public ulong TotalFileSize
        {
            get { return _fileSize; }
        }
    }
}
