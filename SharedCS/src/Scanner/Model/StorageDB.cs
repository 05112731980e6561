/*
 * StorageImpl variant, adding no behaviour, that StorageFactory builds over the on-disk database.
 */
using SharedCS;

namespace SharedCS.Scanner.Model
{
  public class StorageDB : StorageImpl
  {
    public StorageDB(DBConnection connection, ICustomCounters counters) : base(connection, counters)
    {

    }
  }
}
