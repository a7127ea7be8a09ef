using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using LighthouseStudio.Core.Classes.Mcp;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Studio.Tests
{
    public class McpBundleTests
    {
        // The build places the MCP server (024) as Mcp/LighthouseStudioMCP.exe beside the program (here: beside the
        // tests); the AI window's install actions pack it into a .mcpb whose manifest starts it. Unpacked alone into an
        // empty folder, its entry point answers initialize and tools/list on stdio.
        [Fact]
        public void TheBundlesEntryPointUnpackedAloneAnswersInitializeAndListsItsTools()
        {
            LighthouseApplicationSingleton.Instance.Version = new Version(9, 14, 2, 0);
            string bundlePath = new LighthouseMcpBundle().Build(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ZipFile.ExtractToDirectory(bundlePath, folder);
            var entryPoint = (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "manifest.json")))["server"]["entry_point"];
            string server = Path.Combine(folder, entryPoint);
            // A zip keeps no Unix file mode: the test marks the entry point executable, as an unpacking client does.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start("chmod", $"+x \"{server}\"").WaitForExit();
            }

            var startInfo = new ProcessStartInfo(server) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(startInfo))
            {
                process.BeginErrorReadLine();
                try
                {
                    JObject Ask(string request)
                    {
                        process.StandardInput.WriteLine(request);
                        Task<string> line = process.StandardOutput.ReadLineAsync();
                        Assert.True(line.Wait(TimeSpan.FromSeconds(30)), "The server did not answer: " + request);
                        return JObject.Parse(line.Result);
                    }

                    JObject initialized = Ask("{\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"initialize\",\"params\":{\"protocolVersion\":\"2025-06-18\",\"capabilities\":{},\"clientInfo\":{\"name\":\"Studio.Tests\",\"version\":\"1.0\"}}}");
                    Assert.NotNull(initialized["result"]["serverInfo"]);
                    process.StandardInput.WriteLine("{\"jsonrpc\":\"2.0\",\"method\":\"notifications/initialized\"}");
                    Assert.NotEmpty(Ask("{\"jsonrpc\":\"2.0\",\"id\":2,\"method\":\"tools/list\"}")["result"]["tools"]);
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }
    }
}
