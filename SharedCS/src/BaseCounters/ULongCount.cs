/*
 * Holds one unsigned running total that only grows; Increment, Add and Update all add to it, so
 * Update(5) on 3 gives 8.
 */
namespace SharedCS.BaseCounters
{
    public class ULongCount : IULongCount
    {
        private ulong _count = 0;

        public void Increment()
        {
            Add(1);
        }

        public void Add(ulong count)
        {
            _count += count;
        }

        public ulong Total
        {
            get
            {
                return _count;
            }
        }
        
        public void Update(ulong count)
        {
            _count += count;
        }
    }
}
