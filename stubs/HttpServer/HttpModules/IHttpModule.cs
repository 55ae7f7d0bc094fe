// Stand-in for the HTTP server library: what the server hands each request to.
namespace HttpServer.HttpModules
{
    public interface IHttpModule
    {
        void Process(IHttpRequest request, IHttpResponse response);
    }
}
