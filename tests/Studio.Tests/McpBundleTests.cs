using System;
using System.IO;
using System.IO.Compression;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using LighthouseStudio.Core.Classes.Mcp;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Studio.Tests
{
    public class McpBundleTests
    {
        // The build places the MCP server (024) as Mcp/LighthouseStudioMCP.exe beside the program (here: beside the
        // tests); the AI window's install actions pack it into a .mcpb whose manifest starts it.
        [Fact]
        public void TheBundlePacksThePlacedServerWhereItsManifestPoints()
        {
            LighthouseApplicationSingleton.Instance.Version = new Version(9, 14, 2, 0);
            var bundle = new LighthouseMcpBundle();

            string bundlePath = bundle.Build(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

            using (ZipArchive zip = ZipFile.OpenRead(bundlePath))
            using (var reader = new StreamReader(zip.GetEntry("manifest.json").Open()))
            {
                var entryPoint = (string)JObject.Parse(reader.ReadToEnd())["server"]["entry_point"];
                Assert.Equal(new FileInfo(bundle.ExecutablePath).Length, zip.GetEntry(entryPoint).Length);
            }
        }
    }
}
