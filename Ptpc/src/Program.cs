/*
 * Runs one mode under the print account and reports through its exit code, a PrintStatus value.
 * The first argument is "true" or "false" and sets debug logging; the second selects the mode.
 * Printers, DefaultPrinter and Validate connect as IPC clients to the shared object the service
 * publishes for that mode. They read their inputs from it and write results or error codes back
 * into it, and still return Ok when they report such errors. Print instead takes the printer, the
 * file and a Base64 UTF-8 print ticket on its command line. Bad arguments give ErrorArgs, and any
 * uncaught exception gives Unknown.
 */
using Jaf.Logging;
using Ptpc.Calsatix;
using SmaPri.Server;
using SmaPri.Server.Helper;
using SmaPri.Server.Printer;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Store.Print;
using SmaPri.Server.WebApi.Store.share;
using SmaPri.Server.WebApi.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using Microsoft.Win32;

namespace Ptpc
{
    /// <summary>
    /// 印刷アカウントで動く補助プログラム: Ptpc.exe "&lt;DebugLog&gt;" "&lt;mode&gt;" ...; the
    /// service reads what it writes into the shared object of its mode, and its exit code (PrintStatus).
    /// </summary>
    static class Program
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Program));

        /// <summary>
        /// The trailing backslash lets GetState append a driver name directly and read that
        /// driver's DriverVersion value.
        /// </summary>
        private const string DriversKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Environments\Windows x64\Drivers\Version-3\";

        static int Main(string[] args)
        {
            EventLogLogger.Application = "Ptpc.exe";
            bool debugLog;
            // At least two arguments are needed, and the first must parse as a bool, for example:
            // Ptpc.exe true Printers.
            if (args.Length < 2 || !bool.TryParse(args[0], out debugLog))
            {
                return (int)PrintStatus.ErrorArgs;
            }
            EventLogLogger.SetLoggingLevel(debugLog ? Level.DEBUG : Level.INFO);
            try
            {
                switch (args[1])
                {
                    case "Printers":
                        return Printers();
                    case "DefaultPrinter":
                        return DefaultPrinter();
                    case "Validate":
                        return Validate();
                    case "Print":
                        // Print needs exactly five arguments. args[4] is Base64-decoded and read
                        // as UTF-8 ticket XML. Invalid Base64 throws a FormatException, which the
                        // catch below turns into Unknown.
                        return args.Length == 5 ? Print(args[2], args[3], Encoding.UTF8.GetString(Convert.FromBase64String(args[4]))) : (int)PrintStatus.ErrorArgs;
                    default:
                        return (int)PrintStatus.ErrorArgs;
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                return (int)PrintStatus.Unknown;
            }
        }

        private static T Connect<T>(string portName, string objectUri)
        {
            // Activator.GetObject only builds a proxy. If the service is not listening, the
            // failure appears at the first member access and reaches Main's catch as Unknown.
            ChannelServices.RegisterChannel(new IpcClientChannel(), IPCPort.EnsureSecurity);
            return (T)Activator.GetObject(typeof(T), "ipc://" + portName + "/" + objectUri);
        }

        /// <summary>
        /// プリンタ一覧: each allowed printer that the print system has.
        /// </summary>
        private static int Printers()
        {
            SharePrinters share = Connect<SharePrinters>(IPCPort.PortPrinters, IPCPort.SharePrinters);
            // device[0] is the printer name. Names the print system does not know make GetState
            // return null and are skipped.
            foreach (string[] device in share.PrinterDevice)
            {
                PrinterStateStore state = GetState(device[0]);
                if (state != null)
                {
                    share.SetInfoPrinter(state);
                }
            }
            // The count is taken after all additions, so NotFoundPrinter is reported only when
            // none of the allowed printers exist here.
            if (share.GetCountPrinter() == 0)
            {
                share.SetError(Error.NotFoundPrinter.ToCode());
            }
            return (int)PrintStatus.Ok;
        }

        /// <summary>
        /// 既定プリンタ: the account's default printer, when it is one of the allowed printers.
        /// </summary>
        private static int DefaultPrinter()
        {
            SharePrinters share = Connect<SharePrinters>(IPCPort.PortDefaultPrinter, IPCPort.ShareDefaultPrinter);
            // DefaultPrintQueue is null when the account has no default printer. That case, like a
            // default outside the allowed list (compared case-insensitively), reports
            // NotFoundPrinter.
            PrintQueue queue = new LocalPrintServer().DefaultPrintQueue;
            PrinterStateStore state = queue == null || !share.PrinterDevice.Any(device => device[0].Equals(queue.Name, StringComparison.OrdinalIgnoreCase))
                ? null : GetState(queue.Name);
            if (state == null)
            {
                share.SetError(Error.NotFoundPrinter.ToCode());
            }
            else
            {
                share.SetInfoPrinter(state);
            }
            return (int)PrintStatus.Ok;
        }

        /// <summary>
        /// 印刷設定の検証: the printer's class checks the settings of the request body; the
        /// checked ticket goes back as the settings to print with.
        /// </summary>
        private static int Validate()
        {
            SharePrinterSettings share = Connect<SharePrinterSettings>(IPCPort.PortPrintReserve, IPCPort.SharePrintReserve);
            Specid specid;
            // The queue is disposed as soon as the spec is known; the printer classes open their
            // own queues.
            using (PrintQueue queue = PrinterHelper.GetPrintQueue(share.PrinterName))
            {
                specid = GetSpecid(queue);
            }
            JsonHelper json = new JsonHelper();
            BasePrinter printer;
            if (specid == Specid.RICOH_COLOR_PRINTER_GENERIC)
            {
                // For a colour Ricoh printer, the body is read as the colour store. The colour and
                // plane settings below are applied only when settings are present.
                PrintRicohColorGeneric settings = json.JsonToObject<RicohColorPrintReserveStore>(share.Body).Print.Settings;
                RicohPrinter ricoh = NewRicohPrinter(share.PrinterName, settings);
                if (settings != null)
                {
                    ricoh.PageOutputColor = settings.Color;
                    ricoh.Cyan = settings.PagePlaneSelectSettings?.Cyan;
                    ricoh.Yellow = settings.PagePlaneSelectSettings?.Yellow;
                    ricoh.Magenta = settings.PagePlaneSelectSettings?.Magenta;
                    ricoh.Black = settings.PagePlaneSelectSettings?.Black;
                }
                printer = ricoh;
            }
            else if (specid == Specid.RICOH_MONOCHROME_PRINTER_GENERIC)
            {
                printer = NewRicohPrinter(share.PrinterName, json.JsonToObject<RicohMonoPrintReserveStore>(share.Body).Print.Settings);
            }
            else
            {
                // An unknown printer has only its copy count checked. Missing settings leave Copy
                // null, and BasePrinter then raises no copy error.
                printer = new BasePrinter(share.PrinterName);
                printer.Copy = json.JsonToObject<UnknownPrintReserveStore>(share.Body).Print.Settings?.Copy;
            }

            if (!printer.Validate())
            {
                // Writes three index-aligned lists: the refused setting names, their messages and
                // their codes. The exit code stays Ok because the error travels through the shared
                // object.
                share.SetError(printer.ErrorProperty, printer.ErrorReason.Select(reason => reason.ToMessage()).ToList(),
                    printer.ErrorReason.Select(reason => reason.ToCode()).ToList());
                return (int)PrintStatus.Ok;
            }
            // The spec goes back as the enum's integer value in text form.
            share.SpecId = ((int)specid).ToString();
            // Serializes the ticket the printer class built into XML text for the service.
            share.Settings = new StreamReader(printer.PrintTicket.GetXmlStream()).ReadToEnd();
            return (int)PrintStatus.Ok;
        }

        /// <summary>
        /// Copies each setting across. A missing nested group, such as SecretPrintSettings, leaves
        /// its properties null through the ?. operator.
        /// </summary>
        private static RicohPrinter NewRicohPrinter(string printerName, PrintRicohMonoGeneric settings)
        {
            RicohPrinter printer = new RicohPrinter(printerName);
            if (settings != null)
            {
                printer.Copy = settings.Copy;
                printer.SecretId = settings.SecretPrintSettings?.SecretId;
                printer.SecretPassword = settings.SecretPrintSettings?.SecretPassword;
                printer.RicPrintSample = settings.SecretPrintSettings?.RicPrintSample;
                printer.PageOrientation = settings.PageOrientation;
                printer.PageMediaSize = settings.PageMediaSize;
                printer.PagePerSheet = settings.AggregateSettings?.PagePerSheet;
                printer.PresentationDirection = settings.AggregateSettings?.PresentationDirection;
                printer.AggregateBorder = settings.AggregateSettings?.AggregateBorder;
                printer.DuplexingDirection = settings.DuplexingDirection;
                printer.BookletOption = settings.BookletSettings?.BookletOption;
                printer.PageResolution = settings.PageResolution;
                printer.UserAuthenticationLoginUserNameType = settings.JobUserAuthenticationSettings?.UserAuthenticationLoginUserNameType;
                printer.LoginUserName = settings.JobUserAuthenticationSettings?.LoginUserName;
                printer.LoginPassword = settings.JobUserAuthenticationSettings?.LoginPassword;
                printer.JobInputBin = settings.JobInputBin;
                printer.JobStapleAllDocuments = settings.JobStapleAllDocuments;
                printer.JobHolePunch = settings.JobHolePunch;
            }
            return printer;
        }

        /// <summary>
        /// 印刷: the printer becomes the account's default, with the checked ticket as its user
        /// ticket, while the application of the file's type prints the file; the former default
        /// printer is put back afterwards.
        /// </summary>
        private static int Print(string printerName, string file, string ticket)
        {
            LocalPrintServer server = new LocalPrintServer();
            // Captured before anything changes so that the finally block below can restore it.
            PrintQueue former = server.DefaultPrintQueue;
            try
            {
                PrintQueue queue = server.GetPrintQueue(printerName);
                // Parses the ticket XML. Bad XML or an unknown printer throws inside this try and
                // yields ErrorDefaultPrinter.
                queue.UserPrintTicket = new PrintTicket(new MemoryStream(Encoding.UTF8.GetBytes(ticket)));
                // Commit writes the queue's user ticket; server.Commit then writes the new
                // default. Both must be committed before the application starts.
                queue.Commit();
                server.DefaultPrintQueue = queue;
                server.Commit();
            }
            catch (Exception e)
            {
                logger.Error(e);
                return (int)PrintStatus.ErrorDefaultPrinter;
            }
            try
            {
                // The finally block restores the former default even if RunApplication throws.
                // When there was no former default, the chosen printer stays the default.
                return RunApplication(printerName, file);
            }
            finally
            {
                if (former != null)
                {
                    server.DefaultPrintQueue = former;
                    server.Commit();
                }
            }
        }

        private static int RunApplication(string printerName, string file)
        {
            AppVersion2 app = new AppVersion2();
            // GetVersion fills the application paths read below, so it must run before the switch.
            app.GetVersion();
            string quoted = "\"" + file + "\"";
            string application = null;
            // The default "/p" argument serves Excel, PowerPoint, PDF and text. Word replaces it
            // with its own switches, and images use rundll32 instead.
            string args = "/p " + quoted;
            switch (Path.GetExtension(file).TrimStart('.').ToLowerInvariant())
            {
                case "doc":
                case "docx":
                    // The trailing "x" picks the newer format's application: "a.DOCX" uses
                    // app.Docx, while "a.doc" uses app.Doc.
                    application = (file.EndsWith("x", StringComparison.OrdinalIgnoreCase) ? app.Docx : app.Doc).filepath;
                    args = "/q /n /mFilePrintDefault /mFileExit " + quoted;
                    break;
                case "xls":
                case "xlsx":
                    application = (file.EndsWith("x", StringComparison.OrdinalIgnoreCase) ? app.Xlsx : app.Xls).filepath;
                    break;
                case "ppt":
                case "pptx":
                    application = (file.EndsWith("x", StringComparison.OrdinalIgnoreCase) ? app.Pptx : app.Ppt).filepath;
                    break;
                case "pdf":
                    application = app.SkyPdf.filepath;
                    break;
                case "txt":
                    application = app.Notepad.filepath;
                    break;
                case "jpg":
                case "jpeg":
                case "bmp":
                case "png":
                case "tif":
                case "tiff":
                case "gif":
                    // Images are handled only when a photo viewer path was found. Otherwise
                    // application stays null and the result is ErrorApplication.
                    if (!string.IsNullOrEmpty(app.PhotoViewer.filepath))
                    {
                        application = Path.Combine(Environment.GetEnvironmentVariable("windir"), "system32", "rundll32.exe");
                        // ImageView_PrintTo with /pt prints the file to the named printer.
                        args = "\"" + app.PhotoViewer.filepath + "\", ImageView_PrintTo /pt " + quoted + " \"" + printerName + "\"";
                    }
                    break;
            }
            if (string.IsNullOrEmpty(application))
            {
                logger.Error(file + SmaPriLib.Properties.SmaPriResources.ErrorNotFoundApplication);
                return (int)PrintStatus.ErrorApplication;
            }

            Process process;
            try
            {
                // With UseShellExecute false, application must be an executable path; file
                // associations are not used.
                process = Process.Start(new ProcessStartInfo(application, args) { UseShellExecute = false });
            }
            catch (Exception e)
            {
                logger.Error(e);
                return (int)PrintStatus.ErrorApplication;
            }
            using (process)
            {
                // PrintTimeout is in seconds, so a value of 60 waits 60000 ms.
                if (!process.WaitForExit(RegistryManager.PrintTimeout * 1000))
                {
                    // Without the kill setting the application keeps running, but the result is
                    // still TimeoutApplication.
                    if (RegistryManager.PrintTimeoverKill)
                    {
                        process.Kill();
                    }
                    return (int)PrintStatus.TimeoutApplication;
                }
                return process.ExitCode == 0 ? (int)PrintStatus.Ok : (int)PrintStatus.ErrorApplication;
            }
        }

        private static PrinterStateStore GetState(string printerName)
        {
            try
            {
                using (PrintQueue queue = PrinterHelper.GetPrintQueue(printerName))
                {
                    PrinterStateStore state = new PrinterStateStore();
                    state.PrinterName = queue.Name;
                    state.Specid = ((int)GetSpecid(queue)).ToString();
                    // A missing key gives null and a missing value gives the "" default, so both
                    // end as "".
                    state.Version = (string)Registry.GetValue(DriversKey + queue.QueueDriver.Name, "DriverVersion", "") ?? "";
                    return state;
                }
            }
            catch (PrintQueueException e)
            {
                logger.Debug(e);
                return null;
            }
        }

        /// <summary>
        /// Ricoh drivers get the Ricoh generic specs, colour or monochrome by what the printer can
        /// print; any other driver is an unknown printer.
        /// </summary>
        private static Specid GetSpecid(PrintQueue queue)
        {
            // The driver name prefix is compared case-insensitively, so "ricoh ..." also counts as
            // a Ricoh driver.
            if (!queue.QueueDriver.Name.StartsWith("RICOH", StringComparison.OrdinalIgnoreCase))
            {
                return Specid.UNKNOWN_PRINTER;
            }
            return queue.GetPrintCapabilities().OutputColorCapability.Contains(OutputColor.Color)
                ? Specid.RICOH_COLOR_PRINTER_GENERIC : Specid.RICOH_MONOCHROME_PRINTER_GENERIC;
        }
    }
}
