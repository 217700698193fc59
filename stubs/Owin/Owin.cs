// Stand-in for Owin / Microsoft.Owin (not served): the app builder, middleware, context, request and response CAM calls, on System.Net.HttpListener.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin
{
    public interface IAppBuilder
    {
        IAppBuilder Map(string pathMatch, Action<IAppBuilder> configuration);
        IAppBuilder Use<T>() where T : OwinMiddleware;
        IAppBuilder Use(Func<OwinMiddleware, OwinMiddleware> factory);
    }

    internal class AppBuilder : IAppBuilder
    {
        private readonly List<Func<OwinMiddleware, OwinMiddleware>> _steps = new List<Func<OwinMiddleware, OwinMiddleware>>();

        public IAppBuilder Map(string pathMatch, Action<IAppBuilder> configuration)
        {
            var branch = new AppBuilder();
            configuration(branch);
            OwinMiddleware branchApp = branch.Build();
            // Trims a trailing slash from the path match, whereas Katana's Map throws an
            // ArgumentException for a path ending in '/'.
            return Use(next => new MapMiddleware(next, pathMatch.TrimEnd('/'), branchApp));
        }

        public IAppBuilder Use<T>() where T : OwinMiddleware
        {
            return Use(next => (OwinMiddleware)Activator.CreateInstance(typeof(T), next));
        }

        public IAppBuilder Use(Func<OwinMiddleware, OwinMiddleware> factory)
        {
            _steps.Add(factory);
            return this;
        }

        internal OwinMiddleware Build()
        {
            OwinMiddleware app = new NotFoundMiddleware();
            for (int i = _steps.Count - 1; i >= 0; i--)
                app = _steps[i](app);
            return app;
        }
    }

    internal class NotFoundMiddleware : OwinMiddleware
    {
        public NotFoundMiddleware() : base(null) { }

        public override Task Invoke(IOwinContext context)
        {
            context.Response.StatusCode = 404;
            return Task.CompletedTask;
        }
    }

    // Passes requests whose path starts with the prefix (whole segments, any case) to the branch, moving the prefix to PathBase.
    internal class MapMiddleware : OwinMiddleware
    {
        private readonly string _prefix;
        private readonly OwinMiddleware _branch;

        public MapMiddleware(OwinMiddleware next, string prefix, OwinMiddleware branch) : base(next)
        {
            _prefix = prefix;
            _branch = branch;
        }

        public override Task Invoke(IOwinContext context)
        {
            var request = (OwinRequest)context.Request;
            string path = request.Path;
            if (path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase) && (path.Length == _prefix.Length || path[_prefix.Length] == '/'))
            {
                request.PathBase += path.Substring(0, _prefix.Length);
                request.Path = path.Substring(_prefix.Length);
                return _branch.Invoke(context);
            }
            return Next.Invoke(context);
        }
    }
}

namespace Microsoft.Owin
{
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next)
        {
            Next = next;
        }

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }

    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
    }

    public interface IReadableStringCollection
    {
        string this[string key] { get; }
    }

    public interface IOwinRequest
    {
        string Method { get; }
        /// <summary>
        /// Path and PathBase are plain strings here; in Microsoft.Owin they are PathString values.
        /// </summary>
        string Path { get; }
        string PathBase { get; }
        IReadableStringCollection Query { get; }
        Stream Body { get; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        string ContentType { get; set; }
        Task WriteAsync(string text);
    }

    internal class ReadableStringCollection : IReadableStringCollection
    {
        private readonly NameValueCollection _values;

        public ReadableStringCollection(NameValueCollection values)
        {
            _values = values;
        }

        public string this[string key] => _values[key];
    }

    internal class OwinRequest : IOwinRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string PathBase { get; set; } = "";
        public IReadableStringCollection Query { get; set; }
        public Stream Body { get; set; }
    }

    // The response is buffered and sent whole once the pipeline has finished.
    internal class OwinResponse : IOwinResponse
    {
        public int StatusCode { get; set; } = 200;
        public string ContentType { get; set; }
        public MemoryStream Body { get; } = new MemoryStream();

        public Task WriteAsync(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            return Body.WriteAsync(bytes, 0, bytes.Length);
        }
    }

    internal class OwinContext : IOwinContext
    {
        public IOwinRequest Request { get; set; }
        public IOwinResponse Response { get; set; }
    }
}

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        // Builds the app with TStartup.Configuration(IAppBuilder) and serves it on url until the result is disposed.
        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new global::Owin.AppBuilder();
            object startup = Activator.CreateInstance(typeof(TStartup));
            typeof(TStartup).GetMethod("Configuration", new[] { typeof(global::Owin.IAppBuilder) }).Invoke(startup, new object[] { builder });
            return new Server(builder.Build(), url.EndsWith("/") ? url : url + "/");
        }

        private class Server : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly OwinMiddleware _app;

            public Server(OwinMiddleware app, string url)
            {
                _app = app;
                _listener.Prefixes.Add(url);
                _listener.Start();
                Task.Run(Accept);
            }

            private async Task Accept()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext http;
                    try
                    {
                        http = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        if (!_listener.IsListening) return;
                        continue;
                    }
                    _ = Task.Run(() => Handle(http));
                }
            }

            private async Task Handle(HttpListenerContext http)
            {
                var response = new OwinResponse();
                var context = new OwinContext
                {
                    Request = new OwinRequest
                    {
                        Method = http.Request.HttpMethod,
                        Path = http.Request.Url.AbsolutePath,
                        Query = new ReadableStringCollection(http.Request.QueryString),
                        Body = http.Request.InputStream
                    },
                    Response = response
                };
                try
                {
                    Task task = _app.Invoke(context);
                    if (task != null) await task;
                }
                catch (Exception)
                {
                    response.StatusCode = 500;
                }
                try
                {
                    http.Response.StatusCode = response.StatusCode;
                    if (response.ContentType != null) http.Response.ContentType = response.ContentType;
                    MemoryStream body = response.Body;
                    http.Response.ContentLength64 = body.Length;
                    body.Position = 0;
                    await body.CopyToAsync(http.Response.OutputStream);
                    http.Response.Close();
                }
                catch (Exception)
                {
                    http.Response.Abort();
                }
            }

            public void Dispose()
            {
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
