// Stand-in for xsp4, which dies at start on this Mono: it hosts this folder in ASP.NET's runtime
// and passes the GET and POST requests that an HttpListener on 127.0.0.1 takes to HttpRuntime.
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace WebFormsSite
{
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// The application root is the folder one level above the base directory; port 5081 is used
        /// when no argument is given.
        /// </summary>
        public static void Main(string[] args)
        {
            var dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            // CreateApplicationHost builds the host in a new AppDomain and returns a proxy, which
            // is why Host derives from MarshalByRefObject.
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", dir);
            host.Listen(args.Length > 0 ? args[0] : "5081");
        }

        /// <summary>
        /// Blocks forever and serves one request at a time, reading each body fully into memory
        /// before handing it to HttpRuntime.
        /// </summary>
        public void Listen(string port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving http://127.0.0.1:" + port + "/");
            while (true)
            {
                var context = listener.GetContext();
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                HttpRuntime.ProcessRequest(new Worker(context, body.ToArray()));
            }
        }

        /// <summary>
        /// A null lease gives the cross-domain proxy an unlimited lifetime, so the host is not
        /// disconnected while idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private class Worker : SimpleWorkerRequest
        {
            private readonly HttpListenerContext c;
            private readonly byte[] body;

            /// <summary>
            /// "/" maps to Default.aspx; the leading slash and the "?" are trimmed because
            /// SimpleWorkerRequest takes a relative page and a bare query, and output goes to
            /// TextWriter.Null because the overrides below write the response.
            /// </summary>
            public Worker(HttpListenerContext c, byte[] body)
                : base(c.Request.Url.AbsolutePath == "/" ? "Default.aspx" : c.Request.Url.AbsolutePath.TrimStart('/'), c.Request.Url.Query.TrimStart('?'), TextWriter.Null)
            {
                this.c = c;
                this.body = body;
            }

            public override string GetHttpVerbName() => c.Request.HttpMethod;
            public override string GetKnownRequestHeader(int index) => c.Request.Headers[GetKnownRequestHeaderName(index)];
            public override string GetUnknownRequestHeader(string name) => c.Request.Headers[name];
            /// <summary>
            /// The whole body is handed over at once, matching the true returned by
            /// IsEntireEntityBodyIsPreloaded.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() => body;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override void SendStatus(int statusCode, string statusDescription) => c.Response.StatusCode = statusCode;

            /// <summary>
            /// Only Content-Type and Location reach the listener's response; other known headers
            /// are not passed on.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderContentType) c.Response.ContentType = value;
                else if (index == HeaderLocation) c.Response.RedirectLocation = value;
            }

            public override void SendResponseFromMemory(byte[] data, int length) => c.Response.OutputStream.Write(data, 0, length);
            /// <summary>
            /// Closing the listener response sends it to the client.
            /// </summary>
            public override void EndOfRequest() => c.Response.Close();
        }
    }
}
