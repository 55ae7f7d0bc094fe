using System.Net;
using HttpServer;
using HttpServer.HttpModules;
using Jaf.Logging;
using SmaPri.Server.Helper;
using SmaPri.Server.Printer;
using SmaPri.Server.WebApi;
using SmaPri.Server.WebApi.Util;

namespace SmaPri.Server
{
    /// <summary>
    /// サービス本体: the print worker and the HTTP server of the API.
    /// </summary>
    public static class Launcher
    {
        private static WebServer _server;

        public static void Start()
        {
            EventLogLogger.SetLoggingLevel(RegistryManager.DebugLog ? Level.DEBUG : Level.INFO);
            // Uploads left by an earlier run belong to jobs that no longer exist.
            new UploadFileManager().AllDelete();
            Operation.UpdateMode();
            PrintJobsTable.Start();
            _server = new WebServer(new ApiModule());
            _server.Start(IPAddress.Any, RegistryManager.ServicePort, RegistryManager.ServiceSocketTimeout * 1000);
        }

        public static void Stop()
        {
            _server.Stop();
            PrintJobsTable.Stop();
        }

        private class ApiModule : IHttpModule
        {
            public void Process(IHttpRequest request, IHttpResponse response)
            {
                new Api(request, response).Start();
            }
        }
    }
}
