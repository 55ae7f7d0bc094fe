/*
 * Tests routes of the running host that need no login, and the Basic challenge for one that does.
 * It then runs the built service under mono-service on a free port and stops it. The port is
 * written into the settings and flushed first, so the new process reads it. The test polls the
 * port, kills the process whose id is in the lock file, and looks for the version entry in the
 * event log files under Root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using SmaPri.Server.Helper;
using Xunit;

namespace SmaPri.Tests
{
    public class ServiceTests : HostTest
    {
        [Fact]
        public void SysinfoGivesVersionEditionAndTrialDaysWithoutLogin()
        {
            // Sent with no password; expire holds the trial days left as a string.
            HttpResponseMessage response = Send(HttpMethod.Get, "sysinfo");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("{\"edition\":\"premium\",\"expire\":\"30\",\"version\":\"1.0.0.0\"}", Body(response));
        }

        [Fact]
        public void StatusOfAnUnknownJobIsNotFound()
        {
            HttpResponseMessage response = Send(HttpMethod.Get, "print/jobs/00000000-0000-0000-0000-000000000000");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("{\"error\":\"NOT_FOUND_JOBID\",\"message\":\"5200\"}", Body(response));
        }

        [Fact]
        public void ProtectedRouteWithoutLoginAsksForIt()
        {
            // Without a password, a protected route answers 401 with exactly one challenge, using
            // the Basic scheme.
            HttpResponseMessage response = Send(HttpMethod.Get, "apps");
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Basic", response.Headers.WwwAuthenticate.Single().Scheme);
        }

        [Fact]
        public void ServiceStartsUnderMonoServiceLogsItsVersionsAndStops()
        {
            int port = FreePort();
            RegistryManager.ServicePort = port;
            FlushSettings();
            string bin = Path.GetDirectoryName(typeof(SmaPri.Server.Launcher).Assembly.Location);
            string lockFile = Path.Combine(Root, "service.lock");
            // The launcher exits while the service keeps running, so waiting on it does not mean
            // the port is open yet.
            Process.Start(new ProcessStartInfo("mono-service", "-l:" + lockFile + " SmaPri.exe") { WorkingDirectory = bin, UseShellExecute = false }).WaitForExit();

            string body = null;
            // Up to 100 tries, 100 ms apart, give about ten seconds; if all fail, body stays null
            // and the assertion below fails.
            for (int i = 0; i < 100 && body == null; i++)
            {
                try
                {
                    body = new WebClient().DownloadString("http://127.0.0.1:" + port + "/sysinfo");
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
            Assert.Contains("\"edition\":\"premium\"", body);

            // mono-service runs the service as a daemon, not a child of this process.
            string pid = File.ReadAllText(lockFile).Trim();
            // kill with no signal option sends SIGTERM; the loop then waits up to about ten
            // seconds for /proc/<pid> to disappear.
            Process.Start("kill", pid).WaitForExit();
            for (int i = 0; i < 100 && Directory.Exists("/proc/" + pid); i++)
            {
                Thread.Sleep(100);
            }
            Assert.False(Directory.Exists("/proc/" + pid));
            // Once the process is gone, nothing should listen on the port, so the connection must
            // be refused.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
            Assert.Contains(Directory.GetFiles(Path.Combine(Root, "eventlog", "Application")).Select(File.ReadAllText),
                entry => entry.Contains("OS version: ") && entry.Contains("Product version: 1.0.0.0"));
        }
    }
}
