// Stand-in for the HTTP server library the service is written against: plain HTTP/1.1 over a
// TcpListener, one request per connection, with only the members the service calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace HttpServer
{
    public interface IHttpRequest
    {
        Uri Uri { get; }
        string Method { get; }
        NameValueCollection Headers { get; }
        HttpInput QueryString { get; }
        Stream Body { get; }
        IPEndPoint RemoteEndPoint { get; }
    }

    public interface IHttpResponse
    {
        Stream Body { get; }
        HttpStatusCode Status { get; set; }
        string Reason { get; set; }
        void AddHeader(string name, string value);
        void Send();
    }

    /// <summary>
    /// A value and the values under it by name; a missing name gives an input whose Value is null.
    /// </summary>
    public class HttpInput
    {
        private readonly Dictionary<string, HttpInput> _items = new Dictionary<string, HttpInput>(StringComparer.OrdinalIgnoreCase);

        public HttpInput(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public HttpInput this[string name]
        {
            get
            {
                HttpInput input;
                return _items.TryGetValue(name, out input) ? input : new HttpInput(null);
            }
        }

        public void Add(string name, string value)
        {
            _items[name] = new HttpInput(value);
        }
    }

    public class HttpForm : HttpInput
    {
        public HttpForm() : base(null)
        {
        }
    }
}
