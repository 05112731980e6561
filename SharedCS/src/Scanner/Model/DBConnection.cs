/*
 * Opens a SQLite connection as soon as it is constructed, and exposes that connection with a lock
 * object that callers can share to serialize their use of it.
 */
using System.Data;
using System.Data.SQLite;

namespace SharedCS.Scanner.Model {
    public class DBConnection {
        private SQLiteConnection _conn;
        private readonly object _lockObj = new object();
        public object LockObj {
            get { return _lockObj; }
        }

        public SQLiteConnection Connection {
            get { return _conn; }
        }

        public DBConnection(string connectionString) {
            _conn = new SQLiteConnection(connectionString);
            _conn.Open();
        }
    }
}
