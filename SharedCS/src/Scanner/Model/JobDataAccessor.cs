/*
 * Records the lifecycle of scan jobs in a SQLite database: a job's closing time and status, named
 * job events, and handled and unhandled errors. Each write targets the job with the highest id in
 * Jobs, found through GetLatestJobId, so a job row must already exist for these calls to attach to
 * it. All database work runs under the connection's shared lock object. JobEventNames must hold an
 * event's name, which SetUpJobEventNames provides, before SetJobEvent can record that event.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.Collections.Generic;
using SharedCS;

namespace SharedCS.Scanner.Model
{
  /// <summary>
  /// Implements IJobDataAccessor over an injected DBConnection and counters, which it holds by
  /// reference and does not create.
  /// </summary>
  public class JobDataAccessor : IJobDataAccessor
  {
    /// <summary>
    /// Supplies both the SQLite connection and the lock object that serialises every query in this
    /// class.
    /// </summary>
    DBConnection _db;
    /// <summary>
    /// Used only by EndRun, to get the opt_status value written to files that the end of a run cuts
    /// off.
    /// </summary>
    ICustomCounters _customCounters;

    public JobDataAccessor(DBConnection db, ICustomCounters counters)
    {
      _db = db;
      _customCounters = counters;
    }

    /// <summary>
    /// Stamps the latest job with an end time and status. On completion or abort it also closes
    /// every file of that job not yet marked Processed.
    /// </summary>
    public void EndRun(INowProvider nowProviderEndDatetime, ulong job_status)
    {
      lock(_db.LockObj) 
      {
        using (var cmd = _db.Connection.CreateCommand()) 
        {
          // GetLatestJobId takes the same lock again, and C# locks are re-entrant on one thread,
          // so this nested call does not block. A result of 0 means Jobs is empty, and the job
          // update is then skipped.
          ulong latests_job_id = GetLatestJobId();
          if (latests_job_id != 0)
          {
            cmd.CommandText = @"UPDATE Jobs SET end_datetime = @end_datetime, job_status = @job_status WHERE id = @id";
            // Times are stored as UTC text in the invariant "u" format, yyyy-MM-dd HH:mm:ssZ,
            // which sorts in time order as plain strings.
            cmd.Parameters.AddWithValue("@end_datetime", nowProviderEndDatetime.Now.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture));
            cmd.Parameters.AddWithValue("@job_status", job_status);
            cmd.Parameters.AddWithValue("@id", latests_job_id);
            cmd.ExecuteNonQuery();
          }

          // Any other status stops once the job row is updated and leaves file rows untouched.
          if ((ulong)JobStatus.RunCompleted == job_status || (ulong)JobStatus.RunAborted == job_status)
          {
            // finish unfinished files
            var id_and_status = new Dictionary<ulong, ulong>();

            cmd.CommandText = @"SELECT id, process_status FROM CandidateFileVector WHERE run_id = @run_id AND process_status <> @process_status";
            cmd.Parameters.AddWithValue("@run_id", latests_job_id);
            cmd.Parameters.AddWithValue("@process_status", (ulong)ProcessState.Processed);
            // Ids are gathered into a dictionary first because the reader must be closed before
            // the same command can run the updates below.
            using (var reader = cmd.ExecuteReader())
            {
              while (reader.Read())
              {
                ulong id = Convert.ToUInt64(reader["id"]);
                ulong proc_status = Convert.ToUInt64(reader["process_status"]);
                id_and_status[id] = proc_status;
              }
            }

            // finish unfinished files

            ulong opt_status = (ulong)_customCounters.UserCancelledValue();
            foreach (var item in id_and_status)
            {
              // A file already in Processing keeps its recorded start time and only gains an end
              // time.
              if ((ulong)ProcessState.Processing == item.Value)
              {
                cmd.CommandText = @"UPDATE CandidateFileVector 
                  SET process_status = @process_status, opt_status = @opt_status, 
                  file_end_datetime = @file_end_datetime 
                  WHERE id = @id";
                cmd.Parameters.AddWithValue("@id", item.Key);
                cmd.Parameters.AddWithValue("@opt_status", opt_status);
                cmd.Parameters.AddWithValue("@process_status", (ulong)ProcessState.Processed);
                cmd.Parameters.AddWithValue("@file_end_datetime", nowProviderEndDatetime.Now.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture));
              }
              else
              {
                // A file that never started gets one shared timestamp as both start and end, so
                // its duration reads as zero.
                cmd.CommandText = @"UPDATE CandidateFileVector 
                  SET process_status = @process_status, opt_status = @opt_status, 
                  file_start_datetime = @file_start_datetime, file_end_datetime = @file_end_datetime 
                  WHERE id = @id";
                cmd.Parameters.AddWithValue("@id", item.Key);
                cmd.Parameters.AddWithValue("@opt_status", opt_status);
                cmd.Parameters.AddWithValue("@process_status", (ulong)ProcessState.Processed);
                var datetime = nowProviderEndDatetime.Now.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture);
                cmd.Parameters.AddWithValue("@file_start_datetime", datetime);
                cmd.Parameters.AddWithValue("@file_end_datetime", datetime);
              }

              cmd.ExecuteNonQuery();
            }
          }
        }
      }  
    }

    /// <summary>
    /// Adds a JobEvents row that links the latest job to the named event, stamped with the
    /// provider's current time in UTC.
    /// </summary>
    public void SetJobEvent(string event_name, INowProvider nowProviderEventDatetime)
    {
      ulong latests_job_id = GetLatestJobId();
      lock(_db.LockObj) 
      {
        using (var cmd = _db.Connection.CreateCommand()) 
        {
          cmd.CommandText = @"SELECT id FROM JobEventNames WHERE event_name = @event_name";
          cmd.Parameters.AddWithValue("@event_name", event_name);
          // ExecuteScalar yields null when no row matches, and Convert.ToUInt64(null) is 0, so an
          // unknown event name silently records nothing.
          ulong id_event_name = Convert.ToUInt64(cmd.ExecuteScalar());
          if (id_event_name == 0)
          {
            return;
          }

          cmd.CommandText = @"INSERT INTO JobEvents (run_id, event_id, event_datetime) VALUES (@run_id, @event_id, @event_datetime)";
          cmd.Parameters.AddWithValue("@run_id", latests_job_id);
          cmd.Parameters.AddWithValue("@event_id", id_event_name);
          cmd.Parameters.AddWithValue("@event_datetime", nowProviderEventDatetime.Now.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture));
          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Reports whether JobEventNames holds any row at all; a single row of any name is enough to
    /// return true.
    /// </summary>
    public bool IsJobEventNamesSetup()
    {
      lock(_db.LockObj) 
      {
        ulong event_name_count = 0;
        using(var cmd = _db.Connection.CreateCommand()) 
        {
          cmd.CommandText = @"SELECT COUNT(*) FROM JobEventNames";
          event_name_count = Convert.ToUInt64(cmd.ExecuteScalar());
        }

        return event_name_count != 0;
      }
    }

    /// <summary>
    /// Inserts one JobEventNames row per name of the JobEventName enum inside a single transaction.
    /// The commit comes only after all inserts, so an exception leaves none of them behind.
    /// </summary>
    public void SetUpJobEventNames()
    {
      lock(_db.LockObj) 
      {
        using(var tran = _db.Connection.BeginTransaction())
        {
          using(var cmd = _db.Connection.CreateCommand()) 
          {
            foreach (var event_name in Enum.GetNames(typeof(JobEventNames.JobEventName)))
            {
              cmd.CommandText = @"INSERT INTO JobEventNames (id, event_name) VALUES (@id, @event_name)";
              // The id is bound as null, which leaves its value to the table's own definition.
              cmd.Parameters.AddWithValue("@id", null);
              cmd.Parameters.AddWithValue("@event_name", event_name);
              cmd.ExecuteNonQuery();
            }

            tran.Commit();
          }
        } 
      }
    }

    /// <summary>
    /// Logs an unhandled error against the latest job, with a UTC timestamp taken from the given
    /// provider.
    /// </summary>
    public void SetJobUnhandledError(INowProvider npErrorDateTime, string error_description)
    {
      // Read before the lock is taken. If Jobs is empty, the row is written with run_id 0.
      ulong latests_job_id = GetLatestJobId();
      lock(_db.LockObj) 
      {
        using(var tran = _db.Connection.BeginTransaction())
        {
          using(var cmd = _db.Connection.CreateCommand()) 
          {
            cmd.CommandText = @"INSERT INTO JobUnhandledErrors (id, run_id, error_datetime, error_description)
            VALUES (@id, @run_id, @error_datetime, @error_description)";

            cmd.Parameters.AddWithValue("@id", null);
            cmd.Parameters.AddWithValue("@run_id", latests_job_id);
            cmd.Parameters.AddWithValue("@error_datetime", npErrorDateTime.Now.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture));
            cmd.Parameters.AddWithValue("@error_description", error_description);
            cmd.ExecuteNonQuery();

            tran.Commit();
          }
        }
      }
    }

    /// <summary>
    /// Logs a handled error for one path against the latest job; unlike the unhandled variant it
    /// stores no timestamp.
    /// </summary>
    public void SetJobHandledError(string path, string error_description)
    {
      ulong latests_job_id = GetLatestJobId();
      lock(_db.LockObj) 
      {
        using(var tran = _db.Connection.BeginTransaction())
        {
          using(var cmd = _db.Connection.CreateCommand()) 
          {
            cmd.CommandText = @"INSERT INTO JobHandledErrors (id, run_id, path, error_description)
            VALUES (@id, @run_id, @path, @error_description)";

            cmd.Parameters.AddWithValue("@id", null);
            cmd.Parameters.AddWithValue("@run_id", latests_job_id);
            cmd.Parameters.AddWithValue("@path", path);
            cmd.Parameters.AddWithValue("@error_description", error_description);
            cmd.ExecuteNonQuery();

            tran.Commit();
          }
        }
      }
    }

    /// <summary>
    /// Returns the highest id in Jobs, or 0 when the table is empty thanks to COALESCE; callers
    /// treat that maximum as the current job.
    /// </summary>
    ulong GetLatestJobId()
    {
      lock(_db.LockObj) 
      {
        ulong latests_job_id = 0;
        using (var cmd = _db.Connection.CreateCommand())
        {
          cmd.CommandText = @"SELECT COALESCE(MAX(id), 0) FROM Jobs";
          latests_job_id = Convert.ToUInt64(cmd.ExecuteScalar());
        }
        return latests_job_id;
      }
    }
  }
}
