/*
 * Runs VersionCheckerClient against an HttpListener that answers in place of the update server,
 * and checks how a version reply is read. ServeVersions answers a fixed number of requests on a
 * background task. The test awaits that task after the client calls, which confirms both requests
 * were served.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Web.VersionChecker.DesktopClient.Core;
using Xunit;

namespace Servers.Tests
{
    public class VersionCheckTests
    {
        [Fact]
        public async Task ANewerVersionIsReportedAndTheSameVersionIsNot()
        {
            var latest = new Version(9, 18, 1);
            var port = FreePort();
            using (var updateServer = new HttpListener())
            {
                updateServer.Prefixes.Add($"http://127.0.0.1:{port}/");
                updateServer.Start();
                var serving = Task.Run(() => ServeVersions(updateServer, latest, 2));
                var client = new VersionCheckerClient(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") });

                var older = await client.CheckForUpdateAsync("LighthouseStudio", new Version(9, 17, 3));
                var same = await client.CheckForUpdateAsync("LighthouseStudio", latest);
                await serving;

                Assert.True(older.Successful);
                // 9.17.3 is below 9.18.1, so the server returns the latest version as the update.
                Assert.Equal(latest, older.Model.Update.Version);
                Assert.True(same.Successful);
                // The same version gets a null update but still receives the latest one.
                Assert.Null(same.Model.Update);
                Assert.Equal(latest, same.Model.Latest.Version);
            }
        }

        [Fact]
        public void ATwoPartVersionInAReplyIsRead()
        {
            // A build and revision of -1 are how Version marks missing parts, so the converter
            // yields the two-part 9.18.
            var version = Newtonsoft.Json.JsonConvert.DeserializeObject<Version>("{\"major\":9,\"minor\":18,\"build\":-1,\"revision\":-1}", new BRASATEC.Web.Shared.Response.Abstractions.VersionConverter());

            Assert.Equal(new Version(9, 18), version);
        }

        // The update server's stand-in: answers each /Version request from its productVersion.
        private static void ServeVersions(HttpListener listener, Version latest, int requests)
        {
            for (var i = 0; i < requests; i++)
            {
                var context = listener.GetContext();
                var asked = Version.Parse(context.Request.QueryString["productVersion"]);
                // Revision is sent as -1 because latest was built from three parts, so the parsed
                // reply equals it.
                var latestJson = $"{{\"Version\":{{\"major\":{latest.Major},\"minor\":{latest.Minor},\"build\":{latest.Build},\"revision\":-1}},\"Description\":\"latest\"}}";
                // An update is offered only when the Api-Version header is 1.1 and the requested
                // version is lower. The first assertion therefore also shows that the client sends
                // that header.
                var update = context.Request.Headers["Api-Version"] == "1.1" && asked < latest ? latestJson : "null";
                var body = Encoding.UTF8.GetBytes($"{{\"Successful\":true,\"Model\":{{\"Update\":{update},\"Latest\":{latestJson}}}}}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is read and then released for the
            // server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
