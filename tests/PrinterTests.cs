/*
 * Tests the printer routes of the running host over HTTP, and the command-line print helper as a
 * separate process. The routes report only printers that are both in the allowed list in
 * RegistryManager.PrinterDevice and among the system's print queues. A printer missing from either
 * side becomes NOT_FOUND_PRINTER with status 500. Tests that change the allowed list or the system
 * default restore them in finally blocks.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Printing;
using SmaPri.Server.Helper;
using SmaPri.Server.Printer;
using Xunit;

namespace SmaPri.Tests
{
    public class PrinterTests : HostTest
    {
        private const string NotFoundPrinter = "{\"error\":\"NOT_FOUND_PRINTER\",\"message\":\"5100\"}";

        [Fact]
        public void PrintersListsTheAllowedPrintersWithSpecidAndDriverVersion()
        {
            HttpResponseMessage response = Send(HttpMethod.Get, "printers", Password);
            // The body is compared as an exact string, so the order of printers and of keys in
            // each entry is checked too; a printer with spec id 0 is still listed.
            Assert.Equal("{\"printers\":["
                + "{\"printer_name\":\"RICOH_MP_C3004\",\"specid\":\"101\",\"version\":\"4.2.0.0\"},"
                + "{\"printer_name\":\"Plain_Printer\",\"specid\":\"0\",\"version\":\"10.0.0.1\"},"
                + "{\"printer_name\":\"RICOH_MP_4055\",\"specid\":\"100\",\"version\":\"4.1.0.0\"}]}", Body(response));
        }

        [Fact]
        public void DefaultPrinterIsTheAccountsDefaultWhenItIsAllowed()
        {
            var server = new LocalPrintServer();
            PrintQueue former = server.DefaultPrintQueue;
            try
            {
                // Commit makes the new default take effect in the print system before the route
                // reads it.
                server.DefaultPrintQueue = server.GetPrintQueue("RICOH_MP_4055");
                server.Commit();
                Assert.Equal("{\"printer_name\":\"RICOH_MP_4055\",\"specid\":\"100\",\"version\":\"4.1.0.0\"}", Body(Send(HttpMethod.Get, "default_printer", Password)));

                // The allowed list is a JSON array of name and device-string pairs; keeping only
                // the plain printer leaves the current default out, so the route must refuse
                // rather than pick another printer.
                RegistryManager.PrinterDevice = "[[\"Plain_Printer\",\"winspool,LPT1:,15,45\"]]";
                HttpResponseMessage notAllowed = Send(HttpMethod.Get, "default_printer", Password);
                Assert.Equal(HttpStatusCode.InternalServerError, notAllowed.StatusCode);
                Assert.Equal(NotFoundPrinter, Body(notAllowed));
            }
            finally
            {
                RegistryManager.PrinterDevice = AllPrinters;
                // The default is a machine-wide print setting, so it is put back even when an
                // assertion fails.
                server.DefaultPrintQueue = former;
                server.Commit();
            }
        }

        [Fact]
        public void NoAllowedPrinterThatThePrintSystemHasIsAnError()
        {
            try
            {
                // With the only allowed name unknown to the print system, the list route returns
                // an error instead of an empty list.
                RegistryManager.PrinterDevice = "[[\"Removed_Printer\",\"winspool,USB009,15,45\"]]";
                HttpResponseMessage response = Send(HttpMethod.Get, "printers", Password);
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Equal(NotFoundPrinter, Body(response));
            }
            finally
            {
                RegistryManager.PrinterDevice = AllPrinters;
            }
        }

        [Fact]
        public void PtpcRefusesArgumentsItCannotUse()
        {
            string ptpc = Path.Combine(Path.GetDirectoryName(typeof(HostTest).Assembly.Location), "Ptpc.exe");
            // Each of these argument strings must make the helper exit with the argument error
            // code.
            foreach (string args in new[] { "True", "yes Printers", "False Nothing", "False Print printer" })
            {
                using (Process process = Process.Start(new ProcessStartInfo(ptpc, args) { UseShellExecute = false }))
                {
                    process.WaitForExit();
                    // Unix keeps the low byte of an exit code.
                    Assert.Equal((int)PrintStatus.ErrorArgs & 0xFF, process.ExitCode);
                }
            }
        }
    }
}
