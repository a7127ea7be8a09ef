/*
 * Tests two API providers against HttpListener servers that answer in place of the Perl scripts on
 * a free local port. Serve handles a fixed number of requests on a background task. It parses each
 * request body as a URL-encoded form and writes back the JSON that the test's answer function
 * returns. The provider calls are awaited first and the serving task after, so an assertion that
 * fails inside a server fails the test.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using Xunit;

namespace Servers.Tests
{
    public class ApiProviderTests
    {
        [Fact]
        public async Task PerlToolsChecksSyntaxThroughTheLocalScript()
        {
            var port = LocalTestServerTests.FreePort();
            using (var perltools = Listen($"http://localhost:{port}/"))
            {
                // Two requests are served to match the two calls; if fewer arrived, GetContext
                // would block and awaiting the task would not return.
                var serving = Task.Run(() => Serve(perltools, 2, form =>
                {
                    // The perltools.pl stand-in: checks the named file with perl -c.
                    Assert.Equal("check_perl_syntax", form["hid_api"]);
                    // Runs the perl found on the PATH against the file the provider names.
                    var check = Process.Start(new ProcessStartInfo("perl", "-c \"" + form["perl_file_name"] + "\"")
                        { RedirectStandardError = true, UseShellExecute = false });
                    var error = check.StandardError.ReadToEnd();
                    check.WaitForExit();
                    // Only the first stderr line is sent back, with double quotes turned into
                    // single ones so the JSON string stays well formed.
                    return check.ExitCode == 0 ? "{\"result\":true}" : "{\"result\":false,\"error\":\"| " + error.Split('\n')[0].Replace("\"", "'") + " |\"}";
                }));
                var provider = new PerlToolsApiProvider(new RestHandler());

                var good = await provider.CheckPerlSyntax(port, "my $x = 1;");
                var bad = await provider.CheckPerlSyntax(port, "my $x = ;");
                await serving;

                Assert.True(good.IsSuccess);
                Assert.False(bad.IsSuccess);
                Assert.StartsWith("syntax error", bad.Error);
            }
        }

        [Fact]
        public async Task AdminModuleStatusIsReadAndARefusalThrows()
        {
            var port = LocalTestServerTests.FreePort();
            using (var admin = Listen($"http://127.0.0.1:{port}/"))
            {
                // The completes count is the study name's length, so "study1" gives the 6 asserted
                // below and shows the name reached the server.
                var serving = Task.Run(() => Serve(admin, 2, form =>
                    // The admin.pl stand-in: answers the status of the named study to its password only.
                    form["hid_api"] == "status" && form["password"] == "secret"
                        ? "{\"result\":true,\"completes\":" + form["studyname"].Length + ",\"is_survey_open\":true}"
                        : "{\"result\":false,\"error\":\"Invalid password\"}"));

                var status = await new AdminModuleApiProvider(new RestHandler(), "study1", $"http://127.0.0.1:{port}/cgi-bin", "admin", "secret").GetStatus();
                // A reply with result false makes GetStatus throw, with the server's error text in
                // the message.
                var refused = await Assert.ThrowsAsync<PerlApiProviderException>(() =>
                    new AdminModuleApiProvider(new RestHandler(), "study1", $"http://127.0.0.1:{port}/cgi-bin", "admin", "wrong").GetStatus());
                await serving;

                Assert.Equal(6, status.Completes);
                Assert.True(status.IsOpen);
                Assert.Contains("Invalid password", refused.Message);
            }
        }

        private static HttpListener Listen(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, int requests, Func<NameValueCollection, string> answer)
        {
            for (var i = 0; i < requests; i++)
            {
                var context = listener.GetContext();
                // The body is read to its end and parsed as name=value pairs.
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                var body = Encoding.UTF8.GetBytes(answer(form));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                // Closing the response sends it and frees the listener for the next request.
                context.Response.Close();
            }
        }
    }
}
