/*
 * Starts the real local web server from LocalWebServerFactory, with this test assembly's folder as
 * the application folder and a temp study folder as the document root. It then checks a valid and
 * an invalid Perl snippet through PerlToolsApiProvider on the server's port.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using Xunit;

namespace Servers.Tests
{
    public class PerltoolsStandInTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "perltools-" + Guid.NewGuid().ToString("N"));

        public PerltoolsStandInTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        // The local test server runs perltools.pl from the program's Server/cgi-bin: here the tests' own folder,
        // where the build places the survey runtime's stand-ins.
        [Fact]
        public async Task TheLocalServersPerltoolsChecksPerlSyntax()
        {
            var applicationFolder = Path.GetDirectoryName(typeof(PerltoolsStandInTests).Assembly.Location);
            // The same study folder is passed for both root arguments below.
            var documentRoot = Directory.CreateDirectory(Path.Combine(_dir, "study")).FullName;
            // The program's own Perl, <perl folder>/bin/perl.exe, placed there too.
            var server = LocalWebServerFactory.Create(applicationFolder, documentRoot, documentRoot,
                Path.Combine(applicationFolder, "Perl"), LocalTestServerTests.FreePort(), true, Path.Combine(_dir, "preview"), "preview");
            try
            {
                var perltools = new PerlToolsApiProvider(new RestHandler());

                var good = await perltools.CheckPerlSyntax(server.PortNumber, "my $answer = 42;\n");
                var bad = await perltools.CheckPerlSyntax(server.PortNumber, "my $answer = ;\n");

                // Passing good.Error as the message shows the server's complaint if the valid
                // snippet is refused.
                Assert.True(good.IsSuccess, good.Error);
                Assert.False(bad.IsSuccess);
                Assert.StartsWith("syntax error at ", bad.Error);
            }
            finally
            {
                // The server is disposed in finally so the port is released even when an assertion
                // fails.
                server.Server.Dispose();
            }
        }
    }
}
