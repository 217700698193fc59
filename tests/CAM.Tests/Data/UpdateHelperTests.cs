/*
 * Checks that UpdateHelper.HasUpdate asks a local HTTP server for the app's current version and
 * returns the reply only when that version is newer than the one passed in. The test finds a free
 * port, puts its address in CAM_MOBILESERVICE_URL, and starts an HttpListener there. A background
 * task answers the four HasUpdate calls in order with canned JSON and records the path and query
 * of each request. The answers are checked only after that task has served all four.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AppUpdateHelper;
using Xunit;

namespace CAM.Tests.Data
{
    public class UpdateHelperTests
    {
        [Fact]
        public async Task HasUpdateAnswersOnlyANewerVersion()
        {
            // Binding to port 0 lets the system pick a free port. The probe is stopped at once so
            // that the HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            Environment.SetEnvironmentVariable("CAM_MOBILESERVICE_URL", prefix);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            string lastQuery = null;
            // Each reply answers one call, in order. 2.5.10 against 2.5.05 is newer. 3.2 against
            // 3.1 is newer. 3.0 against 3.1 is older. The last reply has no currentversion at all.
            string[] replies = { "{\"currentversion\":\"2.5.10\"}", "{\"currentversion\":\"3.2\",\"url\":\"u\"}", "{\"currentversion\":\"3.0\"}", "{\"message\":\"unknown app\"}" };
            Task server = Task.Run(async () =>
            {
                foreach (string reply in replies)
                {
                    HttpListenerContext ctx = await listener.GetContextAsync();
                    lastQuery = ctx.Request.Url.PathAndQuery;
                    // Disposing the writer closes the output stream, and that completes the
                    // response for the waiting client.
                    using (var w = new StreamWriter(ctx.Response.OutputStream)) w.Write(reply);
                }
            });

            var threeParts = await UpdateHelper.HasUpdate("CAM", "2.5.05"); // the window's version form
            var newer = await UpdateHelper.HasUpdate("CAM", "3.1");
            var same = await UpdateHelper.HasUpdate("CAM", "3.1");
            var message = await UpdateHelper.HasUpdate("CAM", "3.1");
            // Awaiting the server makes sure all four requests were answered before the listener
            // stops and before lastQuery is read.
            await server;
            listener.Stop();

            Assert.Equal("u", (string)newer["url"]);
            Assert.Null(same);
            Assert.Null(message);
            Assert.NotNull(threeParts);
            // lastQuery holds the fourth request, which shows the app name and version sent as
            // query parameters.
            Assert.Equal("/api/checkappversion?appname=CAM&version=3.1", lastQuery);
        }
    }
}
