/*
 * Keeps the state of a file scan and a later optimization pass in a SQLite database reached
 * through a shared DBConnection, and most methods take the connection's LockObj. A scan feeds
 * Update, which in one transaction moves the directory stack, inserts candidate file rows with
 * deduplicated paths, and adds to per-run counter totals. Processing then pulls rows with
 * GetNextCandidateFile and records outcomes with the two SetCandidateFile methods. StartNewRun
 * creates the job row that many queries pick up through the highest Jobs id, and it copies the
 * saved folders, extensions and settings into per-job tables. Progress, logging and CSV dumps read
 * the same tables back.
 */
using SharedCS.BaseCounters;
using SharedCS.FileTypes;
using SharedCS.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SharedCS.Scanner.Model
{
    /// <summary>
    /// Table creation runs in the constructor, in Update and in Clear, so an instance works on a
    /// new database file as well as an existing one. Besides the connection and the counter lookup,
    /// _stackSize is the only state held in memory, and it must equal the row count of
    /// ScanDirectoryStack for PushDB, PopDB and PeekDB to address the right row.
    /// </summary>
    public class StorageImpl : IStorageCandidateFileAccessor
    {
        #region private members

        // CustomCounters used to translate numeric strings into text representations
        ICustomCounters _customCounters;
        /// <summary>
        /// Every query here runs on this connection while holding its LockObj. C# locks are
        /// re-entrant on the same thread, so helpers that lock again while a caller already holds
        /// the lock do not block.
        /// </summary>
        private DBConnection _db;

        // Cache the number of rows in the Directory Scan Stack. This eliminates 10s of thousands of queries
        // on very large data sets. This will have to be updated every time we add to or pop the directory scan stack
        private ulong _stackSize = 0;

        #region createTableStatements
        /// <summary>
        /// idx is set explicitly by PushDB instead of being left to SQLite, so the row with the
        /// highest idx is the stack top that PeekDB reads and PopDB removes.
        /// </summary>
        private string createTableScanDirectoryStack = "CREATE TABLE IF NOT EXISTS ScanDirectoryStack (" + // Directories to scan in a stack (LIFO)
    "idx INTEGER PRIMARY KEY, " + // order in table. Lower value means was added first
    "path TEXT NOT NULL)"; // the full path to the directory


        /// <summary>
        /// AddCandidateFiles looks a path up before inserting it, so each distinct full path is
        /// stored once and CandidateFileVector refers to it by path_id. The table itself has no
        /// unique constraint on path.
        /// </summary>
        private string createTablePaths = "CREATE TABLE IF NOT EXISTS Paths (" + // A lookup table to store the files paths
        "id INTEGER PRIMARY KEY," +
        "path TEXT NOT NULL DEFAULT \"\")";


        /// <summary>
        /// Holds one row per file reported by a scan. AddCandidateFiles fills run_id, size_before,
        /// selected_folder_id, path_id, filtered_state and process_status.
        /// SetCandidateFileProcessState later writes process_status and the start time, and
        /// SetCandidateFileProcessedResult writes opt_status, after_size and the end time. The date
        /// defaults use the same text layout as the "u" format those setters write.
        /// </summary>
        private string createTableCandidateFileVector = "CREATE TABLE IF NOT EXISTS CandidateFileVector (" + // This table holds results for scanning for files and saving the optimized output
        "id INTEGER PRIMARY KEY," +
        "run_id INTEGER NOT NULL, " + // id of the Job from the Jobs table
        "size_before INTEGER NOT NULL," + // num of bytes in the file before optimizing
        "selected_folder_id INTEGER NOT NULL, " + // The Root Folder the file was found under
        "path_id INTEGER NOT NULL," + // The path to the file
        "filtered_state INTEGER NOT NULL DEFAULT 0," + // The filter result returned by the scanner
        "process_status INTEGER NOT NULL DEFAULT 0, " + // From ProcessState: whether the file has already been processed
        "opt_status INTEGER NOT NULL DEFAULT 0," + // (0 - success), otherwise the counter value of the error
        "after_size INTEGER NOT NULL DEFAULT 0," + // num of bytes for the optimized file
        "file_start_datetime TEXT NOT NULL DEFAULT \"0001-01-01 00:00:00Z\"," + // Time the optimization of the file started
        "file_end_datetime TEXT NOT NULL DEFAULT \"0001-01-01 00:00:00Z\"," + // Time the optimization of the file finished
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)," +
        "FOREIGN KEY (selected_folder_id) REFERENCES SelectedRootFolders(id)," +
        "FOREIGN KEY (path_id) REFERENCES Paths(id))";


        /// <summary>
        /// Maps each counter name, taken from IFileCounters.Name, to an id. UpdateFileCounters adds
        /// a name the first time it sees it, and FileCounter rows refer to it by type_id.
        /// </summary>
        private string createTableFileCounterType = "CREATE TABLE IF NOT EXISTS FileCounterType (" +
        "id INTEGER PRIMARY KEY, " +
        "type TEXT NOT NULL)";


        /// <summary>
        /// Holds one running total per counter type and run. UpdateFileCounters creates a zero row
        /// when none exists and then adds each batch's file count and size to it.
        /// </summary>
        private string createTableFileCounter = "CREATE TABLE IF NOT EXISTS FileCounter (" +
        "id INTEGER PRIMARY KEY," +
        "type_id INTEGER NON NULL," +
        "run_id INTEGER NON NULL, " +
        "num_of_file INTEGER NOT NULL, " +
        "total_file_size INTEGER NOT NULL," +
        "FOREIGN KEY (type_id) REFERENCES FileCounterType(id)," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id))";

        /// <summary>
        /// The RootIncludedLocations setter rewrites it as a whole. StartNewRun copies its paths
        /// into SelectedRootFolders and links them to the new job.
        /// </summary>
        private string createTableRootIncludedLocations = "CREATE TABLE IF NOT EXISTS RootIncludedLocations (" + // Lists of all folders the user wants to search
        "id INTEGER PRIMARY KEY, " +
        "path TEXT NOT NULL" +
       ")";

        /// <summary>
        /// The ExcludedLocations setter rewrites it as a whole, and StartNewRun copies its paths
        /// into SelectedExcludedFolders for the new job.
        /// </summary>
        private string createTableExcludedLocations = "CREATE TABLE IF NOT EXISTS ExcludedLocations (" + // Lists of all folders the user doesn't want to search
        "id INTEGER PRIMARY KEY, " +
        "path TEXT NOT NULL" +
       ")";


        /// <summary>
        /// id is not a key here. It holds the FileTypeCategory value, so several extensions can
        /// share one id, and the setter clears the table before inserting.
        /// </summary>
        private string createTableSelectedExtensions = "CREATE TABLE IF NOT EXISTS SelectedExtensions (" + // Stores a list of selected extension in the UI
       "id INTEGER," + // The type of extension
       "extension TEXT NOT NULL" +
     ")";

        /// <summary>
        /// There is no key on name. SetSetting and the IncludeReadOnlyFiles setter keep one row per
        /// name by checking for it before choosing UPDATE or INSERT. Values are text, and booleans
        /// are stored as "true" or "false".
        /// </summary>
        private string createTableSettings = "CREATE TABLE IF NOT EXISTS Settings (" + // Stores options like IncludeReadOnlyFiles
        "name TEXT NOT NULL," +
        "value TEXT NOT NULL" +
      ")";

        /// <summary>
        /// StartNewRun adds one row per run with a null id, so SQLite assigns the next rowid.
        /// GetLatestJobId takes MAX(id) as the current run, which makes the newest job the one that
        /// most per-run queries report on.
        /// </summary>
        private string createTableJobs = "CREATE TABLE IF NOT EXISTS Jobs (" +
        "id INTEGER PRIMARY KEY," +
        "start_datetime TEXT NOT NULL DEFAULT \"0001-01-01 00:00:00Z\"," +
        "end_datetime TEXT NOT NULL DEFAULT \"0001-01-01 00:00:00Z\"," +
        "job_status INTEGER NOT NULL DEFAULT 0" +
      ")";

        /// <summary>
        /// Holds included root paths deduplicated across runs. StartNewRun reuses an existing id
        /// when the path is already present, and AddCandidateFiles matches file paths against the
        /// rows linked to the current job.
        /// </summary>
        private string createTableSelectedRootFolders = "CREATE TABLE IF NOT EXISTS SelectedRootFolders (" +
        "id INTEGER PRIMARY KEY," +
        "PATH TEXT NOT NULL" +
      ")";

        /// <summary>
        /// Filled by StartNewRun, which reuses an existing id for a path already present, in the
        /// same way as for SelectedRootFolders.
        /// </summary>
        private string createTableSelectedExcludedFolders = "CREATE TABLE IF NOT EXISTS SelectedExcludedFolders (" +
        "id INTEGER PRIMARY KEY," +
        "PATH TEXT NOT NULL" +
      ")";

        private string createTableJobEventNames = "CREATE TABLE IF NOT EXISTS JobEventNames (" + // Named job events
       "id INTEGER PRIMARY KEY," +
       "event_name TEXT NON NULL" +
     ")";

        private string createTableJobEvents = "CREATE TABLE IF NOT EXISTS JobEvents (" + // This records named events along with a timestamp for each Job
       "id INTEGER PRIMARY KEY," +
       "run_id INTEGER NON NULL," +
       "event_id INTEGER NON NULL," +
       "event_datetime TEXT NON NULL DEFAULT \"0001-01-01 00:00:00Z\"," +
       "FOREIGN KEY (run_id) REFERENCES Jobs(id)," +
       "FOREIGN KEY (event_id) REFERENCES JobEventNames(id)" +
     ")";


        // Two-way join tables
        private string createTableJobs_SelectedRootFolders = "CREATE TABLE IF NOT EXISTS Jobs_SelectedRootFolders(" +
        "run_id INTEGER NOT NULL," +
        "selected_folder_id INTEGER NOT NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)," +
        "FOREIGN KEY (selected_folder_id) REFERENCES SelectedRootFolders(id)," +
        "PRIMARY KEY (run_id, selected_folder_id)" +
      ")";

        /// <summary>
        /// The composite primary key allows each excluded folder to be linked to a given job only
        /// once. StartNewRun fills it from the folder ids it collected.
        /// </summary>
        private string createTableJobs_SelectedExcludedFolders = "CREATE TABLE IF NOT EXISTS Jobs_SelectedExcludedFolders(" +
        "run_id INTEGER NOT NULL," +
        "excluded_folder_id INTEGER NOT NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)," +
        "FOREIGN KEY (excluded_folder_id) REFERENCES SelectedExcludedFolders(id)," +
        "PRIMARY KEY (run_id, excluded_folder_id)" +
      ")";

        /// <summary>
        /// Within this class it is only read, by FatalExceptionThrown, which reports true when the
        /// latest job has any row here.
        /// </summary>
        private string createTableJobUnhandledErrors = "CREATE TABLE IF NOT EXISTS JobUnhandledErrors(" +
        "id INTEGER PRIMARY KEY," +
        "run_id INTEGER NON NULL," +
        "error_datetime TEXT NON NULL DEFAULT \"0001-01-01 00:00:00Z\"," +
        "error_description TEXT NON NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)" +
      ")";

        private string createTableJobHandledErrors = "CREATE TABLE IF NOT EXISTS JobHandledErrors(" +
        "id INTEGER PRIMARY KEY," +
        "run_id INTERGER NON NULL," +
        "path TEXT NOT NULL DEFAULT \"\"," +
        "error_description TEXT NON NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)" +
      ")";

        /// <summary>
        /// StartNewRun copies SelectedExtensions into this table, so each job keeps the extension
        /// choice it ran with even after the selection changes.
        /// </summary>
        private string createTableJobExtensions = "CREATE TABLE IF NOT EXISTS JobExtensions(" +
        "id INTEGER PRIMARY KEY," +
        "run_id INTEGER NON NULL," +
        "category_type INTEGER NON NULL," +
        "extension TEXT NOT NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)" +
      ")";

        /// <summary>
        /// StartNewRun copies every Settings row into this table under the new job's id, so the job
        /// keeps a snapshot of the settings it started with.
        /// </summary>
        private string createTableJobSettings = "CREATE TABLE IF NOT EXISTS JobSettings(" +
        "id INTEGER PRIMARY KEY," +
        "run_id INTEGER NON NULL," +
        "name TEXT NON NULL," +
        "value TEXT NON NULL," +
        "FOREIGN KEY (run_id) REFERENCES Jobs(id)" +
      ")";
        #endregion //createTableStatements

        #endregion //private members

        #region helper functions {
        // Updates the Directory Stack in the DB with the contents of the Stack.
        private void UpdateDirectoryStack(Stack<string> stack)
        {
            // The row count is re-read first so that _stackSize matches the table before PopDB and
            // PushDB compute idx values from it.
            lock (_db.LockObj)
            {
                _stackSize = GetStackCountDB();

                // The top row of the table is removed before the new entries are appended.
                // Afterward the table holds its previous contents minus that top row, followed by
                // the passed stack.
                string poppedPath = PopDB();
                if (poppedPath != null)
                {
                    NXLogger.LogDebug($"Directory popped from ScanDirectoryStack is : {poppedPath}");
                }
                else
                {
                    NXLogger.LogDebug("ScanDirectoryStack is empty - nothing to pop");
                }

                // Reverse the stack so the directories are pushed to the DB in their original order
                Stack<string> revStack = new Stack<string>();

                // Popping every element drains the caller's Stack, so it is empty when this method
                // returns. Example: a stack built by pushing A, B and C pops C, B and A into
                // revStack, whose top is then A.
                for (int i = stack.Count; 0 < i; i--)
                {
                    revStack.Push(stack.Pop());
                }

                stack = revStack;

                // Enumerating a Stack goes from top to bottom, so revStack yields A, B, C. PushDB
                // gives C the highest idx, which makes C the next directory PopDB and PeekDB see,
                // the same top as in the caller's stack.
                foreach (string dir in stack)
                {
                    PushDB(dir);
                }
            }
        }

        // Updates the Candidate File Vector in the DB with the contents of the Vector
        private ulong UpdateCandidateFileVector(List<ScannedFileStatus> candidateFileList)
        {
            // Both debug lines count the latest run's rows that are not yet Processed. The return
            // value is the number of rows in this batch that passed the filter, as counted by
            // AddCandidateFiles.
            lock (_db.LockObj)
            {
                NXLogger.LogDebug($"StorageImpl candidate files count before update: {GetCandidateFileCountDB()}");
                ulong filesSelected = AddCandidateFiles(candidateFileList);
                NXLogger.LogDebug($"StorageImpl candidate files count after update: {GetCandidateFileCountDB()}");
                return filesSelected;
            }
        }

        // Updates the File Counters in the DB with the contents of the Counter Dictionary
        private void UpdateFileCounters(Dictionary<string, IFileCounters> counters)
        {
            // Totals go to the row for the highest job id. With no job row, job_id is 0 and the
            // counter rows are written with run_id 0.
            lock (_db.LockObj)
            {
                // Get the Job id
                ulong job_id = GetLatestJobId();
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    foreach (KeyValuePair<string, IFileCounters> kvp in counters)
                    {
                        // See if the File Counter type has an id in the database

                        cmd.CommandText = "SELECT id from FileCounterType WHERE type = @type";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type", kvp.Value.Name);
                        // ExecuteScalar gives null when no row matches, and Convert.ToUInt64 turns
                        // null into 0. Because SQLite-assigned ids start at 1, 0 means the name is
                        // not registered yet.
                        ulong type_id = Convert.ToUInt64(cmd.ExecuteScalar());

                        // Insert the File Counter Type, if it doesn't exist
                        bool fileTypeInserted = false;
                        if (type_id == 0)
                        {
                            // A null id lets SQLite assign the rowid. The SELECT that follows
                            // reads that id back by name.
                            cmd.CommandText = "INSERT OR REPLACE INTO FileCounterType (id, type) VALUES (@id, @type)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type", kvp.Value.Name);
                            cmd.ExecuteNonQuery();

                            fileTypeInserted = true;
                        }

                        // Get the File Counter Type id
                        cmd.CommandText = "SELECT id from FileCounterType WHERE type = @type";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type", kvp.Value.Name);
                        type_id = Convert.ToUInt64(cmd.ExecuteScalar());

                        // This counts the rows of this type for the run. Zero means no counter row
                        // of this type has been written for this run yet.
                        cmd.CommandText = "SELECT COUNT(1) FROM FileCounter WHERE run_id = @run_id AND type_id = @type_id";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type_id", type_id);
                        ulong rowCount = Convert.ToUInt64(cmd.ExecuteScalar());

                        // If either the FileCounter type was inserted and/or there are no rows in FileCounter (for this run) 
                        // Add each type 
                        bool fileCounterEmpty = rowCount == 0;
                        if (fileTypeInserted || fileCounterEmpty)
                        {
                            // Insert into the File Counter
                            cmd.CommandText = "INSERT INTO FileCounter (id, type_id, run_id, num_of_file, total_file_size) VALUES (@id, @type_id, @run_id, @num_of_file, @total_file_size)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type_id", type_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@num_of_file", 0);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@total_file_size", 0);
                            cmd.ExecuteNonQuery();
                        }

                        // Update the FileCounter
                        cmd.CommandText = "UPDATE FileCounter SET num_of_file=num_of_file + @num_of_file, total_file_size=total_file_size + @total_file_size WHERE type_id = @type_id AND run_id = @run_id";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type_id", type_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@num_of_file", kvp.Value.TotalFileCount);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@total_file_size", kvp.Value.TotalFileSize);
                        // The UPDATE adds to the stored totals instead of replacing them, so each
                        // Update call adds its own batch. Example: a first batch of 5 files and
                        // 2000 bytes leaves 5 and 2000, and a second batch of 3 files and 500
                        // bytes makes it 8 and 2500.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }



        #endregion // file mgmt. helper functions

        #region IStorage Impl.

        // Constructor
        public StorageImpl(DBConnection connection, ICustomCounters counters)
        {
            _db = connection;
            _customCounters = counters;


            lock (_db.LockObj)
            {
                // Runs before anything reads a table, so a new database file gets the full schema.
                // Existing tables and their rows are left as they are.
                CreateTablesIfNotExist();

                // if this was starting from an existing scan we'll need to load 
                // the correct stack count to proceed correctly
                _stackSize = GetStackCountDB();
            }
        }

        #region Protected atomic update method
        /// <summary>
        /// Saves all data received from the FileFinder's transaction to the database in a single transaction
        /// </summary>
        /// <param name="stack">Directory stack from Find</param>
        /// <param name="candidateFileList">List of new candidate files from this scan</param>
        /// <param name="counters">Counters from the Find</param>
        /// <returns>The number of new files found for this DB update transaction</returns>
        public ulong Update(Stack<string> stack, List<ScannedFileStatus> candidateFileList, Dictionary<string, IFileCounters> counters)
        {
            lock (_db.LockObj)
            {
                // Any missing table is created in its own committed transaction before the update
                // transaction below begins.
                CreateTablesIfNotExist();

                NXLogger.LogDebug("StorageImpl counters before update...");
                // Logs the latest job's counters as stored before this batch, so they can be
                // compared with the log written after the commit.
                LogCounters();

                ulong filesSelected = 0;

                // Use a transaction to speed things up
                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    // Replace the stack table
                    UpdateDirectoryStack(stack);

                    // Replace the ones that have changed
                    filesSelected = UpdateCandidateFileVector(candidateFileList);

                    // Replace the counter rows
                    UpdateFileCounters(counters);

                    // SQLite transactions belong to the connection, so the commands created in the
                    // three helpers all run inside this one and become visible together at this
                    // commit. If an exception is thrown before this line, the using block disposes
                    // the transaction uncommitted and it is rolled back.
                    transaction.Commit();
                }

                NXLogger.LogDebug("StorageImpl counters after update...");
                LogCounters();

                // The value counts only files whose filter result was FilterSuccess, not every row
                // inserted.
                return filesSelected;
            }
        }
        #endregion // Protected atomic update method 

        #region State check functions
        // Retrieves the next Directory in the DIrectory Stack (useful for testing)
        public string GetNextDirectory()
        {
            lock (_db.LockObj)
            {
                // Reads the row at idx _stackSize - 1 without removing it, and returns null when
                // no row has that idx.
                return PeekDB();
            }
        }

        // Returns true if there are no directories to scan in the Scan Directory Stack
        public bool IsScanFinished(bool useCache)
        {
            // The cached answer is only as current as _stackSize, which this instance sets in the
            // constructor, UpdateDirectoryStack, PushDB, PopDB and Clear. Rows written through
            // another instance or connection are seen only when useCache is false.
            lock (_db.LockObj)
            {
                // to speed things up we can use the cached count instead of hitting the database every time in a tight loop
                if (useCache)
                {
                    // if the cached count is zero we have hit the end of the directory scan stack
                    return _stackSize == 0;
                }

                // this re-queries the database on each call
                return GetStackCountDB() == 0;
            }
        }

        /// <summary>
        /// Counts the latest job's rows whose process_status is not Processed, whatever their
        /// filtered_state. Rows whose filter result is above FilterSuccess are stored as Processed
        /// by AddCandidateFiles, so they are left out. With no job, id 0 matches no rows and the
        /// count is 0.
        /// </summary>
        private ulong GetCandidateFileCountDB()
        {
            lock (_db.LockObj)
            {
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // Same query as GetLatestJobId, run inline. COALESCE turns an empty Jobs table
                    // into 0.
                    cmd.CommandText = "SELECT COALESCE(MAX(id), 0) FROM Jobs";
                    ulong job_id = Convert.ToUInt64(cmd.ExecuteScalar());

                    cmd.CommandText = "SELECT COUNT(1) FROM CandidateFileVector WHERE run_id = @run_id AND process_status <> @process_status";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                    return Convert.ToUInt64(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Also true when no job exists or the latest job has no rows yet, because the count is
        /// then 0.
        /// </summary>
        public bool AreAllCandidateFilesProcessed()
        {
            lock (_db.LockObj)
            {
                return GetCandidateFileCountDB() == 0;
            }
        }

        // Drops the directory scan stack and recreates the tables
        public void Clear()
        {
            lock (_db.LockObj)
            {
                // Reset before the drop so that IsScanFinished(true) and PushDB agree with the
                // empty table recreated below.
                _stackSize = 0;

                // Use a transaction to speed things up
                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        // Only the scan stack is dropped. Candidate rows, counters, jobs and
                        // settings stay.
                        cmd.CommandText = "DROP TABLE IF EXISTS 'ScanDirectoryStack'";
                        cmd.ExecuteNonQuery();

                        transaction.Commit();
                    }
                }

                // Recreates ScanDirectoryStack empty. Every other statement finds its table
                // already present and changes nothing.
                CreateTablesIfNotExist();
            }
        }
        #endregion // State check functions


        #region helper functions to debug
        /// <summary>
        /// Writes the latest job's candidate rows to Candidates.csv in the folder of the executing
        /// assembly, replacing any file already there.
        /// </summary>
        public void DumpCandidatesToCsv()
        {
            lock (_db.LockObj)
            {
                StreamWriter csvFile = new StreamWriter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Candidates.csv"));
                ulong job_id = GetLatestJobId();
                using (csvFile)
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        csvFile.WriteLine("id,run_id,selected_folder,path,process_status,opt_status,file_size,after_size,start_datetime,end_datetime");
                        WriteToCSV(csvFile, job_id, cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the rows of every job to the same Candidates.csv, with one header followed by
        /// each job's rows in the order the Jobs query yields the ids.
        /// </summary>
        public void DumpAllCandidatesToCsv()
        {
            lock (_db.LockObj)
            {
                StreamWriter csvFile = new StreamWriter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Candidates.csv"));

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // All ids are read and the reader is disposed before WriteToCSV reuses the
                    // same command for each job's query.
                    List<ulong> run_ids = new List<ulong>();
                    cmd.CommandText = "SELECT id FROM Jobs";
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            ulong id = Convert.ToUInt64(rdr["id"]);
                            run_ids.Add(id);
                        }
                    }

                    using (csvFile)
                    {
                        csvFile.WriteLine("id,run_id,selected_folder,path,process_status,opt_status,file_size,after_size,start_datetime,end_datetime");
                        foreach (ulong job_id in run_ids)
                        {
                            WriteToCSV(csvFile, job_id, cmd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Values are joined with commas; the folder and the path are quoted, as they may hold
        /// commas.
        /// </summary>
        private void WriteToCSV(StreamWriter sw, ulong run_id, IDbCommand cmd)
        {
            // Both joins are INNER, so a row is written only when its path_id exists in Paths and
            // its selected_folder_id exists in SelectedRootFolders. A file that AddCandidateFiles
            // could not match to a root carries selected_folder_id 0 and is left out.
            cmd.CommandText = @"SELECT CandidateFileVector.id, size_before, SelectedRootFolders.path AS selected_folder, 
                Paths.path AS path, process_status, opt_status, after_size, 
                file_start_datetime, file_end_datetime 
                FROM CandidateFileVector 
                INNER JOIN Paths ON CandidateFileVector.path_id = Paths.id 
                INNER JOIN SelectedRootFolders ON CandidateFileVector.selected_folder_id = SelectedRootFolders.id 
                WHERE run_id = @run_id";
            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", run_id);
            using (IDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    ulong id = Convert.ToUInt64(rdr["id"]);
                    ulong size = Convert.ToUInt64(rdr["size_before"]);
                    // Quotes inside the value are doubled within the surrounding quotes. Example:
                    // a path a"b is written as "a""b".
                    string selected_folder = "\"" + Convert.ToString(rdr["selected_folder"]).Replace("\"", "\"\"") + "\"";
                    string path = "\"" + Convert.ToString(rdr["path"]).Replace("\"", "\"\"") + "\"";
                    ulong process_status = Convert.ToUInt64(rdr["process_status"]);
                    ulong opt_status = Convert.ToUInt64(rdr["opt_status"]);
                    // The opt_status column receives a name, not the number, as decided by
                    // GetOptStatusName from both status values.
                    string optStatusName = GetOptStatusName(process_status, opt_status);
                    ulong after_size = Convert.ToUInt64(rdr["after_size"]);
                    // The date texts are written unquoted. In the "u" layout and the column
                    // defaults they contain no comma.
                    string file_start_datetime = Convert.ToString(rdr["file_start_datetime"]);
                    string file_end_datetime = Convert.ToString(rdr["file_end_datetime"]);
                    sw.WriteLine(id.ToString() + ',' + run_id.ToString() + ',' + selected_folder + ',' + path + ',' + process_status.ToString() + ',' + optStatusName + ',' 
                        + size.ToString() + ',' + after_size.ToString() + ',' + file_start_datetime + ',' + file_end_datetime);
                }
            }
        }

        /// <summary>
        /// Writes the latest job's FileCounter rows to Counters.csv beside the executing assembly,
        /// replacing any file already there.
        /// </summary>
        public void DumpCountersToCSV()
        {
            lock (_db.LockObj)
            {
                StreamWriter csvFile = new StreamWriter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Counters.csv"));

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    ulong job_id = GetLatestJobId();
                    cmd.CommandText = "SELECT * FROM FileCounter WHERE run_id = @run_id";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);

                    using (csvFile)
                    {
                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            csvFile.WriteLine("id,num_of_file,total_file_size");
                            while (rdr.Read())
                            {
                                // The id column holds type_id, the key that
                                // DumpFileCounterTypesToCSV lists next to each counter name, not
                                // the FileCounter row id.
                                ulong id = Convert.ToUInt64(rdr["type_id"]);
                                ulong num_of_file = Convert.ToUInt64(rdr["num_of_file"]);
                                ulong total_file_size = Convert.ToUInt64(rdr["total_file_size"]);
                                csvFile.WriteLine(id.ToString() + ',' + num_of_file.ToString() + ',' + total_file_size.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists every FileCounterType id with its name in CounterTypes.csv. The output is not
        /// limited to one job, because counter types are shared by all runs.
        /// </summary>
        public void DumpFileCounterTypesToCSV()
        {
            lock (_db.LockObj)
            {
                StreamWriter csvFile = new StreamWriter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"CounterTypes.csv"));

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM FileCounterType";
                    using (csvFile)
                    {
                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            csvFile.WriteLine("id,type");
                            while (rdr.Read())
                            {
                                ulong id = Convert.ToUInt64(rdr["id"]);
                                string type = Convert.ToString(rdr["type"]);
                                csvFile.WriteLine(id.ToString() + ',' + type);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion // Public IStorage Impl.

        #region private helpers
        // private member functions
        // Initializes all database tables if they don't already exist
        private void CreateTablesIfNotExist()
        {
            // All twenty statements run in one transaction, so a new database gets its full schema
            // committed at once. Because each statement uses IF NOT EXISTS, calls after the first
            // change nothing.
            lock (_db.LockObj)
            {
                // Use a transaction to speed things up
                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        cmd.CommandText = createTableJobs;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTablePaths;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableCandidateFileVector;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableScanDirectoryStack;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableFileCounterType;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableFileCounter;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableRootIncludedLocations;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableExcludedLocations;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableSelectedExtensions;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableSettings;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableSelectedRootFolders;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableSelectedExcludedFolders;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobEventNames;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobEvents;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobUnhandledErrors;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobHandledErrors;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobs_SelectedRootFolders;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobs_SelectedExcludedFolders;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobExtensions;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = createTableJobSettings;
                        cmd.ExecuteNonQuery();

                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one CandidateFileVector row per scanned file for the latest job and returns how
        /// many of them passed the filter. Example: a batch of four files with statuses
        /// FilterSuccess, FilterSuccess, one above it and one below it inserts four rows and
        /// returns 2.
        /// </summary>
        private ulong AddCandidateFiles(List<ScannedFileStatus> files)
        {
            lock (_db.LockObj)
            {
                ulong candidateFileCount = 0;
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // Get the Latest Job Id to add the stack for
                    ulong jobId = GetLatestJobId();

                    // Get the original root locations for this jobId
                    // these will be matched against the file paths found during file selection
                    // this allows us to detect which root location a results file was found under
                    Dictionary<string, ulong> rootLocations = new Dictionary<string, ulong>();
                    // Only the roots linked to the current job in Jobs_SelectedRootFolders are
                    // considered. They are keyed by path for the sub-path test below, and a path
                    // listed twice keeps a single entry.
                    cmd.CommandText = @"SELECT s.id AS id, s.path AS path 
            FROM Jobs_SelectedRootFolders js 
            INNER JOIN SelectedRootFolders s ON s.id = js.selected_folder_id 
            WHERE js.run_id = @run_id";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", jobId);
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            ulong id = Convert.ToUInt64(rdr["id"]);
                            string path = Convert.ToString(rdr["path"]);
                            rootLocations[path] = id;
                        }
                    }

                    foreach (ScannedFileStatus fileStatus in files)
                    {
                        // Find out which root location this file is under
                        string filePath = fileStatus.NXFileInfo.FullName;
                        bool rootLocationFound = false;
                        ulong rootLocationId = 0;
                        string rootLocationPath = null;
                        // The first root for which IsSubPathOf holds wins and ends the search.
                        // When no root matches, rootLocationId stays 0 and the row is still
                        // inserted with that value.
                        foreach (KeyValuePair<string, ulong> rootLocation in rootLocations)
                        {
                            rootLocationPath = rootLocation.Key;
                            if (filePath.IsSubPathOf(rootLocationPath))
                            {
                                rootLocationFound = true;
                                rootLocationId = rootLocation.Value;
                                break;
                            }
                        }

                        if (rootLocationFound)
                        {
                            NXLogger.LogDebug($"Root Location: ({rootLocationId}){rootLocationPath}, path: {filePath}");
                        }
                        else
                        {
                            NXLogger.LogDebug($"Error: Could not find Root Location for path: {filePath}");
                        }


                        // See if we have a path_id for this file from the Path table
                        cmd.CommandText = "SELECT id from Paths WHERE path = @path";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", filePath);
                        // Convert.ToUInt64 of a null scalar is 0, which marks a path not stored
                        // yet. Each distinct path therefore gets one Paths row that is reused
                        // across files and runs.
                        ulong path_id = Convert.ToUInt64(cmd.ExecuteScalar());

                        // if we don't have one, then add one
                        if (path_id == 0)
                        {
                            cmd.CommandText = "INSERT OR REPLACE INTO Paths (id, path) VALUES (@id, @path)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", filePath);
                            cmd.ExecuteNonQuery();

                            // Get the new path id
                            cmd.CommandText = "SELECT id from Paths WHERE path = @path";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", filePath);
                            path_id = Convert.ToUInt64(cmd.ExecuteScalar());
                        }


                        // opt_status, after_size and both date columns keep their column defaults
                        // until the processing setters change them.
                        cmd.CommandText = @"INSERT INTO CandidateFileVector (run_id, size_before, selected_folder_id, path_id, filtered_state, process_status) 
              VALUES (@run_id, @size_before, @selected_folder_id, @path_id, @filtered_state, @process_status)";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", jobId);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@size_before", fileStatus.NXFileInfo.FileSize);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@selected_folder_id", rootLocationId);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path_id", path_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", fileStatus.Status);
                        // Any filtered_state above FilterSuccess is stored as Processed, so
                        // GetNextCandidateFile never hands it out. FilterSuccess and values below
                        // it are stored as Unprocessed, but only FilterSuccess rows are selected
                        // for processing.
                        int processed = fileStatus.Status > (long)FileCounterGroups.Groups.FilterSuccess ? (int)ProcessState.Processed : (int)ProcessState.Unprocessed;
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", processed);
                        cmd.ExecuteNonQuery();

                        // The test is equality, so statuses below FilterSuccess are neither
                        // counted here nor marked Processed.
                        if ((long)FileCounterGroups.Groups.FilterSuccess == fileStatus.Status)
                        {
                            ++candidateFileCount; // because the filter succeeded the file was selected, so increase this count
                        }
                    }
                }

                return candidateFileCount;
            }
        }

        // Gets the current number of row in the DirectoryScanStack table
        private ulong GetStackCountDB()
        {
            // Queries the table directly. It resyncs _stackSize in the constructor and
            // UpdateDirectoryStack and answers IsScanFinished when the cache is not used.
            lock (_db.LockObj)
            {
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(1) FROM ScanDirectoryStack";
                    return Convert.ToUInt64(cmd.ExecuteScalar());
                }
            }
        }

        // Adds a Directory path to the end of the Directory Stack table
        private void PushDB(string path)
        {
            lock (_db.LockObj)
            {
                // Add to the end of the stack
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // idx is the current _stackSize, so the new row goes one above the current
                    // top. The count is incremented only after the insert has returned.
                    cmd.CommandText = "INSERT INTO ScanDirectoryStack (idx, path) VALUES (@idx, @path)";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@idx", _stackSize);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", path);
                    cmd.ExecuteNonQuery();

                    _stackSize++;
                }
            }
        }

        // Gets and removes the last directory in the Directory Stack table. 
        // Returns null if the Directory Stack was empty.
        private string PopDB()
        {
            lock (_db.LockObj)
            {
                string returnValue;

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // Looks up the row at the top index. When no row has that idx, the scalar is
                    // null and nothing is deleted or decremented.
                    cmd.CommandText = "SELECT path FROM ScanDirectoryStack WHERE idx = @idx";

                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@idx", _stackSize - 1);

                    object pathValue = cmd.ExecuteScalar();
                    returnValue = pathValue != null ? pathValue.ToString() : null;

                    if (returnValue != null)
                    {
                        // The @idx parameter bound for the SELECT is still on the command, so the
                        // DELETE removes exactly the row just read.
                        cmd.CommandText = "DELETE FROM ScanDirectoryStack WHERE idx = @idx";
                        cmd.ExecuteNonQuery();
                        _stackSize--;
                    }
                }

                return returnValue;
            }
        }

        // Only gets the last directory in the Directory Stack table. 
        // Returns null if the Directory Stack was empty.
        private string PeekDB()
        {
            lock (_db.LockObj)
            {
                string returnValue;

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    // Same lookup as PopDB, but the row and _stackSize are left unchanged.
                    cmd.CommandText = "SELECT path FROM ScanDirectoryStack WHERE idx = @idx";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@idx", _stackSize - 1);

                    object pathValue = cmd.ExecuteScalar();
                    returnValue = pathValue != null ? pathValue.ToString() : null;
                }

                return returnValue;
            }
        }
        #endregion // helper functions


        /// <summary>
        /// A processed row with opt_status 0 is "Success", and a processed row with any other code
        /// gets the name _customCounters returns for it. A row not yet Processed is "NotProcessed"
        /// whatever opt_status holds. Example: Processed with 0 yields Success, and Unprocessed
        /// with 0 yields NotProcessed.
        /// </summary>
        private string GetOptStatusName(ulong process_status, ulong opt_status)
        {
            string optStatusName = null;
            if ((ulong)ProcessState.Processed == process_status)
            {
                if (opt_status == 0) // success 
                {
                    optStatusName = "Success";
                }
                else
                {
                    optStatusName = _customCounters.GetName((long)opt_status, false, false);
                }
            }
            else
            {
                optStatusName = "NotProcessed";
            }
            return optStatusName;
        }

        /// <summary>
        /// Rebuilds counter totals for the latest job from the stored rows and hands them to
        /// _customCounters.LogCounters, passing both flags through unchanged. Nothing is logged
        /// when no job exists.
        /// </summary>
        public void LogCounters(bool useLogDebug = true, bool useSeparators = false)
        {
            lock (_db.LockObj)
            {
                // Get the Latest Job Id to get counters for
                ulong job_id = GetLatestJobId();
                if (job_id == 0)
                {
                    return;
                }

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    Dictionary<string, IFileCounters> counters = new Dictionary<string, IFileCounters>();



                    // #Get the result from selecting candidate files
                    cmd.CommandText = @"SELECT COUNT(1) as candidate_file_count, COALESCE(SUM(size_before), 0) as candidate_file_size FROM CandidateFileVector WHERE run_id = @run_id";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);

                    // The Candidate totals cover every row of the job, including rows whose filter
                    // result was not a success, because the query has no filtered_state condition.
                    // COALESCE makes the size 0 for a job with no rows.
                    ulong candidate_file_count = 0;
                    ulong candidate_file_size = 0;
                    using (IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (rdr.Read())
                        {
                            candidate_file_count = Convert.ToUInt64(rdr["candidate_file_count"]);
                            candidate_file_size = Convert.ToUInt64(rdr["candidate_file_size"]);
                        }
                    }


                    string candidateGroupName = FileCounterGroups.Groups.Candidate.ToString();
                    counters[candidateGroupName] = new FileCounters(candidateGroupName);
                    counters[candidateGroupName].UpdateFileCount(candidate_file_count);
                    counters[candidateGroupName].UpdateFileSize(candidate_file_size);


                    //Process Result from Optimizing


                    // Get the distict errors messages
                    cmd.CommandText = @"SELECT DISTINCT opt_status FROM CandidateFileVector WHERE run_id = @run_id ORDER BY opt_status";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    // Maps each distinct opt_status of the job to its name. The map stays empty
                    // when _customCounters is null, which also keeps the loop below from calling
                    // it.
                    Dictionary<long, string> optStatusNameMap = new Dictionary<long, string>();

                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            long optStatus = Convert.ToInt64(rdr["opt_status"]);
                            if (_customCounters != null)
                            {
                                optStatusNameMap[optStatus] = _customCounters.GetName(optStatus, false, false); // the counter does a lookup for number <=> error/counter name
                            }
                        }
                    }

                    // Get the count and total file size of each distinct opt status
                    foreach (KeyValuePair<long, string> kvp in optStatusNameMap)
                    {
                        // 0 Value is not an error, but a success case it's irrelevant for our total errors displayed
                        // by the Counters subsystem we should ignore this value. We will only count the value in the candidate 
                        // counters category in the Counters log
                        //
                        // The "ReadOnlyRestoreFailedValue" is also skipped....
                        if (kvp.Key != 0 && _customCounters.ReadOnlyRestoreFailedValue() != kvp.Key)
                        {
                            // Each remaining code gets a counter keyed by its name, holding the
                            // number and total original size of the job's rows with that code.
                            // Example: three rows with code 7 and sizes 10, 20 and 30 give a
                            // counter of 3 files and 60 bytes.
                            cmd.CommandText = @"SELECT COUNT(1) as error_file_count, COALESCE(SUM(size_before), 0) as error_file_size 
                FROM CandidateFileVector WHERE run_id = @run_id AND opt_status = @opt_status";

                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", kvp.Key);

                            using (IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                            {
                                if (rdr.Read())
                                {
                                    ulong error_file_count = Convert.ToUInt64(rdr["error_file_count"]);
                                    ulong error_file_size = Convert.ToUInt64(rdr["error_file_size"]);

                                    // Two codes that resolve to the same name share one key, and
                                    // the later one replaces the earlier entry.
                                    counters[kvp.Value] = new FileCounters(kvp.Value);
                                    counters[kvp.Value].UpdateFileCount(error_file_count);
                                    counters[kvp.Value].UpdateFileSize(error_file_size);
                                }
                            }
                        }
                    }


                    //Process Optimization Counts and Size BEFORE optimizing
                    ulong optimized_file_count = 0;
                    // These totals stay 0 when _customCounters is null, because the query below
                    // needs its ReadOnlyRestoreFailedValue.
                    ulong optimized_orig_file_size = 0;
                    ulong optimized_opt_file_size = 0;

                    // Add in the sucessfully optimized files
                    if (_customCounters != null)
                    {
                        // Only processed rows that passed the filter count. Rows whose read-only restore
                        // failed still count as optimized, together with successes (opt_status 0).
                        cmd.CommandText = @"SELECT COUNT(1) as optimized_file_count, COALESCE(SUM(size_before), 0) as optimized_orig_file_size, 
            COALESCE(SUM(after_size), 0) as optimized_opt_file_size 
            FROM CandidateFileVector WHERE run_id = @run_id AND filtered_state = @filtered_state AND process_status = @process_status AND (opt_status = 0 OR opt_status = @restoreReadOnlyFailed)";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@restoreReadOnlyFailed", _customCounters.ReadOnlyRestoreFailedValue());

                        using (IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                        {
                            if (rdr.Read())
                            {
                                optimized_file_count = Convert.ToUInt64(rdr["optimized_file_count"]);
                                optimized_orig_file_size = Convert.ToUInt64(rdr["optimized_orig_file_size"]);
                                optimized_opt_file_size = Convert.ToUInt64(rdr["optimized_opt_file_size"]);
                            }
                        }
                    }
                    // Both Optimized entries share the file count. After carries the summed
                    // after_size and Before the summed size_before, so their difference is the
                    // bytes saved. Example: two files of 100 and 300 bytes optimized to 60 and 200
                    // give 2 files and 260 bytes After, and 2 files and 400 bytes Before.
                    counters["OptimizedAfterCounts"] = new FileCounters("OptimizedAfterCounts");
                    counters["OptimizedAfterCounts"].UpdateFileCount(optimized_file_count);
                    counters["OptimizedAfterCounts"].UpdateFileSize(optimized_opt_file_size);

                    // Add in the OptimizedBeforeCounts category
                    counters["OptimizedBeforeCounts"] = new FileCounters("OptimizedBeforeCounts");
                    counters["OptimizedBeforeCounts"].UpdateFileCount(optimized_file_count);
                    counters["OptimizedBeforeCounts"].UpdateFileSize(optimized_orig_file_size);


                    // #Process Filtering Results
                    cmd.CommandText = @"SELECT type, num_of_file, total_file_size 
            FROM FileCounter 
            INNER JOIN FileCounterType ON FileCounterType.id = FileCounter.type_id 
            WHERE type = @type AND run_id = @run_id";
                    // The non-candidate total comes from the FileCounter row that
                    // UpdateFileCounters keeps under the NonCandidate type name, not from
                    // CandidateFileVector.
                    string filterGroupName = FileCounterGroups.Groups.NonCandidate.ToString();
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@type", filterGroupName);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);

                    using (IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (rdr.Read())
                        {
                            string type = Convert.ToString(rdr["type"]);
                            ulong total_file_size = Convert.ToUInt64(rdr["total_file_size"]);
                            ulong num_of_file = Convert.ToUInt64(rdr["num_of_file"]);
                            counters[type] = new FileCounters(type);
                            counters[type].UpdateFileCount(num_of_file);
                            counters[type].UpdateFileSize(total_file_size);
                        }
                        else
                        {
                            // A zero entry keeps the NonCandidate category in the log even when no
                            // such counter was stored for the job.
                            counters[filterGroupName] = new FileCounters(filterGroupName);
                            counters[filterGroupName].UpdateFileCount(0);
                            counters[filterGroupName].UpdateFileSize(0);
                        }
                    }

                    // By this point counters holds the Candidate and both Optimized entries, so in
                    // practice only the null check decides whether anything is logged.
                    if (_customCounters != null && 0 < counters.Count)
                    {
                        _customCounters.LogCounters(counters, useLogDebug, useSeparators);
                    }
                }
            }
        }



        /// <summary>
        /// Returns one row that passed the filter and is not yet Processed, taken from any job
        /// because there is no run_id condition. Without ORDER BY, SQLite decides which matching
        /// row comes back. When none remains, the result has id 0, a null path and size 0.
        /// </summary>
        public CandidateFile GetNextCandidateFile()
        {
            lock (_db.LockObj)
            {
                NXLogger.LogDebug("Lock acquired in GetNextCandidateFile");
                string path = null;
                ulong id = 0;
                ulong fileSize = 0;
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = @"SELECT CandidateFileVector.id , path , size_before 
            FROM CandidateFileVector 
            INNER JOIN Paths ON CandidateFileVector.path_id = Paths.id 
            WHERE filtered_state = @filtered_state and process_status <> @process_status 
            LIMIT 1";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);

                    using (IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (rdr.Read())
                        {
                            id = Convert.ToUInt64(rdr["id"]);
                            path = Convert.ToString(rdr["path"]);
                            fileSize = Convert.ToUInt64(rdr["size_before"]);
                        }
                    }
                }
                NXLogger.LogDebug("Releasing lock in GetNextCandidateFile");
                // The row is not marked here. Until a caller changes its process_status, the same
                // row can be returned again.
                return new CandidateFile(id, path, fileSize);
            }
        }

        /// <summary>
        /// Writes the caller's state unchanged and stamps file_start_datetime. If state is
        /// Processed, the row stops being returned by GetNextCandidateFile.
        /// </summary>
        public void SetCandidateFileProcessState(ulong id, ulong state, INowProvider nowProviderStartDateTime)
        {
            lock (_db.LockObj)
            {
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "UPDATE CandidateFileVector SET process_status = @process_status, file_start_datetime = @file_start_datetime WHERE id = @id";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", state);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", id);

                    // ToUniversalTime followed by the invariant "u" format gives year-month-day
                    // hours:minutes:seconds and a trailing Z, the same layout as the column
                    // defaults. Because the fields are fixed width, sorting the text sorts the
                    // times.
                    string formattedYYYY_MM_dd_HH_MM_ss = nowProviderStartDateTime.Now.ToUniversalTime().ToString("u", DateTimeFormatInfo.InvariantInfo);

                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@file_start_datetime", formattedYYYY_MM_dd_HH_MM_ss);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Marks the row Processed and stores the result code, the optimized size and the end time
        /// in one UPDATE. GetOptStatusName and the progress queries read code 0 as success.
        /// </summary>
        public void SetCandidateFileProcessedResult(ulong id, ulong opt_status, ulong after_size, INowProvider nowProviderEndDateTime)
        {
            lock (_db.LockObj)
            {
                // Use a transaction to speed things up
                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        cmd.CommandText = @"UPDATE CandidateFileVector 
            SET process_status = @process_status, opt_status = @opt_status, 
            after_size = @after_size, file_end_datetime = @file_end_datetime 
            WHERE id = @id";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", opt_status);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@after_size", after_size);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);

                        string formattedYYYY_MM_dd_HH_MM_ss = nowProviderEndDateTime.Now.ToUniversalTime().ToString("u", DateTimeFormatInfo.InvariantInfo);

                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@file_end_datetime", formattedYYYY_MM_dd_HH_MM_ss);

                        cmd.ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows across all jobs that passed the filter and are not Processed, which are the
        /// rows GetNextCandidateFile can still return. Unlike GetCandidateFileCountDB, it is not
        /// limited to the latest job and does check filtered_state.
        /// </summary>
        public long GetCandidateFileUnproccessedCount()
        {
            lock (_db.LockObj)
            {
                long count = 0;
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(1) FROM CandidateFileVector WHERE filtered_state = @filtered_state and process_status <> @process_status";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                    count = Convert.ToInt64(cmd.ExecuteScalar());
                }
                return count;
            }

        }

        /// <summary>
        /// True when work is left anywhere. When none is left, it is true if the latest job has a
        /// processed, selected row with the user-cancelled code. Example: 0 pending rows and 2
        /// cancelled rows give true, while 0 and 0 give false.
        /// </summary>
        public bool DidRunFinishMidRun()
        {
            lock (_db.LockObj)
            {
                // A non-zero count skips the second query and leads straight to true.
                long count = GetCandidateFileUnproccessedCount();

                if (count == 0)
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        ulong opt_status = (ulong)_customCounters.UserCancelledValue();
                        ulong job_id = GetLatestJobId();
                        cmd.CommandText = "SELECT COUNT(1) FROM CandidateFileVector WHERE run_id = @run_id and filtered_state = @filtered_state and process_status = @process_status and opt_status = @opt_status";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", opt_status);
                        count = Convert.ToInt64(cmd.ExecuteScalar());
                    }
                }
                return 0 < count;
            }
        }
        /// <summary>
        /// Only the latest job is checked. With no job, run_id 0 matches no rows and the result is
        /// false.
        /// </summary>
        public bool FatalExceptionThrown()
        {
            lock (_db.LockObj)
            {
                long count = 0;
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    ulong job_id = GetLatestJobId();
                    cmd.CommandText = "SELECT COUNT(1) FROM JobUnhandledErrors WHERE run_id = @run_id";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    count = Convert.ToInt64(cmd.ExecuteScalar());
                }

                return 0 < count;
            }
        }

        /// <summary>
        /// Returns four values in fixed positions: files processed, files selected, bytes saved by
        /// the latest job, and bytes saved by all jobs together. The first three come from the
        /// latest job only.
        /// </summary>
        public List<ulong> GetProgress()
        {
            lock (_db.LockObj)
            {
                NXLogger.LogDebug("Lock acquired in GetProgress");
                List<ulong> ret = new List<ulong>();

                ulong selected = 0;
                ulong processed = 0;

                ulong job_id = GetLatestJobId();

                ulong originalBytesRead = 0;
                ulong optBytesCreated = 0;
                ulong totalOrignalBytesRead = 0;
                ulong totalOptBytesCreated = 0;

                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(1) FROM CandidateFileVector WHERE run_id = @run_id AND filtered_state = @filtered_state";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    // selected counts the latest job's rows that passed the filter, and processed
                    // counts the subset already marked Processed.
                    selected = Convert.ToUInt64(cmd.ExecuteScalar());

                    cmd.CommandText = "SELECT COUNT(1) FROM CandidateFileVector WHERE run_id = @run_id AND filtered_state = @filtered_state and process_status = @process_status";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                    processed = Convert.ToUInt64(cmd.ExecuteScalar());

                    // Only processed rows with opt_status 0 or the read-only-restore-failed code
                    // count as optimized, the same rule LogCounters applies.
                    cmd.CommandText = "SELECT SUM(size_before) FROM CandidateFileVector WHERE run_id = @run_id and filtered_state = @filtered_state and process_status = @process_status and (opt_status = 0 OR opt_status = @opt_status)";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", _customCounters.ReadOnlyRestoreFailedValue());
                    object runOriginalSum = cmd.ExecuteScalar();
                    // SUM over no rows returns NULL, which arrives as DBNull and is mapped to 0
                    // here instead of being converted.
                    originalBytesRead = (typeof(DBNull) == runOriginalSum.GetType()) ? 0 : Convert.ToUInt64(runOriginalSum);

                    // The after_size sum is queried only when some original bytes exist. Otherwise
                    // both values stay 0.
                    if (0 < originalBytesRead)
                    {
                        // The variable optBytesCreated receives the
                        // summed after_size of the same rows.
                        cmd.CommandText = "SELECT SUM(after_size) FROM CandidateFileVector WHERE run_id = @run_id and filtered_state = @filtered_state and  process_status = @process_status and (opt_status = 0 OR opt_status = @opt_status)";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", _customCounters.ReadOnlyRestoreFailedValue());
                        object runAfterSum = cmd.ExecuteScalar();
                        optBytesCreated = (typeof(DBNull) == runAfterSum.GetType()) ? 0 : Convert.ToUInt64(runAfterSum);
                    }
                    else
                    {
                        optBytesCreated = 0;
                    }

                    // These are the same two sums without the run_id condition, so they cover
                    // every job in the database.
                    cmd.CommandText = "SELECT SUM(size_before) FROM CandidateFileVector WHERE filtered_state = @filtered_state and process_status = @process_status and (opt_status = 0 OR opt_status = @opt_status)";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", _customCounters.ReadOnlyRestoreFailedValue());
                    object totalOriginalSum = cmd.ExecuteScalar();
                    totalOrignalBytesRead = (typeof(DBNull) == totalOriginalSum.GetType()) ? 0 : Convert.ToUInt64(totalOriginalSum);

                    if (0 < totalOrignalBytesRead)
                    {

                        cmd.CommandText = "SELECT SUM(after_size) FROM CandidateFileVector WHERE filtered_state = @filtered_state and  process_status = @process_status and (opt_status = 0 OR opt_status = @opt_status)";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@filtered_state", FileCounterGroups.Groups.FilterSuccess);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@process_status", ProcessState.Processed);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@opt_status", _customCounters.ReadOnlyRestoreFailedValue());
                        object totalAfterSum = cmd.ExecuteScalar();
                        totalOptBytesCreated = (typeof(DBNull) == totalAfterSum.GetType()) ? 0 : Convert.ToUInt64(totalAfterSum);
                    }
                    else
                    {
                        totalOptBytesCreated = 0;
                    }

                    NXLogger.LogDebug("Releasing lock in GetProgress");
                }

                ret.Add(processed);
                ret.Add(selected);

                // Saved bytes are clamped at 0 so that a larger after_size cannot wrap the
                // unsigned subtraction. Example: 1000 before and 600 after give 400, and 500
                // before with 700 after give 0 instead of a huge wrapped value.
                ulong savedBytes = originalBytesRead < optBytesCreated ? 0 : originalBytesRead - optBytesCreated;
                ret.Add(savedBytes);

                ulong totalSavedBytes = totalOrignalBytesRead < totalOptBytesCreated ? 0 : totalOrignalBytesRead - totalOptBytesCreated;
                ret.Add(totalSavedBytes);
                return ret;
            }
        }

        /// <summary>
        /// Creates the job row and copies its inputs in one transaction: the saved included and
        /// excluded folders, the selected extensions and all settings go into per-job tables, so
        /// later edits to the saved choices do not change a started job. Calls made after this one
        /// that use GetLatestJobId work on this job.
        /// </summary>
        public void StartNewRun(INowProvider nowProviderStartDatetime)
        {
            lock (_db.LockObj)
            {
                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        // Insert the SelectedRootFolders and get the ids back
                        List<ulong> includedFolderIds = new List<ulong>();
                        // Reading RootIncludedLocations runs its own query on this connection and
                        // takes the lock again, which the re-entrant lock allows while the
                        // transaction is open.
                        foreach (PersistedLocation loc in RootIncludedLocations)
                        {
                            cmd.CommandText = "SELECT id FROM SelectedRootFolders WHERE path = @path";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                            // A folder path already present reuses its id, so SelectedRootFolders
                            // grows only with new paths. A result of 0 means the path was not
                            // found.
                            ulong id = Convert.ToUInt64(cmd.ExecuteScalar());
                            if (id == 0)
                            {
                                cmd.CommandText = "INSERT OR REPLACE INTO SelectedRootFolders (id, path) VALUES (@id, @path)";
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("id", null);
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                                cmd.ExecuteNonQuery();
                                // last_insert_rowid returns the rowid of the insert just run on
                                // this connection, which is the id SQLite gave the new folder.
                                cmd.CommandText = "SELECT last_insert_rowid()";
                                id = Convert.ToUInt64(cmd.ExecuteScalar());
                            }
                            includedFolderIds.Add(id);
                        }

                        // Insert the SelectedExcludedFolders and get the ids back
                        List<ulong> excludedFolderIds = new List<ulong>();
                        foreach (PersistedLocation loc in ExcludedLocations)
                        {
                            cmd.CommandText = "SELECT id FROM SelectedExcludedFolders WHERE path = @path";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                            ulong id = Convert.ToUInt64(cmd.ExecuteScalar());
                            if (id == 0)
                            {
                                cmd.CommandText = "INSERT OR REPLACE INTO SelectedExcludedFolders (id, path) VALUES (@id, @path)";
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("id", null);
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                                cmd.ExecuteNonQuery();
                                cmd.CommandText = "SELECT last_insert_rowid()";
                                id = Convert.ToUInt64(cmd.ExecuteScalar());
                            }
                            excludedFolderIds.Add(id);
                        }

                        // A null id makes SQLite assign the next rowid. end_datetime and
                        // job_status keep their column defaults.
                        cmd.CommandText = "INSERT OR REPLACE INTO Jobs (id, start_datetime) VALUES (@id, @start_datetime)";
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);

                        string formattedYYYY_MM_dd_HH_MM_ss = nowProviderStartDatetime.Now.ToUniversalTime().ToString("u", DateTimeFormatInfo.InvariantInfo);

                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@start_datetime", formattedYYYY_MM_dd_HH_MM_ss);
                        cmd.ExecuteNonQuery();
                        // The new row holds the highest id, so MAX(id) in GetLatestJobId returns
                        // it. The folder links, extensions and settings written below all carry
                        // this id.
                        ulong job_id = GetLatestJobId();

                        // Save the included folder ids
                        foreach (ulong folder_id in includedFolderIds)
                        {
                            cmd.CommandText = "INSERT INTO Jobs_SelectedRootFolders (run_id, selected_folder_id) VALUES (@run_id, @selected_folder_id)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@selected_folder_id", folder_id);
                            cmd.ExecuteNonQuery();
                        }

                        // Save the excluded folder ids
                        foreach (ulong folder_id in excludedFolderIds)
                        {
                            cmd.CommandText = "INSERT INTO Jobs_SelectedExcludedFolders (run_id, excluded_folder_id) VALUES (@run_id, @excluded_folder_id)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@excluded_folder_id", folder_id);
                            cmd.ExecuteNonQuery();
                        }

                        // Save the selected extensions
                        foreach (ExtensionType ext in SelectedFileExtensions)
                        {
                            cmd.CommandText = @"INSERT INTO JobExtensions (id, run_id, category_type, extension) 
              VALUES (@id, @run_id, @category_type, @extension)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@category_type", ext._category);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@extension", ext._extension);
                            cmd.ExecuteNonQuery();
                        }

                        // Settings are read in full and the reader is closed before the same
                        // command is reused for the inserts below.
                        Dictionary<string, string> settings = new Dictionary<string, string>();

                        cmd.CommandText = "SELECT * FROM Settings";

                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                string name = Convert.ToString(rdr["name"]);
                                string value = Convert.ToString(rdr["value"]);
                                settings[name] = value;
                            }
                        }

                        // Save the run parameter settings
                        foreach (KeyValuePair<string, string> kvp in settings)
                        {
                            cmd.CommandText = @"INSERT INTO JobSettings (id, run_id, name, value) 
              VALUES (@id, @run_id, @name, @value)";
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@run_id", job_id);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@name", kvp.Key);
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@value", kvp.Value);
                            cmd.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
            }
        }

        // Gets the latest Job id from the jobs table
        private ulong GetLatestJobId()
        {
            lock (_db.LockObj)
            {
                ulong jobId = 0;
                using (IDbCommand command = _db.Connection.CreateCommand())
                {
                    // COALESCE gives 0 for an empty Jobs table. Assigned ids start at 1, so 0
                    // means there is no job and matches no rows in the per-run queries.
                    command.CommandText = "SELECT COALESCE(MAX(id), 0) FROM Jobs";
                    jobId = Convert.ToUInt64(command.ExecuteScalar());
                }
                return jobId;
            }
        }

        public List<InMemoryCandidateFile> GetCandidateFileResults()
        {
            // returning null to limit calling effects if this is used in testing
            return null;
        }

        public bool IncludeReadOnlyFiles
        {
            get
            {
                lock (_db.LockObj)
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        // Any value other than the exact text "true", and a missing row, read as
                        // false.
                        cmd.CommandText = "SELECT value FROM Settings WHERE name='IncludeReadOnlyFiles'";

                        using (IDataReader rdr = cmd.ExecuteReader((CommandBehavior.SingleRow)))
                        {
                            if (rdr.Read())
                            {
                                return Convert.ToString(rdr["value"]) == "true";
                            }
                        }
                    }

                }
                return false;
            }
            set
            {
                lock (_db.LockObj)
                {
                    // First see if an entry for the setting exists in the DB
                    bool exists = false;
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        // The existence check runs before the transaction but under the same lock,
                        // so no other call locking this LockObj can add the row in between.
                        cmd.CommandText = "SELECT EXISTS (SELECT 1 FROM Settings WHERE name=\"IncludeReadOnlyFiles\")";
                        exists = Convert.ToBoolean(cmd.ExecuteScalar());
                    }

                    using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                    {
                        using (IDbCommand cmd = _db.Connection.CreateCommand())
                        {
                            if (exists)
                            {
                                cmd.CommandText = "UPDATE Settings SET value = @value WHERE name = @name";
                            }
                            else
                            {
                                cmd.CommandText = "INSERT INTO Settings (name, value) VALUES (@name, @value)";
                            }

                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@name", "IncludeReadOnlyFiles");
                            ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@value", value ? "true" : "false");
                            // Writes the text "true" or "false", and the getter compares only
                            // against "true".
                            cmd.ExecuteNonQuery();

                            transaction.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one row per key by updating an existing row or inserting a new one. A later
        /// StartNewRun copies the current rows into JobSettings for its job.
        /// </summary>
        public void SetSetting(string key, string value)
        {
            lock (_db.LockObj)
            {
                // First see if an entry for the setting exists in the DB
                bool exists = false;
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT EXISTS (SELECT 1 FROM Settings WHERE name=@name)";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@name", key);
                    exists = Convert.ToBoolean(cmd.ExecuteScalar());
                }

                using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                {
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        if (exists)
                        {
                            cmd.CommandText = "UPDATE Settings SET value = @value WHERE name = @name";
                        }
                        else
                        {
                            cmd.CommandText = "INSERT INTO Settings (name, value) VALUES (@name, @value)";
                        }

                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@name", key);
                        ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@value", value);
                        cmd.ExecuteNonQuery();

                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored value, or an empty string when no row has that name. A missing key
        /// and a key stored with an empty value therefore read the same.
        /// </summary>
        public string GetSetting(string key)
        {
            string val = "";
            lock (_db.LockObj)
            {
                using (IDbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT value FROM Settings WHERE name=@name";
                    ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@name", key);

                    using (IDataReader rdr = cmd.ExecuteReader((CommandBehavior.SingleRow)))
                    {
                        if (rdr.Read())
                        {
                            val = Convert.ToString(rdr["value"]);
                        }
                    }
                }
            }

            return val;
        }

        public bool IncludeFilesInZip
        {
            get
            {
                lock (_db.LockObj)
                {
                    return false;
                }
            }
            set
            {
                lock (_db.LockObj)
                {
                }
            }
        }

        public int ImgOptOlderThan
        {
            get
            {
                lock (_db.LockObj)
                {
                    return 0;
                }
            }
            set
            {
                lock (_db.LockObj)
                {
                }
            }
        }

        public int ImgOptNewerThan
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }
        /// <summary>
        /// Exposes the same connection, and with it the LockObj, that this class uses for all of
        /// its queries.
        /// </summary>
        public DBConnection DBConnection
        {
            get
            {
                return _db;
            }
        }


        public List<PersistedLocation> RootIncludedLocations
        {
            get
            {
                lock (_db.LockObj)
                {
                    List<PersistedLocation> retVal = new List<PersistedLocation>();
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        cmd.CommandText = "SELECT * FROM RootIncludedLocations";

                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Only the path is read back, and the other constructor arguments
                                // are fixed to null, null and true, so nothing else given to the
                                // setter is kept.
                                PersistedLocation pl = new PersistedLocation(Convert.ToString(rdr["path"]), null, null, true);
                                retVal.Add(pl);
                            }
                        }
                    }
                    return retVal;
                }

            }
            set
            {
                lock (_db.LockObj)
                {
                    // The table is emptied and refilled in one transaction, so the stored list is
                    // replaced as a whole and an empty value clears it.
                    using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                    {
                        using (IDbCommand cmd = _db.Connection.CreateCommand())
                        {
                            // Clear tables
                            cmd.CommandText = "DELETE FROM RootIncludedLocations";
                            cmd.ExecuteNonQuery();

                            // Save each location
                            foreach (PersistedLocation loc in value)
                            {
                                cmd.CommandText = "INSERT OR REPLACE INTO RootIncludedLocations (id, path) VALUES (@id, @path)";
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                                cmd.ExecuteNonQuery();
                            }
                            transaction.Commit();
                        }
                    }
                }
            }
        }

        public List<PersistedLocation> ExcludedLocations
        {
            get
            {
                lock (_db.LockObj)
                {
                    List<PersistedLocation> retVal = new List<PersistedLocation>();
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        cmd.CommandText = "SELECT * FROM ExcludedLocations";
                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // As in RootIncludedLocations, only the path comes back. The
                                // setter below replaces the whole table in one transaction.
                                PersistedLocation pl = new PersistedLocation(Convert.ToString(rdr["path"]), null, null, true);
                                retVal.Add(pl);
                            }
                        }
                    }
                    return retVal;
                }
            }

            set
            {
                lock (_db.LockObj)
                {
                    using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                    {
                        using (IDbCommand cmd = _db.Connection.CreateCommand())
                        {
                            // Clear tables
                            cmd.CommandText = "DELETE FROM ExcludedLocations";
                            cmd.ExecuteNonQuery();

                            // Save each location
                            foreach (PersistedLocation loc in value)
                            {
                                cmd.CommandText = "INSERT OR REPLACE INTO ExcludedLocations (id, path) VALUES (@id, @path)";
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@id", null);
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@path", loc.Path);
                                cmd.ExecuteNonQuery();
                            }
                            transaction.Commit();
                        }
                    }
                }
            }
        }
        public List<ExtensionType> SelectedFileExtensions
        {
            get
            {
                lock (_db.LockObj)
                {
                    List<ExtensionType> retVal = new List<ExtensionType>();
                    using (IDbCommand cmd = _db.Connection.CreateCommand())
                    {
                        cmd.CommandText = "SELECT * FROM SelectedExtensions";
                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // The id column holds the category number, which is cast back to
                                // FileTypeCategory. Rows come back in the order SQLite returns
                                // them.
                                Int32 type_id = Convert.ToInt32(rdr["id"]);
                                string extension = Convert.ToString(rdr["extension"]);
                                retVal.Add(new ExtensionType((FileTypes.Model.FileTypeCategory)type_id, extension));
                            }
                        }
                    }
                    return retVal;
                }
            }
            set
            {
                lock (_db.LockObj)
                {
                    // Emptying and refilling in one transaction replaces the whole selection. An
                    // empty value leaves no extensions selected.
                    using (IDbTransaction transaction = _db.Connection.BeginTransaction())
                    {
                        using (IDbCommand cmd = _db.Connection.CreateCommand())
                        {
                            // Clear tables
                            cmd.CommandText = "DELETE FROM SelectedExtensions";
                            cmd.ExecuteNonQuery();

                            // Save each extension
                            foreach (ExtensionType ext in value)
                            {
                                // The category enum is stored as its integer value in id, which is
                                // not a key, so many extensions per category are allowed.
                                cmd.CommandText = "INSERT OR REPLACE INTO SelectedExtensions (id, extension) VALUES (@typeId, @extension)";
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@typeId", Convert.ToInt32(ext._category));
                                ((SQLiteParameterCollection)cmd.Parameters).AddWithValue("@extension", ext._extension);
                                cmd.ExecuteNonQuery();
                            }
                            transaction.Commit();
                        }
                    }
                }
            }
        }
    }

}
