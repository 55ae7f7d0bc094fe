/*
 * Checks the service's apps route through HTTP requests to the one service that HostTest starts:
 * the print account's password, the exact list of content types and extensions it reports, and how
 * that list follows the associations table, the applications under SystemRoot and programfiles,
 * and the PDF viewer folder. Each test that changes the environment, the associations table or the
 * registry trial start puts it back, either in a finally block or through WithTables. This matters
 * because every test talks to the same running service, and the tests run one after another, since
 * parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.Win32;
using SmaPri.Server.Helper;
using Xunit;

namespace SmaPri.Tests
{
    public class AppsTests : HostTest
    {
        [Fact]
        public void LoginTakesThePrintAccountsPasswordOnly()
        {
            // Send always pairs the password with the user name "any", so only the password
            // decides between 200 and 401. A right password on an unknown path gives 404, not 401.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Get, "apps", Password).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, "apps", "wrong").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "nothing", Password).StatusCode);
        }

        [Fact]
        public void TrialListsWordPdfTextAndJpegApplications()
        {
            HttpResponseMessage response = Send(HttpMethod.Get, "apps", Password);
            // The whole body is compared as one string, so the order of the applications and of
            // each one's extensions matters, not just their content.
            Assert.Equal("{\"apps\":["
                + "{\"content_type\":\"application/vnd.ms-word\",\"extensions\":[\".doc\",\".docx\"]},"
                + "{\"content_type\":\"application/pdf\",\"extensions\":[\".pdf\"]},"
                + "{\"content_type\":\"text/plain\",\"extensions\":[\".txt\"]},"
                + "{\"content_type\":\"image/jpg\",\"extensions\":[\".jpg\",\".jpeg\"]}]}", Body(response));
        }

        [Fact]
        public void AnApplicationTakenAwayTakesItsTypeOut()
        {
            // Keeps every association line except those starting with .doc, which drops .docx too.
            // WithTables then runs the request against this copy instead of the shared table.
            string associations = string.Join("\n", File.ReadAllLines(Path.Combine(Environment.GetEnvironmentVariable("WIN32_TABLES"), "associations"))
                .Where(line => !line.StartsWith(".doc")));
            WithTables("associations", associations, () =>
            {
                string body = Body(Send(HttpMethod.Get, "apps", Password));
                Assert.DoesNotContain("ms-word", body);
                Assert.Contains("text/plain", body);
            });
        }

        [Fact]
        public void NoApplicationAtAllIsAnErrorAndNotepadAloneGivesText()
        {
            // One empty folder of this run stands in for both the Windows folder and the program
            // files folder, so neither one holds any application.
            string empty = Path.Combine(Root, "empty-windows");
            Directory.CreateDirectory(empty);
            string systemRoot = Environment.GetEnvironmentVariable("SystemRoot");
            string programs = Environment.GetEnvironmentVariable("programfiles");
            try
            {
                Environment.SetEnvironmentVariable("SystemRoot", empty);
                Environment.SetEnvironmentVariable("programfiles", empty);
                // Moves away the PDF viewer install folder that HostTest wrote into the registry,
                // so no PDF viewer is found. The finally block moves it back.
                Directory.Move(PdfViewerFolder, PdfViewerFolder + ".gone");
                WithTables("associations", "", () =>
                {
                    HttpResponseMessage response = Send(HttpMethod.Get, "apps", Password);
                    Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                    Assert.Equal("{\"error\":\"NOT_FOUND_APPLICATION\",\"message\":\"5000\"}", Body(response));

                    // Writes an empty notepad.exe into system32 of the empty Windows folder. The
                    // next request then lists text/plain alone, which shows that a file at that
                    // path is enough for text.
                    File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(empty, "system32")).FullName, "notepad.exe"), "");
                    Assert.Equal("{\"apps\":[{\"content_type\":\"text/plain\",\"extensions\":[\".txt\"]}]}", Body(Send(HttpMethod.Get, "apps", Password)));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
                Environment.SetEnvironmentVariable("programfiles", programs);
                Directory.Move(PdfViewerFolder + ".gone", PdfViewerFolder);
            }
        }

        [Fact]
        public void AnEndedTrialRefusesTheRoutes()
        {
            try
            {
                // A trial start 30 days before today means the trial has ended. The apps route
                // then answers 500 with TRIAL_PERIOD_END, and sysinfo, sent with no password,
                // reports expire as -1.
                RegistryManager.SetValue("TrialStart", DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), RegistryValueKind.String);
                HttpResponseMessage response = Send(HttpMethod.Get, "apps", Password);
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Equal("{\"error\":\"TRIAL_PERIOD_END\",\"message\":\"5700\"}", Body(response));
                Assert.Contains("\"expire\":\"-1\"", Body(Send(HttpMethod.Get, "sysinfo")));
            }
            finally
            {
                // Sets the trial start back to today and sends one more request before any later
                // test talks to the shared service.
                RegistryManager.SetValue("TrialStart", DateTime.Today.ToString("yyyy-MM-dd"), RegistryValueKind.String);
                Send(HttpMethod.Get, "apps", Password);
            }
        }
    }
}
