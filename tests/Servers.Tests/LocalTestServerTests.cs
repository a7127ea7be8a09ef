/*
 * Starts the local web server through LocalWebServerFactory on a free loopback port and drives it
 * over HTTP. It covers the design endpoints, static files and Perl CGI scripts. Each test instance
 * creates its own temporary directory in the constructor and deletes it recursively in Dispose.
 * xUnit makes a new instance for every test, so the tests do not share files. Every server is
 * disposed in a finally block, so it is shut down even when an assertion fails. The Perl used is
 * the "Perl" folder beside the test assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Servers.Tests
{
    public class LocalTestServerTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form gives each instance a directory name no other instance uses.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "localserver-" + Guid.NewGuid().ToString("N"));

        public LocalTestServerTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public async Task ServesDesignsStaticFilesAndPerlScripts()
        {
            var documentRoot = Directory.CreateDirectory(Path.Combine(_dir, "study")).FullName;
            File.WriteAllText(Path.Combine(documentRoot, "index.html"), "<p>study</p>");
            File.WriteAllText(Path.Combine(documentRoot, "echo.pl"),
                // The header ends as the survey scripts' CGI header does on the Windows Perl they are written for.
                "read(STDIN, my $body, $ENV{CONTENT_LENGTH} || 0);\nprint \"Content-Type: text/plain\\r\\r\\n\\r\\r\\n\";\nprint \"$ENV{REQUEST_METHOD} $ENV{QUERY_STRING} $body\";\n");
            // The program's own Perl, <perl folder>/bin/perl.exe, placed beside the tests as beside the program.
            var server = LocalWebServerFactory.Create(Path.Combine(_dir, "app"), documentRoot, documentRoot,
                Path.Combine(Path.GetDirectoryName(typeof(LocalTestServerTests).Assembly.Location), "Perl"), FreePort(), true, Path.Combine(_dir, "preview"), "preview");
            try
            {
                using (var http = new HttpClient { BaseAddress = new Uri($"http://localhost:{server.PortNumber}") })
                {
                    // The request asks for six items in six sets of three with two versions, so
                    // the model must hold exactly two versions.
                    var design = JObject.Parse(await Post(http, "/Design",
                        "{\"ExerciseProperties\":{\"IncludedItems\":[0,1,2,3,4,5],\"SetCount\":6,\"ItemsPerSet\":3,\"UseNaturalOrder\":true}," +
                        "\"GenerationProperties\":{\"VersionCount\":2,\"IterationCount\":3,\"RandomSeed\":1}}"));
                    // The expected second task of the preview runs 3, 4 and then wraps back to
                    // item 0 of the five items.
                    var preview = JObject.Parse(await Post(http, "/Design/Preview", "{\"Items\":[0,1,2,3,4],\"SetCount\":2,\"ItemsPerSet\":3}"));
                    // Three items in 500 sets of two must be refused with 400 Bad Request, not
                    // answered with a design.
                    var badDesign = await http.PostAsync("/Design", Json("{\"ExerciseProperties\":{\"IncludedItems\":[0,1,2],\"SetCount\":500,\"ItemsPerSet\":2}," +
                        "\"GenerationProperties\":{\"VersionCount\":1,\"IterationCount\":1}}"));

                    Assert.Equal(2, ((JArray)design["model"]["versions"]).Count);
                    Assert.Equal(new[] { 3, 4, 0 }, preview["model"]["versions"][0]["tasks"][1]["items"].ToObject<int[]>());
                    Assert.Equal(HttpStatusCode.BadRequest, badDesign.StatusCode);
                    Assert.Equal("<p>study</p>", await http.GetStringAsync("/index.html"));
                    // The echo script prints method, query and body separated by spaces. The body
                    // of a GET is empty, and TrimEnd strips the trailing space and line ends.
                    Assert.Equal("GET name=x", (await http.GetStringAsync("/echo.pl?name=x")).TrimEnd());
                    var form = await http.PostAsync("/echo.pl", new FormUrlEncodedContent(new Dictionary<string, string> { ["answer"] = "42" }));
                    // A POST has an empty query string, which leaves two spaces between "POST" and
                    // the form body.
                    Assert.Equal("POST  answer=42", (await form.Content.ReadAsStringAsync()).TrimEnd());
                    // A script that does not exist must yield 404 rather than a server error.
                    Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync("/missing.pl")).StatusCode);
                }
            }
            finally
            {
                // Disposing the server here shuts it down even when an assertion above has thrown.
                server.Server.Dispose();
            }
        }

        [Fact]
        public async Task ServesAPerlScriptThatWritesMuchToStandardError()
        {
            // The script writes 200 lines of 1000 'x' to standard error, about 200 KB, before its
            // header.
            var documentRoot = Directory.CreateDirectory(Path.Combine(_dir, "study")).FullName;
            // More standard error than a pipe holds, written before any output.
            File.WriteAllText(Path.Combine(documentRoot, "noisy.pl"),
                "print STDERR ('x' x 1000, \"\\n\") for 1..200;\nprint \"Content-Type: text/plain\\r\\r\\n\\r\\r\\n\";\nprint \"done\";\n");
            var server = LocalWebServerFactory.Create(Path.Combine(_dir, "app"), documentRoot, documentRoot,
                Path.Combine(Path.GetDirectoryName(typeof(LocalTestServerTests).Assembly.Location), "Perl"), FreePort(), true, Path.Combine(_dir, "preview"), "preview");
            try
            {
                // The 30-second timeout turns a stalled response into a failure rather than a test
                // that never ends.
                using (var http = new HttpClient { BaseAddress = new Uri($"http://localhost:{server.PortNumber}"), Timeout = TimeSpan.FromSeconds(30) })
                {
                    Assert.Equal("done", (await http.GetStringAsync("/noisy.pl")).TrimEnd());
                }
            }
            finally
            {
                server.Server.Dispose();
            }
        }

        [Fact]
        public async Task ServesAPerlScriptWhoseHeaderEndsWithOneBlankLine()
        {
            var documentRoot = Directory.CreateDirectory(Path.Combine(_dir, "study")).FullName;
            // This header ends with a single "\n\n", unlike the "\r\r\n\r\r\n" of the echo script.
            File.WriteAllText(Path.Combine(documentRoot, "plain.pl"), "print \"Content-Type: text/plain\\n\\n\";\nprint \"hello\";\n");
            var server = LocalWebServerFactory.Create(Path.Combine(_dir, "app"), documentRoot, documentRoot,
                Path.Combine(Path.GetDirectoryName(typeof(LocalTestServerTests).Assembly.Location), "Perl"), FreePort(), true, Path.Combine(_dir, "preview"), "preview");
            try
            {
                using (var http = new HttpClient { BaseAddress = new Uri($"http://localhost:{server.PortNumber}"), Timeout = TimeSpan.FromSeconds(30) })
                {
                    Assert.Equal("hello", (await http.GetStringAsync("/plain.pl")).TrimEnd());
                }
            }
            finally
            {
                server.Server.Dispose();
            }
        }

        private static StringContent Json(string body) => new StringContent(body, Encoding.UTF8, "application/json");

        /// <summary>
        /// The response body becomes the assert message, so a failed request shows what the server
        /// returned.
        /// </summary>
        private static async Task<string> Post(HttpClient http, string path, string body)
        {
            var response = await http.PostAsync(path, Json(body));
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            return text;
        }

        /// <summary>
        /// Binding to port 0 makes the system choose an unused port. The probe is stopped before
        /// returning, which releases the port for the server to bind.
        /// </summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
