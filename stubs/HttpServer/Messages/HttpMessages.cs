// Stand-in for the HTTP server library: the request read from a connection and the response
// written back to it.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace HttpServer.Messages
{
    public class HttpRequest : IHttpRequest
    {
        public Uri Uri { get; private set; }
        public string Method { get; private set; }
        public NameValueCollection Headers { get; private set; }
        public HttpInput QueryString { get; private set; }
        public Stream Body { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// Reads the request line, the headers and a Content-Length body; null when the
        /// connection closes before a request line.
        /// </summary>
        public static HttpRequest Read(Stream stream, IPEndPoint remote)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            string[] parts = line.Split(' ');
            if (parts.Length < 3)
            {
                throw new ProtocolViolationException(line);
            }
            var request = new HttpRequest { Method = parts[0], Headers = new NameValueCollection(), RemoteEndPoint = remote };
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    request.Headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
                }
            }
            request.Uri = new Uri(new Uri("http://" + (request.Headers["Host"] ?? "localhost")), parts[1]);
            request.QueryString = new HttpInput(null);
            NameValueCollection query = HttpUtility.ParseQueryString(request.Uri.Query, Encoding.UTF8);
            foreach (string name in query.AllKeys)
            {
                if (name != null)
                {
                    request.QueryString.Add(name, query[name]);
                }
            }
            if ("100-continue".Equals(request.Headers["Expect"], StringComparison.OrdinalIgnoreCase))
            {
                byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(go, 0, go.Length);
            }
            long length = 0;
            long.TryParse(request.Headers["Content-Length"], out length);
            var body = new MemoryStream();
            byte[] buffer = new byte[8192];
            while (body.Length < length)
            {
                int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, length - body.Length));
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                body.Write(buffer, 0, read);
            }
            body.Position = 0;
            request.Body = body;
            return request;
        }

        private static string ReadLine(Stream stream)
        {
            var bytes = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    bytes.WriteByte((byte)b);
                }
            }
            return b < 0 && bytes.Length == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
        }
    }

    public class HttpResponse : IHttpResponse
    {
        private readonly Stream _connection;
        private readonly NameValueCollection _headers = new NameValueCollection();

        public HttpResponse(Stream connection)
        {
            _connection = connection;
            Body = new MemoryStream();
            Status = HttpStatusCode.OK;
        }

        public Stream Body { get; private set; }
        public HttpStatusCode Status { get; set; }
        public string Reason { get; set; }
        public bool Sent { get; private set; }

        public void AddHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public void Send()
        {
            if (Sent)
            {
                return;
            }
            Sent = true;
            var head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append((int)Status).Append(' ').Append(Reason ?? HttpWorkerRequest.GetStatusDescription((int)Status)).Append("\r\n");
            foreach (string name in _headers.AllKeys)
            {
                head.Append(name).Append(": ").Append(_headers[name]).Append("\r\n");
            }
            head.Append("Content-Type: application/json; charset=utf-8\r\n");
            head.Append("Content-Length: ").Append(Body.Length).Append("\r\nConnection: close\r\n\r\n");
            byte[] bytes = Encoding.UTF8.GetBytes(head.ToString());
            _connection.Write(bytes, 0, bytes.Length);
            Body.Position = 0;
            Body.CopyTo(_connection);
            _connection.Flush();
        }
    }
}
