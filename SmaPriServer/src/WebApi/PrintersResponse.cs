/*
 * Implements web API request handlers, each doing its work in the constructor and producing the
 * body from GetResponseMessage. Printers and PrintReserve publish a shared object over a .NET
 * Remoting IPC channel, run a helper executable as the requesting user, and read back what that
 * process wrote into the object. PrintReserve validates a print request and registers a job id in
 * JobidTable in the upload-wait state. PrintJobsExecute stores the uploaded file, queues the job
 * and moves it to insert-wait, while PrintJobsStatus and PrintJobsCancel read or change that
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Jaf.Logging;

using SmaPri.Server.Authentication;
using SmaPri.Server.Helper;
using SmaPri.Server.PeltazoUtil;

using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Store.share;
using SmaPri.Server.WebApi.Util;

using SmaPriLib.Properties;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using IPC = System.Runtime.Remoting.Channels.Ipc;

namespace SmaPri.Server.WebApi
{
    class Printers
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Printers));

        private PrintersStore _printers;

        /// <summary>
        /// Static and locked around the whole channel lifetime, so Printers requests register, use
        /// and remove the fixed-name channel one at a time.
        /// </summary>
        static IDictionary _properties = new Hashtable();

        public Printers(AuthHelper auth)
        {
            /// <summary>
            /// テストモードの場合、有効期限を確認
            /// </summary>
            Operation.Expire();

            SharePrinters sharePrinters = null;

            lock (_properties)
            {
                // The device list goes into the shared object before the helper runs, and the
                // object's PrinterStateStore is read after it exits.
                sharePrinters = new SharePrinters(SmaPri.Server.Helper.PrinterHelper.GetPrinterDeviceList());
                _properties["name"] = IPCPort.ChPrinters;
                _properties["portName"] = IPCPort.PortPrinters;
                _properties["authorizedGroup"] = "Users";
                _properties["exclusiveAddressUse"] = false;

                IPC.IpcServerChannel serverChannel = null;
                try
                {
                    serverChannel = new IPC.IpcServerChannel(_properties, null);
                    ChannelServices.RegisterChannel(serverChannel, IPCPort.EnsureSecurity);
                    // Publishes the object under the IPCPort.SharePrinters URI, so the helper
                    // process reaches it through this channel.
                    RemotingServices.Marshal(sharePrinters, IPCPort.SharePrinters, typeof(SharePrinters));

                    string command = System.IO.Path.Combine(InfoHelper.GetExePath(), "Ptpc.exe");
                    StringBuilder args = new StringBuilder();
                    // Arguments are the quoted debug-log setting followed by the quoted mode word,
                    // each with a trailing space.
                    args.Append("\"" + RegistryManager.DebugLog + "\" ");
                    args.Append("\"Printers\" ");

                    Executor executor = new Executor();
                    // Runs the helper with the request's credentials. Any nonzero return is
                    // reported as an unknown error, whatever the shared object holds.
                    int ret = executor.Run(auth.Id, auth.Pass, auth.Domain, command, args.ToString(), false, false);
                    if (ret != 0)
                    {
                        throw new InternalServerException(Error.Unknown, SmaPriResources.ErrorPrinterInfo);
                    }
                    // Only the not-found-printer code becomes an error here; other error codes
                    // fall through and the list is returned as it is.
                    if (sharePrinters.IsError() && sharePrinters.ErrorCode.Equals(Error.NotFoundPrinter.ToCode()))
                    {
                        throw new InternalServerException(Error.NotFoundPrinter);
                    }
                }
                finally
                {
                    // Disconnect and unregister run whether the helper succeeded or threw, so the
                    // next request can register the same channel. A failed disconnect is only
                    // logged, so unregistering still happens.
                    try
                    {
                        if (sharePrinters != null)
                        {
                            RemotingServices.Disconnect(sharePrinters);
                        }
                    }
                    catch (System.Exception e)
                    {
                        logger.Warn(SmaPriResources.DebugFailureObjectDisconnect + e.ToString());
                    }
                    if (serverChannel != null)
                    {
                        ChannelServices.UnregisterChannel(serverChannel);
                    }
                }
            }

            // Reached only when no exception escaped, so sharePrinters is set.
            _printers = new PrintersStore();
            _printers.List = sharePrinters.PrinterStateStore;
        }

        public string GetResponseMessage()
        {
            JsonHelper json = new JsonHelper();
            // Serializes to a JSON object holding a "printers" array.
            return json.ObjectToJson<PrintersStore>(_printers);
        }
    }

    class PrintJobsCancel
    {
        /// <summary>
        /// Marks the job cancelled and throws NotFoundJobid for an unknown id; the response body is
        /// empty.
        /// </summary>
        public PrintJobsCancel(string jobid)
        {
            SmaPri.Server.WebApi.Jobid.JobidTable jobidTable = new SmaPri.Server.WebApi.Jobid.JobidTable();
            jobidTable.Cancel(jobid);
        }
        public string GetResponseMessage()
        {
            return string.Empty;
        }
    }

    class PrintJobsExecute
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(PrintJobsExecute));

        private string _jobid;

        public PrintJobsExecute(string jobid, HttpServer.IHttpRequest request, AuthHelper auth, bool putMethod)
        {
            /// <summary>
            /// テストモードの場合、有効期限を確認
            /// </summary>
            Operation.Expire();

            _jobid = jobid;

            SmaPri.Server.WebApi.Jobid.JobidTable jobidTable = new SmaPri.Server.WebApi.Jobid.JobidTable();
            // IsUploadWait itself throws for a job in the wrong state or past its window, so false
            // here means the id is unknown.
            if (!jobidTable.IsUploadWait(_jobid))
            {
                throw new InternalServerException(Error.NotFoundJobid, MethodBase.GetCurrentMethod().ToString() + SmaPriResources.FunctionError);
            }

            UploadFileManager manager = new UploadFileManager();
            // A PUT carries the raw file as the body; otherwise the body is decoded as multipart
            // form data into the job's save folder.
            if (putMethod)
            {
                //ファイル保存
                string currentSavePath = jobidTable.GetPrintFile(jobid);
                string basePath = manager.GetSavePath(jobid);

                //保存場所のパーミッション権限設定
                manager.CreateTempFolder();
                // Folders are prepared before the file is opened, because FileStream does not
                // create missing directories.
                manager.CreateRestrictedFolder(basePath, auth.Id, auth.Domain);

                // FileMode.Create overwrites a file left by an earlier attempt.
                using (FileStream fileStream = new FileStream(currentSavePath, FileMode.Create))
                {
                    using (Stream requestBodyStream = request.Body)
                    {
                        int length = 0;
                        byte[] bytes = new byte[4 * 1024];
                        // Copies the body in 4 KB chunks until Read returns 0.
                        while ((length = requestBodyStream.Read(bytes, 0, bytes.Length)) > 0)
                        {
                            fileStream.Write(bytes, 0, length);
                        }
                    }
                }
            }
            else
            {
                HttpServer.FormDecoders.MultipartDecoder multipart = new HttpServer.FormDecoders.MultipartDecoder(manager.GetSavePath(jobid), false);
                //MultipartDecoder.DecodeのみconvertToRelativePath関数実行を引数falseで行わないので、
                //あえて引数falseとする
                HttpServer.HttpForm form = multipart.Decode(request.Body, request.Headers["Content-Type"], System.Text.Encoding.UTF8);
                // The form must carry action=put, compared case-insensitively; any other value
                // marks the job UploadError.
                if (!form["action"].Value.Equals("put", StringComparison.OrdinalIgnoreCase))
                {
                    jobidTable.UpdateStatus(_jobid, JobState.UploadError);
                    throw new BadRequestException("action", BadRequest.BadInvalidInputValue);
                }
            }

            // Both upload paths are checked the same way: the file must exist at the path derived
            // from the reserved name, or the job is marked UploadError.
            string file = jobidTable.GetPrintFile(_jobid);
            if (!System.IO.File.Exists(file))
            {
                jobidTable.UpdateStatus(_jobid, JobState.UploadError);
                throw new BadRequestException(DataMember.GetAttributeName<PrintInfoStore>("Filename"), BadRequest.BadNotFoundUploadFile);
            }

            // The job is queued with the caller's credentials and only then moved to InsertWait,
            // which also stops Add from evicting it from the ring.
            SmaPri.Server.Printer.PrintJobsTable.Enqueue(new SmaPri.Server.Printer.PrintJobsInfo(jobid, auth.Id, auth.Pass, auth.Domain));

            jobidTable.UpdateStatus(_jobid, JobState.InsertWait);
            logger.Debug(SmaPriResources.DebugPrintQueAdd);
        }

        public string GetResponseMessage()
        {
            return string.Empty;
        }
    }

    class PrintJobsStatus
    {
        private string _jobid;

        public PrintJobsStatus(string jobid)
        {
            _jobid = jobid;
        }

        /// <summary>
        /// The lookup happens here rather than in the constructor, so the state reflects the moment
        /// the response is built, including the switch to UploadError for an expired upload.
        /// </summary>
        public string GetResponseMessage()
        {
            SmaPri.Server.WebApi.Jobid.JobidTable jobidTable = new SmaPri.Server.WebApi.Jobid.JobidTable();
            JobStatusStore store = jobidTable.GetStatus(_jobid);

            JsonHelper json = new JsonHelper();
            return json.ObjectToJson<JobStatusStore>(store);
        }
    }

    class PrintReserve
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(PrintReserve));

        private string _jobid;

        static IDictionary _properties = new Hashtable();

        public PrintReserve(string body, AuthHelper auth, string fromIP)
        {
            /// <summary>
            /// 課金モードのチェック
            /// </summary>
            Operation.UpdateMode();

            /// <summary>
            /// テストモードの場合、有効期限を確認
            /// </summary>
            Operation.Expire();

            JsonHelper json = new JsonHelper();
            // fromIP comes from the connection and overrides anything parsed from the body.
            PrintReserveStore _body = json.JsonToObject<PrintReserveStore>(body);
            _body.fromIP = fromIP;

            //存在するプリンタに対して印刷予約処理を行っているかチェックする
            string[][] printerDeviceList = SmaPri.Server.Helper.PrinterHelper.GetPrinterDeviceList();
            bool isJobExistPrinter = false;
            // Matches the requested name case-insensitively against the first column of each
            // device-list row.
            for (int i = 0; i < printerDeviceList.Length; i++)
            {
                if (_body.Print.PrinterName.Equals(printerDeviceList[i][0], StringComparison.OrdinalIgnoreCase))
                {
                    isJobExistPrinter = true;
                    break;
                }
            }
            if (!isJobExistPrinter)
            {
                throw new InternalServerException(Error.NotFoundPrinter);
            }

            SmaPri.Server.WebApi.Util.UploadFileManager manager = new SmaPri.Server.WebApi.Util.UploadFileManager();
            // A name that would make the save path too long is shortened before the character
            // check, so the name that is checked is the one stored.
            if (manager.IsSavePathOverLimit(_body.Print.Filename))
            {
                logger.Debug(SmaPriResources.DebugCutUploadFilename);
                _body.Print.Filename = manager.CutFileName(_body.Print.Filename);
            }
            string requestFilename = _body.Print.Filename;
            // Rejects names containing characters invalid in a file name, which include path
            // separators, and the names "." and "..". A null name skips this check.
            if (requestFilename != null &&
                (requestFilename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                 requestFilename == "." || requestFilename == ".."))
            {
                throw new BadRequestException(DataMember.GetAttributeName<PrintInfoStore>("Filename"), BadRequest.BadInvalidInputValue);
            }

            SmaPri.Server.WebApi.Jobid.JobidTable jobidTable = new SmaPri.Server.WebApi.Jobid.JobidTable();

            // The application lookup and the extension check run as the requesting user.
            using (new Impersonate(auth.Id, auth.Pass, auth.Domain))
            { 
                /// <summary>
                /// 対応印刷アプリケーションの一覧を取得する
                /// </summary>
                AppVersion2 app = new AppVersion2();
                app.GetVersion();

                /// <summary>
                /// アプリケーション関連付けvalidate
                /// </summary>
                string assoc = System.IO.Path.GetExtension(_body.Print.Filename).TrimStart('.');
                if (!IsAssoc(assoc, app))
                {
                    throw new InternalServerException(Error.NotFoundApplication);
                }
            }

            SharePrinterSettings settings = null;

            // Static lock as in Printers: the reserve channel has a fixed name and port, and one
            // request uses it at a time.
            lock (_properties)
            {
                settings = new SharePrinterSettings();

                _properties["name"] = IPCPort.ChPrintReserve;
                _properties["portName"] = IPCPort.PortPrintReserve;
                _properties["authorizedGroup"] = "Users";
                _properties["exclusiveAddressUse"] = false;

                IPC.IpcServerChannel serverChannel = null;
                try
                {
                    serverChannel = new IPC.IpcServerChannel(_properties, null);
                    ChannelServices.RegisterChannel(serverChannel, IPCPort.EnsureSecurity);

                    // Both the raw JSON and the parsed print info go to the helper, which runs in
                    // "Validate" mode and writes its result back into the shared object.
                    settings.Body = body;
                    settings.SetPrintInfo(_body);
                    RemotingServices.Marshal(settings, IPCPort.SharePrintReserve, typeof(SharePrinterSettings));

                    string command = System.IO.Path.Combine(InfoHelper.GetExePath(), "Ptpc.exe");
                    StringBuilder args = new StringBuilder();
                    args.Append("\"" + RegistryManager.DebugLog + "\" ");
                    args.Append("\"Validate\" ");

                    Executor executor = new Executor();
                    int ret = executor.Run(auth.Id, auth.Pass, auth.Domain, command, args.ToString(), false, false);
                    if (ret != 0)
                    {
                        throw new InternalServerException(Error.Unknown, SmaPriResources.ErrorValidate);
                    }

                    // A validation failure reported by the helper becomes a bad request carrying
                    // its field, reason and reason code.
                    if (settings.IsError())
                    {
                        throw new BadRequestException(settings.BadRequest, settings.BadReason, settings.BadReasonCode);
                    }

                    // The helper's spec id and settings replace the request's values before the
                    // job is stored.
                    _body.Print.Specid = settings.SpecId;
                    _body.Print.Settings = settings.Settings;
                }
                finally
                {
                    try
                    {
                        if (settings != null)
                        {
                            RemotingServices.Disconnect(settings);
                        }
                    }
                    catch (System.Exception e)
                    {
                        logger.Warn(SmaPriResources.DebugFailureObjectDisconnect + e.ToString());
                    }
                    if (serverChannel != null)
                    {
                        ChannelServices.UnregisterChannel(serverChannel);
                    }
                }
            }

            // Add issues the id in InsertWait, and it is moved straight to UploadWait, the state
            // PrintJobsExecute requires. Add throws PrintJobidOverLimit when the slot it needs
            // still holds an active job.
            _jobid = jobidTable.Add(_body);
            jobidTable.UpdateStatus(_jobid, JobState.UploadWait);
        }

        public string GetResponseMessage()
        {
            PrintReserveResponseStore response = new PrintReserveResponseStore();
            response.Jobid = _jobid;

            JsonHelper json = new JsonHelper();
            return json.ObjectToJson<PrintReserveResponseStore>(response);
        }

        /// <summary>
        /// Builds the allowed extensions from the applications whose filepath is set and compares
        /// them case-insensitively; "TXT" passes when the Notepad entry has a path. Spreadsheet,
        /// presentation and the extra image formats count only when the current mode code is above
        /// the Trial code.
        /// </summary>
        private bool IsAssoc(string assoc, AppVersion2 app)
        {
            List<string> def = new List<string>();

            if (!string.IsNullOrEmpty(app.Doc.filepath))
            {
                def.Add("doc");
            }
            if (!string.IsNullOrEmpty(app.Docx.filepath))
            {
                def.Add("docx");
            }
            if (ModeExtension.ToCode(Operation.Mode.Trial) < Operation.GetMode() )
            {
                if (!string.IsNullOrEmpty(app.Xls.filepath))
                {
                    def.Add("xls");
                }
                if (!string.IsNullOrEmpty(app.Xlsx.filepath))
                {
                    def.Add("xlsx");
                }
                if (!string.IsNullOrEmpty(app.Ppt.filepath))
                {
                    def.Add("ppt");
                }
                if (!string.IsNullOrEmpty(app.Pptx.filepath))
                {
                    def.Add("pptx");
                }
            }
            if (!string.IsNullOrEmpty(app.SkyPdf.filepath))
            {
                def.Add("pdf");
            }
            if (!string.IsNullOrEmpty(app.Notepad.filepath))
            {
                def.Add("txt");
            }
            if (!string.IsNullOrEmpty(app.PhotoViewer.filepath))
            {
                def.Add("jpg");
                def.Add("jpeg");
                if (ModeExtension.ToCode(Operation.Mode.Trial) < Operation.GetMode())
                {
                    def.Add("bmp");
                    def.Add("png");
                    def.Add("tif");
                    def.Add("tiff");
                    def.Add("gif");
                }
            }

            foreach (string s in def)
            {
                if (assoc.Equals(s, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
