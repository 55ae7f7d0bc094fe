using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Jaf.Logging;
using SmaPri.Server.Helper;
using SmaPri.Server.PeltazoUtil;
using SmaPri.Server.WebApi.Jobid;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Util;

namespace SmaPri.Server.Printer
{
    /// <summary>
    /// 印刷キュー: uploaded jobs wait here, and one worker prints them one at a time.
    /// </summary>
    public static class PrintJobsTable
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(PrintJobsTable));

        private static readonly Queue<PrintJobsInfo> _queue = new Queue<PrintJobsInfo>();
        private static Thread _worker;
        private static bool _running;

        public static void Enqueue(PrintJobsInfo job)
        {
            lock (_queue)
            {
                _queue.Enqueue(job);
                Monitor.Pulse(_queue);
            }
        }

        public static void Start()
        {
            lock (_queue)
            {
                _queue.Clear();
                _running = true;
            }
            _worker = new Thread(Work) { IsBackground = true, Name = "PrintWorker" };
            _worker.Start();
        }

        /// <summary>
        /// Ends the worker after the job it is printing; waiting jobs are dropped.
        /// </summary>
        public static void Stop()
        {
            lock (_queue)
            {
                _running = false;
                Monitor.Pulse(_queue);
            }
            _worker.Join();
        }

        private static void Work()
        {
            while (true)
            {
                PrintJobsInfo job;
                lock (_queue)
                {
                    while (_running && _queue.Count == 0)
                    {
                        Monitor.Wait(_queue);
                    }
                    if (!_running)
                    {
                        return;
                    }
                    job = _queue.Dequeue();
                }
                try
                {
                    Print(job);
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Prints a job through Ptpc.exe as the job's account, unless it was cancelled, and
        /// deletes its upload afterwards.
        /// </summary>
        private static void Print(PrintJobsInfo job)
        {
            var jobidTable = new JobidTable();
            try
            {
                if (!jobidTable.IsPrint(job.Jobid))
                {
                    return;
                }
                string command = Path.Combine(InfoHelper.GetExePath(), "Ptpc.exe");
                var args = new StringBuilder();
                args.Append("\"" + RegistryManager.DebugLog + "\" ");
                args.Append("\"Print\" ");
                args.Append('"' + jobidTable.GetPrinterName(job.Jobid) + "\" ");
                args.Append('"' + jobidTable.GetPrintFile(job.Jobid) + "\" ");
                // The checked print ticket (Print Schema XML), in base64 to keep it one argument.
                args.Append('"' + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)jobidTable.GetPrintInfoStore(job.Jobid).Settings)) + '"');

                int ret;
                try
                {
                    ret = new Executor().Run(job.Id, job.Pass, job.Domain, command, args.ToString(), RegistryManager.InDesktop, true);
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    jobidTable.UpdateStatus(job.Jobid, JobState.InsertError);
                    return;
                }
                if (ret == 0)
                {
                    jobidTable.UpdateStatus(job.Jobid, JobState.PrintJobOk);
                }
                else
                {
                    // An exit code keeps only its low byte on Unix: report the PrintStatus it
                    // came from, as Windows passes it whole.
                    foreach (PrintStatus status in Enum.GetValues(typeof(PrintStatus)))
                    {
                        if (ret < 0x100 && ((int)status & 0xFF) == ret)
                        {
                            ret = (int)status;
                        }
                    }
                    jobidTable.UpdateStatus(job.Jobid, JobState.PrintJobError, ret.ToString());
                }
            }
            finally
            {
                new UploadFileManager().Delete(job.Jobid);
            }
        }
    }
}
