/*
 * Keeps a static, in-process table of print jobs keyed by random GUID job ids, so every JobidTable
 * instance sees the same data. Add creates an entry and records its id in a 200-slot ring. When
 * the ring wraps, the entry in the reused slot is evicted unless it is in the insert-wait state or
 * is waiting for an upload inside its 600-second window. The other methods look entries up by id
 * and read or change their state strings, with every access serialized by locking the shared
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Exception;

using SmaPriLib.Properties;

namespace SmaPri.Server.WebApi.Jobid
{
    class JobidTable
    {
        /// <summary>
        /// Upload window in seconds: 10 * 60 = 600, compared against the age computed by IsExpired.
        /// </summary>
        private static readonly int JOB_ALIVE_TIME = 10 * 60;
        private static readonly Jaf.Logging.Logger logger = Jaf.Logging.LoggerFactory.getLogger(typeof(JobidTable));

        private static int MAX_VALUE_JOBID
        {
            get
            {
                return 200;
            }
        }

        /// <summary>
        /// Shared by all instances and used as the lock object by every public method. The lock is
        /// reentrant, so methods that call UpdateStatus while holding it do not block themselves.
        /// </summary>
        private static Dictionary<string, PrintJobidStore> _hash = new Dictionary<string, PrintJobidStore>();

        /// <summary>
        /// Ring of the last 200 issued ids, and jobRotateIndex points at the slot the next Add
        /// fills. The dictionary only drops an entry when that entry's slot is reused.
        /// </summary>
        private static string[] jobRotateTable = new string[MAX_VALUE_JOBID];
        private static int jobRotateIndex = 0;

        /// <summary>
        /// Stores the localized message text as ErrorCode, whereas UpdateStatus(key, status) stores
        /// the numeric string from ToCode.
        /// </summary>
        private void SetJobStatus(PrintJobidStore value, JobState status)
        {
            value.Status.JobState = status.ToStringExt();
            value.Status.ErrorCode = status.ToMessage();
        }
        private bool IsJobState(PrintJobidStore value, JobState state)
        {
            return value.Status.JobState.Equals(state.ToStringExt());
        }
        private bool IsExpired(PrintJobidStore value, int sec)
        {
            // Converts the tick difference to seconds. An entry started 601 seconds ago gives 601
            // > 600 and is expired, while exactly 600 is not.
            return (((double)(DateTime.Now.Ticks - value.reserveStartTime)) / TimeSpan.TicksPerSecond) > sec;
        }
        /// <summary>
        /// Draws GUIDs until one is not already a key. It is called inside Add's lock, so the check
        /// and the later insert cannot interleave with another Add.
        /// </summary>
        private string CreateJobid()
        {
            string guid = null;

            while(_hash.ContainsKey((guid = Guid.NewGuid().ToString())));

            return guid;
        }

        public string Add(PrintReserveStore reserve)
        {
            string jobid = null;
            lock (_hash)
            {
                PrintJobidStore value = new PrintJobidStore();
                SetJobStatus(value, JobState.InsertWait);
                value.Print = reserve.Print;
                value.fromIP = reserve.fromIP;

                jobid = CreateJobid();

                // A non-null slot means the ring has wrapped at least once; the 201st Add, for
                // example, reuses slot 0.
                if (jobRotateTable[jobRotateIndex] != null)
                {
                    PrintJobidStore removeObject = null;
                    if (_hash.TryGetValue(jobRotateTable[jobRotateIndex], out removeObject))
                    {
                        // Refuses to evict a job in InsertWait, or one in UploadWait whose window
                        // has not passed. Expired uploads and jobs in any other state are dropped.
                        if (IsJobState(removeObject, JobState.InsertWait) ||
                               (!IsExpired(removeObject, JOB_ALIVE_TIME) && IsJobState(removeObject, JobState.UploadWait)))
                        {
                            throw new InternalServerException(Error.PrintJobidOverLimit);
                        }
                        else
                        {
                            _hash.Remove(jobRotateTable[jobRotateIndex]);
                        }
                    }
                }

                // The new id is inserted only once its ring slot is free, so an over-limit
                // exception above leaves no entry without a slot.
                _hash.Add(jobid, value);
                jobRotateTable[jobRotateIndex] = jobid;
                // Wraps from 199 back to 0.
                if (++jobRotateIndex == jobRotateTable.Length)
                {
                    jobRotateIndex = 0;
                }
            }
            return jobid;
        }

        public JobStatusStore GetStatus(string jobid)
        {
            lock (_hash)
            {
                PrintJobidStore value = null;
                if(_hash.TryGetValue(jobid, out value))
                {
                    // Expiry is applied lazily: a stale upload-wait entry is switched to
                    // UploadError when its status is read. The returned object is the same Status
                    // instance held in the table.
                    if (IsJobState(value, JobState.UploadWait) && IsExpired(value, JOB_ALIVE_TIME))
                    {
                        UpdateStatus(jobid, JobState.UploadError);
                    }
                    return value.Status;
                }
                else
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
            }
        }
        public void UpdateStatus(string key, JobState status)
        {
            UpdateStatus(key, status, status.ToCode());
        }
        public void UpdateStatus(string key, JobState jobState, string messageCode)
        {
            lock (_hash)
            {
                PrintJobidStore value = null;
                if (!_hash.TryGetValue(key, out value))
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
                value.Status.JobState = jobState.ToStringExt();
                value.Status.ErrorCode = messageCode;
            }
        }
        public string GetPrinterName(string jobid)
        {
            lock (_hash)
            {
                PrintJobidStore items;
                if (!_hash.TryGetValue(jobid, out items))
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
                return items.Print.PrinterName.ToString();
            }
        }
        public string GetPrintFile(string jobid)
        {
            lock (_hash)
            {
                PrintJobidStore items;
                if (!_hash.TryGetValue(jobid, out items))
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
                SmaPri.Server.WebApi.Util.UploadFileManager manager = new SmaPri.Server.WebApi.Util.UploadFileManager();
                // Path.Combine returns its second argument unchanged when that is rooted, so the
                // executable directory is only prepended to a relative save path.
                string rel_path = System.IO.Path.Combine(manager.GetSavePath(jobid), items.Print.Filename.ToString());
                return System.IO.Path.Combine(SmaPri.Server.Helper.InfoHelper.GetExePath(), rel_path);
            }
        }
        public PrintInfoStore GetPrintInfoStore(string jobid)
        {
            lock(_hash)
            {
                PrintJobidStore items;
                if (!_hash.TryGetValue(jobid, out items))
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
                return items.Print;
            }
        }
        public void Cancel(string jobid)
        {
            lock (_hash)
            {
                PrintJobidStore items;
                if (!_hash.TryGetValue(jobid, out items))
                {
                    throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
                }
                // Only changes the state. The entry stays until its ring slot is reused, and
                // IsPrint reports false for it from now on.
                UpdateStatus(jobid, JobState.PrintJobCancel);
            }
        }
        /// <summary>
        /// Returns false for an unknown id. Throws DuplicationPrintJob when the job is in neither
        /// upload state, and throws ReserveTimeout after marking UploadError once the window has
        /// passed. An UploadError entry still inside the window returns true, so its upload can be
        /// retried.
        /// </summary>
        public bool IsUploadWait(string jobid)
        {
            lock(_hash)
            {
                PrintJobidStore items;
                if(_hash.TryGetValue(jobid, out items))
                {
                    if (!IsJobState(items, JobState.UploadWait) && !IsJobState(items, JobState.UploadError))
                    {
                        throw new InternalServerException(Error.DuplicationPrintJob);
                    }
                    if (IsExpired(items, JOB_ALIVE_TIME))
                    {
                        UpdateStatus(jobid, JobState.UploadError);
                        throw new InternalServerException(Error.ReserveTimeout);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True only for a known id whose state is not PrintJobCancel.
        /// </summary>
        public bool IsPrint(string jobid)
        {
            lock (_hash)
            {
                PrintJobidStore items;
                if(_hash.TryGetValue(jobid, out items))
                {
                    if (IsJobState(items, JobState.PrintJobCancel))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
