/*
 * Runs print jobs end to end through the server's HTTP API. A job is reserved through HostTest,
 * its file is uploaded as a multipart form with an action field, and its status is polled until it
 * leaves INSERT_WAIT. Output is checked in per-printer spool folders under SystemRoot, where each
 * job is a numbered subfolder holding the file and ticket.xml. Each job's upload folder under tmp
 * must be gone afterwards. The failure cases cover a wrong action, a missing file, an expired
 * reservation, and a print timeout that runs while another job is cancelled.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using SmaPri.Server.Helper;
using Xunit;

namespace SmaPri.Tests
{
    public class PrintTests : HostTest
    {
        private static string Spool(string printer)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "system32", "spool", "PRINTERS", printer);
        }

        private static string[] SpooledJobs(string printer)
        {
            // A printer that has never spooled anything has no folder, and counts as zero jobs.
            return Directory.Exists(Spool(printer)) ? Directory.GetDirectories(Spool(printer)) : new string[0];
        }

        private static string UploadFolder(string jobid)
        {
            // The first GetDirectoryName gives the test assembly's folder and the second its
            // parent, which holds tmp and one folder per job id.
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(HostTest).Assembly.Location)), "tmp", jobid);
        }

        private static HttpResponseMessage Upload(string jobid, string action, string filename, string text)
        {
            // The action field is always sent. The file part is added, as UTF-8 bytes, only when a
            // filename is given, so a null filename sends the action alone.
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(action), "action");
            if (filename != null)
            {
                form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(text)), "file", filename);
            }
            return Send(HttpMethod.Post, "print/jobs/" + jobid, Password, form);
        }

        private static string StateAfterPrinting(string jobid)
        {
            string state = null;
            // Polls up to 300 times at 100 ms, about 30 seconds. It returns the last body even if
            // that is still INSERT_WAIT, so a failed assertion shows what was seen.
            for (int i = 0; i < 300; i++)
            {
                state = Body(Send(HttpMethod.Get, "print/jobs/" + jobid));
                if (!state.Contains("INSERT_WAIT"))
                {
                    break;
                }
                Thread.Sleep(100);
            }
            return state;
        }

        [Fact]
        public void AnUploadedFileIsPrintedWithItsCheckedTicket()
        {
            // Existing jobs are counted first because spool folders are numbered in order: with 3
            // already there, this job must land in folder 4.
            int before = SpooledJobs("RICOH_MP_C3004").Length;
            string jobid = JobidOf(Reserve("RICOH_MP_C3004", "note.txt", "{\"copy\":2,\"page_orientation\":\"landscape\"}"));
            Assert.Equal(HttpStatusCode.OK, Upload(jobid, "put", "note.txt", "hello printer").StatusCode);

            Assert.Equal("{\"error_code\":\"7600\",\"job_state\":\"PRINT_JOB_OK\"}", StateAfterPrinting(jobid));
            string job = Path.Combine(Spool("RICOH_MP_C3004"), (before + 1).ToString());
            Assert.Equal("hello printer", File.ReadAllText(Path.Combine(job, "note.txt")));
            string ticket = File.ReadAllText(Path.Combine(job, "ticket.xml"));
            // The ticket must carry the reservation's landscape orientation and its copy count of
            // 2.
            Assert.Contains("psk:Landscape", ticket);
            Assert.Contains(">2</psf:Value>", ticket);
            Assert.False(Directory.Exists(UploadFolder(jobid)));
        }

        [Fact]
        public void AnUploadNeedsActionPutAndTheReservedFile()
        {
            string jobid = JobidOf(Reserve("Plain_Printer", "a.txt", "{}"));
            // A wrong action is refused with 400 and its reason. It also fails the reservation,
            // which then reads UPLOAD_ERROR.
            HttpResponseMessage wrongAction = Upload(jobid, "get", "a.txt", "x");
            Assert.Equal(HttpStatusCode.BadRequest, wrongAction.StatusCode);
            Assert.Equal("{\"bad_reason\":[\"2\"],\"bad_request\":[\"action\"]}", Body(wrongAction));
            Assert.Contains("UPLOAD_ERROR", Body(Send(HttpMethod.Get, "print/jobs/" + jobid)));

            string withoutFile = JobidOf(Reserve("Plain_Printer", "a.txt", "{}"));
            // A put with no file part is refused on filename, and that job too turns to
            // UPLOAD_ERROR.
            HttpResponseMessage noFile = Upload(withoutFile, "put", null, null);
            Assert.Equal("{\"bad_reason\":[\"6\"],\"bad_request\":[\"filename\"]}", Body(noFile));
            Assert.Contains("UPLOAD_ERROR", Body(Send(HttpMethod.Get, "print/jobs/" + withoutFile)));
        }

        [Fact]
        public void AnUploadAfterTenMinutesIsRefused()
        {
            string jobid = JobidOf(Reserve("Plain_Printer", "a.txt", "{}"));
            // Once expired, even a correct upload gets 500 with RESERVE_TIMEOUT.
            Expire(jobid);
            HttpResponseMessage response = Upload(jobid, "put", "a.txt", "late");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("{\"error\":\"RESERVE_TIMEOUT\",\"message\":\"5150\"}", Body(response));
        }

        /// <summary>
        /// A word processor that never ends holds the print worker until the print timeout; a job
        /// cancelled while it waits is not printed.
        /// </summary>
        [Fact]
        public void AnApplicationPastThePrintTimeoutFailsTheJobAndACancelledJobIsSkipped()
        {
            string application = Path.Combine(Root, "WINWORD.EXE");
            // A shell script named WINWORD.EXE that sleeps 60 seconds. Registered for .doc, it
            // outlasts a 2-second print timeout by far.
            File.WriteAllText(application, "#!/bin/sh\nexec sleep 60\n");
            Process("chmod", "755 " + application);
            int timeout = RegistryManager.PrintTimeout;
            try
            {
                // The shortened timeout must be flushed so the server uses it, and both the value
                // and the flush are repeated in finally.
                RegistryManager.PrintTimeout = 2;
                FlushSettings();
                WithTables("associations", ".doc\t" + application + "\n", () =>
                {
                    int before = SpooledJobs("Plain_Printer").Length;

                    // The slow job is queued ahead of the cancelled one. The cancel is sent after
                    // both uploads, while the worker is still held by the slow job.
                    string slow = JobidOf(Reserve("Plain_Printer", "a.doc", "{}"));
                    string cancelled = JobidOf(Reserve("Plain_Printer", "a.txt", "{}"));
                    Assert.Equal(HttpStatusCode.OK, Upload(slow, "put", "a.doc", "doc").StatusCode);
                    Assert.Equal(HttpStatusCode.OK, Upload(cancelled, "put", "a.txt", "txt").StatusCode);
                    Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "print/jobs/" + cancelled + "?action=cancel", Password).StatusCode);

                    // The slow job must end in PRINT_JOB_ERROR once the timeout passes, not after
                    // the full 60 seconds.
                    Assert.Equal("{\"error_code\":\"8020\",\"job_state\":\"PRINT_JOB_ERROR\"}", StateAfterPrinting(slow));
                    // The worker deletes a job's upload once it has skipped or printed it.
                    for (int i = 0; i < 300 && Directory.Exists(UploadFolder(cancelled)); i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.False(Directory.Exists(UploadFolder(cancelled)));
                    Assert.Equal("{\"error_code\":\"7500\",\"job_state\":\"PRINT_JOB_CANCEL\"}", Body(Send(HttpMethod.Get, "print/jobs/" + cancelled)));
                    // The cancelled job ends in PRINT_JOB_CANCEL and adds nothing to the spool.
                    Assert.Equal(before, SpooledJobs("Plain_Printer").Length);
                });
            }
            finally
            {
                RegistryManager.PrintTimeout = timeout;
                FlushSettings();
            }
        }

        private static void Process(string command, string args)
        {
            // Fully qualified because this method's name hides the Process type. It waits so chmod
            // has finished before the script is used.
            System.Diagnostics.Process.Start(command, args).WaitForExit();
        }
    }
}
