/*
 * Starts the built MCP server under dotnet as a child process and talks newline-delimited JSON-RPC
 * to it over standard input and output. The exchange is initialize, the initialized notification,
 * a tool listing and one tool call, after which the process is killed. Request matches each reply
 * to its request by id.
 */
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Servers.Tests
{
    public class McpServerTests
    {
        [Fact]
        public void AnswersInitializeAndListsToolsAndReportsNoRunningDesktop()
        {
            // Six levels up from the test assembly's path leads to the folder holding the server
            // project, so the server's Debug build for net10.0 must already exist.
            var dll = Path.GetFullPath(Path.Combine(typeof(McpServerTests).Assembly.Location, "..", "..", "..", "..", "..", "..",
                "BRASATEC.Desktop.Mcp.LighthouseStudio.Server", "bin", "Debug", "net10.0", "BRASATEC.Desktop.Mcp.LighthouseStudio.Server.dll"));
            var start = new ProcessStartInfo("dotnet", "\"" + dll + "\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            using (var server = Process.Start(start))
            {
                // Standard error is read and discarded asynchronously so a full pipe cannot stall
                // the server.
                server.ErrorDataReceived += (s, e) => { };
                server.BeginErrorReadLine();
                var init = Request(server, 1, "initialize", "{\"protocolVersion\":\"2025-06-18\",\"capabilities\":{},\"clientInfo\":{\"name\":\"test\",\"version\":\"1\"}}");
                // A notification has no id, so no reply is waited for.
                server.StandardInput.WriteLine("{\"jsonrpc\":\"2.0\",\"method\":\"notifications/initialized\"}");
                var tools = Request(server, 2, "tools/list", "{}");
                var call = Request(server, 3, "tools/call", "{\"name\":\"verify_survey\",\"arguments\":{}}");
                server.Kill();

                Assert.Contains("Lighthouse Studio", (string)init["result"]["instructions"]);
                Assert.Contains(tools["result"]["tools"], t => (string)t["name"] == "verify_survey");
                Assert.StartsWith("ERROR: Lighthouse Studio is not running", (string)call["result"]["content"][0]["text"]);
            }
        }

        private static JObject Request(Process server, int id, string method, string parameters)
        {
            server.StandardInput.WriteLine("{\"jsonrpc\":\"2.0\",\"id\":" + id + ",\"method\":\"" + method + "\",\"params\":" + parameters + "}");
            server.StandardInput.Flush();
            while (true)
            {
                var message = JObject.Parse(server.StandardOutput.ReadLine());
                // Messages without an id cast to null and are skipped. If the stream ends,
                // ReadLine returns null and parsing throws.
                if ((int?)message["id"] == id)
                {
                    return message;
                }
            }
        }
    }
}
