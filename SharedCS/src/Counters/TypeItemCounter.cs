/*
 * Accumulates totals for one named item type: item count, summed item size, attachment count and
 * summed attachment size. Totals start at zero or from the values passed to the second
 * constructor, and each Update adds one item together with its attachments.
 */
namespace SharedCS.Counters
{
    public class TypeItemCounter : ITypeItemCounter
    {
        private string _typename;
        private long _itemCount;
        private long _numberOfAttachments;
        private ulong _itemFileSize;
        private ulong _attachmentFileSize;

        public TypeItemCounter(string typeName)
        {
            _typename = typeName;
        }

        /// <summary>
        /// Seeds all four totals, and later Update calls add on top of them; note the argument
        /// order is count, attachment count, size, then attachment size.
        /// </summary>
        public TypeItemCounter(string typename, long count, long attachmentCount, ulong fileSize, ulong attachmentSize)
        {
            _typename = typename;
            _itemCount = count;
            _numberOfAttachments = attachmentCount;
            _itemFileSize = fileSize;
            _attachmentFileSize = attachmentSize;
        }

        /// <summary>
        /// Argument order differs from the constructor: size, attachment size, then attachment
        /// count. Starting from count 2, attachments 3, size 500 and attachment size 40,
        /// Update(100, 20, 1) gives 3, 4, 600 and 60.
        /// </summary>
        public void Update(ulong fileSize, ulong attachmentFileSize, long numberOfAttachments)
        {
            _itemCount++;
            _numberOfAttachments += numberOfAttachments;
            _itemFileSize += fileSize;
            _attachmentFileSize += attachmentFileSize;
        }

        public string TypeName
        {
            get { return _typename; }
        }

        /// <summary>
        /// Item size only; attachment bytes are kept apart in AttachmentSize.
        /// </summary>
        public ulong Size
        {
            get { return _itemFileSize; }
        }
        
        public long Count
        {
            get { return _itemCount; }
        }
        public long AttachmentCount
        {
            get { return _numberOfAttachments; }
        }
        public ulong AttachmentSize
        {
            get { return _attachmentFileSize; }
        }
    }
}
