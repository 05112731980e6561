/*
 * Passes its connection and custom counters unchanged to the StorageImpl base constructor.
 */
namespace SharedCS.Scanner.Model {
    public class InMemoryStorageDB : StorageImpl {
        public InMemoryStorageDB(DBConnection connection, ICustomCounters customCounters) : base(connection, customCounters) {}
    }
}
