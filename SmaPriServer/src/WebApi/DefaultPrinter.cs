/*
 * Finds the caller's default printer. It runs a helper executable with the caller's credentials
 * and reads the helper's answer from a SharePrinters object published over an IPC remoting
 * channel. A lock on a static object makes concurrent requests run this sequence one at a time.
 * Each run registers a channel under a fixed name and port and unregisters it in finally. The
 * first printer state the helper reports becomes the JSON response.
 */
using Jaf.Logging;
using SmaPri.Server.Authentication;
using SmaPri.Server.Helper;
using SmaPri.Server.PeltazoUtil;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Store.share;
using SmaPri.Server.WebApi.Util;
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using SmaPriLib.Properties;

namespace SmaPri.Server.WebApi
{
    /// <summary>
    /// 3.7 規定プリンタ取得
    /// </summary>
    class DefaultPrinter
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(DefaultPrinter));

        /// <summary>
        /// 既定プリンタ情報
        /// </summary>
        private PrinterStateStore _printer;

        /// <summary>
        /// IPCChannelのプロパティ情報
        /// </summary>
        private static IDictionary _properties = new Hashtable();

        /// <summary>
        /// Throws InternalServerException if the helper exits with a non-zero code or reports
        /// NotFoundPrinter.
        /// </summary>
        public DefaultPrinter(AuthHelper auth)
        {
            Operation.Expire();
            SharePrinters sharePrinters = null;
            // The static property dictionary also serves as the lock object, so two requests never
            // register the same channel name and port at the same time.
            lock (_properties)
            {
                sharePrinters = new SharePrinters(PrinterHelper.GetPrinterDeviceList());
                _properties["name"] = IPCPort.ChDefaultPrinter;
                _properties["portName"] = IPCPort.PortDefaultPrinter;
                _properties["authorizedGroup"] = "Users";
                _properties["exclusiveAddressUse"] = false;

                IpcServerChannel IpcChannel = null;
                try
                {
                    IpcChannel = new IpcServerChannel(_properties, null);
                    // The channel is registered and the object is published under its shared name
                    // before the executable starts, so the helper can reach it as soon as it runs.
                    ChannelServices.RegisterChannel(IpcChannel, IPCPort.EnsureSecurity);
                    System.Runtime.Remoting.RemotingServices.Marshal(sharePrinters, IPCPort.ShareDefaultPrinter, typeof(SharePrinters));
                    //EXE起動
                    string path = System.IO.Path.Combine(InfoHelper.GetExePath(), "Ptpc.exe");
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\"" + RegistryManager.DebugLog + "\" ");
                    builder.Append("\"DefaultPrinter\" ");

                    Executor executor = new Executor();
                    // Executor.Run returns the helper's exit code, and only 0 counts as success.
                    int exitCode = executor.Run(auth.Id, auth.Pass, auth.Domain, path, builder.ToString(), false, false);
                    if (exitCode != 0) { throw new InternalServerException(Error.Unknown, SmaPriResources.ErrorPrinterInfo); }
                    // The helper reports failures through sharePrinters. Only NotFoundPrinter is
                    // mapped to its own error here; any other reported code goes on to the normal
                    // result.
                    if (sharePrinters.IsError() && sharePrinters.ErrorCode.Equals(Error.NotFoundPrinter.ToCode()))
                    {
                        throw new InternalServerException(Error.NotFoundPrinter);
                    }
                }
                finally
                {
                    // A failed disconnect is only logged, so the channel below is still
                    // unregistered.
                    try
                    {
                        if (sharePrinters != null)
                        {
                            System.Runtime.Remoting.RemotingServices.Disconnect(sharePrinters);
                        }
                    }
                    catch (System.Exception e)
                    {
                        logger.Warn(SmaPriResources.DebugFailureObjectDisconnect + e.ToString());
                    }
                    // Unregistering frees the IPC port so the next request can register it again.
                    if (IpcChannel != null)
                    {
                        //Portの開放
                        ChannelServices.UnregisterChannel(IpcChannel);
                    }
                }
            }
            _printer = new PrinterStateStore();
            // The first state the helper reported is the one returned. It replaces the empty store
            // created on the line above.
            _printer = sharePrinters.PrinterStateStore[0];
        }
        public string GetResponseMessage()
        {
            JsonHelper jsonHelper = new JsonHelper();
            return jsonHelper.ObjectToJson<PrinterStateStore>(_printer);
        }
    }
}
