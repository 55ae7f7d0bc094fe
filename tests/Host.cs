using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using SmaPri.Server;
using SmaPri.Server.Helper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmaPri.Tests
{
    /// <summary>
    /// Gives every test a registry and an event log of its own run (Mono keeps them where these
    /// variables say), and the service started once through the Launcher.
    /// </summary>
    public abstract class HostTest
    {
        protected static readonly string Root = Path.Combine(Path.GetTempPath(), "smapri-tests-" + Guid.NewGuid().ToString("N"));
        protected const string Password = "Print-Pass1";
        protected static readonly string PdfViewerFolder = Path.Combine(Root, "SkyPDF");
        protected const string AllPrinters = "[[\"RICOH_MP_C3004\",\"winspool,USB001,15,45\"],[\"Plain_Printer\",\"winspool,LPT1:,15,45\"],[\"RICOH_MP_4055\",\"winspool,USB002,15,45\"]]";
        private static int _port;

        static HostTest()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Root, "eventlog"));
            // The print account of stubs/host/run, set as the admin tool would, and a PDF viewer
            // install folder of this run's own (written out at once: the service reads the key
            // under another name, which Mono loads from disk).
            RegistryManager.PrintAccountName = "printuser";
            Directory.CreateDirectory(PdfViewerFolder);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SkyCom\SkyPDF Viewer"))
            {
                key.SetValue("InstallPath", PdfViewerFolder);
                key.Flush();
            }
            // What Windows keeps of the stand-in printers' drivers, and all of them allowed, as
            // stubs/host/run sets them.
            foreach (string file in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(HostTest).Assembly.Location), "printers")))
            {
                XElement printer = XElement.Load(file);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Environments\Windows x64\Drivers\Version-3\" + (string)printer.Attribute("driver")))
                {
                    key.SetValue("DriverVersion", (string)printer.Attribute("driverVersion"));
                    key.Flush();
                }
            }
            RegistryManager.PrinterDevice = AllPrinters;
            // The test runner's domain has no entry assembly, which the service takes for the
            // folder it runs from: running this one makes it so, as the service's exe would.
            if (Assembly.GetEntryAssembly() == null)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(HostTest).Assembly.Location);
            }
        }

        protected static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Writes the settings out at once, so that a program started now reads them.
        /// </summary>
        protected static void FlushSettings()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Melnetra\PrintService", true))
            {
                key.Flush();
            }
        }

        /// <summary>
        /// Runs the steps with the stand-in DLLs reading tables of the test's own: the host's
        /// accounts, and the given file with the given text.
        /// </summary>
        protected static void WithTables(string file, string text, Action steps)
        {
            string tables = Environment.GetEnvironmentVariable("WIN32_TABLES");
            string own = Directory.CreateDirectory(Path.Combine(Root, "tables-" + Guid.NewGuid().ToString("N"))).FullName;
            File.Copy(Path.Combine(tables, "accounts"), Path.Combine(own, "accounts"));
            File.WriteAllText(Path.Combine(own, file), text);
            try
            {
                Environment.SetEnvironmentVariable("WIN32_TABLES", own);
                steps();
            }
            finally
            {
                Environment.SetEnvironmentVariable("WIN32_TABLES", tables);
            }
        }

        protected static HttpResponseMessage Send(HttpMethod method, string path, string password = null, HttpContent content = null)
        {
            lock (Root)
            {
                if (_port == 0)
                {
                    _port = FreePort();
                    RegistryManager.ServicePort = _port;
                    Launcher.Start();
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => Launcher.Stop();
                }
            }
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(method, "http://127.0.0.1:" + _port + "/" + path) { Content = content };
                if (password != null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("any:" + password)));
                }
                return client.SendAsync(request).Result;
            }
        }

        protected static HttpResponseMessage Reserve(string printer, string filename, string settings)
        {
            string body = "{\"print\":{\"printer_name\":\"" + printer + "\",\"filename\":\"" + filename + "\",\"settings\":" + settings + "}}";
            return Send(HttpMethod.Post, "print/reserve", Password, new StringContent(body, Encoding.UTF8, "application/json"));
        }

        protected static string JobidOf(HttpResponseMessage reserved)
        {
            string body = Body(reserved);
            Assert.StartsWith("{\"jobid\":\"", body);
            return body.Substring(10, 36);
        }

        /// <summary>
        /// The service's job table, by job id.
        /// </summary>
        protected static System.Collections.IDictionary Jobs
        {
            get { return (System.Collections.IDictionary)typeof(SmaPri.Server.WebApi.Jobid.JobidTable).GetField("_hash", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Moves the job's reservation 601 seconds into the past.
        /// </summary>
        protected static void Expire(string jobid)
        {
            object store = Jobs[jobid];
            store.GetType().GetField("_reserveStartTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(store, DateTime.Now.Ticks - 601L * 10000000);
        }

        protected static string Body(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}

namespace SmaPri.Tests
{
    /// <summary>
    /// Run by HostTest so that the test domain has an entry assembly in the output folder.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
        }
    }
}
