// Stand-in for the HTTP server library: accepts connections on a port and hands each request to
// the module; a module that throws gives a 500.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using HttpServer.HttpModules;
using HttpServer.Messages;

namespace HttpServer
{
    public class WebServer
    {
        private readonly IHttpModule _module;
        private TcpListener _listener;
        private Thread _acceptThread;
        private int _socketTimeout;

        public WebServer(IHttpModule module)
        {
            _module = module;
        }

        /// <param name="socketTimeout">send and receive timeout of each connection, in milliseconds</param>
        public void Start(IPAddress address, int port, int socketTimeout)
        {
            _socketTimeout = socketTimeout;
            _listener = new TcpListener(address, port);
            _listener.Start();
            _acceptThread = new Thread(Accept) { IsBackground = true, Name = "HttpServer" };
            _acceptThread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            _acceptThread.Join();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(Serve, client);
            }
        }

        private void Serve(object state)
        {
            using (var client = (TcpClient)state)
            {
                client.ReceiveTimeout = _socketTimeout;
                client.SendTimeout = _socketTimeout;
                try
                {
                    NetworkStream stream = client.GetStream();
                    HttpRequest request = HttpRequest.Read(stream, (IPEndPoint)client.Client.RemoteEndPoint);
                    if (request == null)
                    {
                        return;
                    }
                    var response = new HttpResponse(stream);
                    try
                    {
                        _module.Process(request, response);
                    }
                    catch (Exception)
                    {
                        if (!response.Sent)
                        {
                            response.Status = HttpStatusCode.InternalServerError;
                            response.Send();
                        }
                    }
                }
                catch (Exception)
                {
                    // A broken or timed-out connection ends only that connection.
                }
            }
        }
    }
}
