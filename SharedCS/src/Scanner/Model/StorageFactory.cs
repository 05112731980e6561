/*
 * Builds a candidate-file storage for a chosen StorageType: a SQLite file beside the running
 * assembly, a private in-memory SQLite database, or plain in-memory storage, each given the
 * caller's counters.
 */
using System;
using System.Reflection;
using System.IO;

namespace SharedCS.Scanner.Model
{
  public class StorageFactory
  {
    public enum StorageType
    {
      InMemoryDB = 0,
      DB,
      InMemory,
    }

    public IStorageCandidateFileAccessor CreateStorage(StorageType storage, ICustomCounters counters)
    {
      switch (storage) 
      {
        case StorageType.DB:
          return new StorageDB(new DBConnection(GetConnectionString()), counters);
        case StorageType.InMemory:
          return new InMemoryStorage(counters);
        case StorageType.InMemoryDB:
          // A :memory: source gives each connection its own fresh database, which is lost when
          // that connection closes.
          return new InMemoryStorageDB(new DBConnection("data source = :memory:;Version=3;foreign keys=True"), counters);
        // Any value outside the three named members yields null, so callers must check the result.
        default:
          return null;
      }
    }

    string GetConnectionString()
    {
      string assemblyLocation = Assembly.GetExecutingAssembly().Location;
      string dbPath = Path.Combine(Path.GetDirectoryName(assemblyLocation), "NXPScannerOptimizer.db");
      return "Data Source=" + dbPath + ";Version=3;foreign keys=True";
    }
  }
}
