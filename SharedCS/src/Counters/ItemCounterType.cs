/*
 * Names the item outcome categories that are counted separately from files. Members start at 1,
 * and their ToString names serve as dictionary keys.
 */
namespace SharedCS.Counters
{
    public class ItemCounterType
    {
        public enum Type
        {
            itemsIgnored = 1,
            itemsUnread,
            itemsNotWithinDateLimit,
            itemsAlreadyOptimised,
            itemsCandidate,
            itemsError
        }
    }
}
