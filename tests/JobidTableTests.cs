/*
 * Tests the job id table directly, reading its job store through Jobs. Reserve adds a store and
 * forces it into a chosen state. ErrorOf turns an expected InternalServerException into its error
 * code. The cases cover the starting INSERT_WAIT status, how unknown ids are refused, expiry
 * turning into UPLOAD_ERROR, and the 200-slot ring with its reuse rule. The ring test finishes
 * every job before and after it runs, so jobs left by other tests neither fill the ring nor stay
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Jobid;
using SmaPri.Server.WebApi.Store;
using Xunit;

namespace SmaPri.Tests
{
    public class JobidTableTests : HostTest
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own JobidTable
        /// object.
        /// </summary>
        private readonly JobidTable _table = new JobidTable();

        private string Reserve(JobState state)
        {
            // Add returns the new id, and UpdateStatus then forces the state, so a test can start
            // from UploadWait without uploading anything.
            string jobid = _table.Add(new PrintReserveStore());
            _table.UpdateStatus(jobid, state);
            return jobid;
        }

        private static string ErrorOf(Action action)
        {
            // Assert.Throws passes only for exactly InternalServerException, not a subclass, and
            // returns it so its Error code can be compared.
            return Assert.Throws<InternalServerException>(action).Error;
        }

        [Fact]
        public void ANewJobWaitsToPrintAndAnUnknownOneIsRefused()
        {
            string jobid = _table.Add(new PrintReserveStore());
            Assert.Equal("INSERT_WAIT", _table.GetStatus(jobid).JobState);
            Assert.Equal("Waiting to print.", _table.GetStatus(jobid).ErrorCode);
            // A job already in INSERT_WAIT is not merely "not waiting": the question itself throws
            // DUPLICATION_PRINT_JOB.
            Assert.Equal("DUPLICATION_PRINT_JOB", ErrorOf(() => _table.IsUploadWait(jobid)));

            // For an unknown id the two queries just return false, while Cancel throws
            // NOT_FOUND_JOBID.
            Assert.False(_table.IsUploadWait("unknown"));
            Assert.False(_table.IsPrint("unknown"));
            Assert.Equal("NOT_FOUND_JOBID", ErrorOf(() => _table.Cancel("unknown")));
        }

        [Fact]
        public void AReservationLeftTenMinutesReadsAsAnUploadError()
        {
            string waiting = Reserve(JobState.UploadWait);
            Expire(waiting);
            Assert.Equal("UPLOAD_ERROR", _table.GetStatus(waiting).JobState);
        }

        /// <summary>
        /// Ends every job in the table, so that none of them holds its ring slot.
        /// </summary>
        private void FinishAll()
        {
            // The keys are copied first so the loop never enumerates the dictionary while
            // UpdateStatus writes to it.
            foreach (string jobid in Jobs.Keys.Cast<string>().ToList())
            {
                _table.UpdateStatus(jobid, JobState.PrintJobOk);
            }
        }

        [Fact]
        public void TheRingHoldsTwoHundredLiveJobsAndReusesFinishedOrExpiredOnes()
        {
            FinishAll();
            var ids = new List<string>();
            for (int i = 0; i < 200; i++)
            {
                ids.Add(Reserve(JobState.UploadWait));
            }
            try
            {
                // A 201st Add must throw and must leave Jobs.Count unchanged, so no half-made
                // entry stays behind.
                int count = Jobs.Count;
                Assert.Equal("PRINT_JOBID_OVER_LIMIT", ErrorOf(() => _table.Add(new PrintReserveStore())));
                Assert.Equal(count, Jobs.Count);

                // Finishing ids[0] frees its slot. The next reservation takes it over, after which
                // the old id is no longer found.
                _table.UpdateStatus(ids[0], JobState.PrintJobOk);
                ids.Add(Reserve(JobState.UploadWait));
                Assert.Equal("NOT_FOUND_JOBID", ErrorOf(() => _table.GetStatus(ids[0])));

                // An expired job that was never finished is reclaimed just like a finished one.
                Expire(ids[1]);
                ids.Add(Reserve(JobState.UploadWait));
                Assert.Equal("NOT_FOUND_JOBID", ErrorOf(() => _table.GetStatus(ids[1])));
            }
            finally
            {
                FinishAll();
            }
        }
    }
}
