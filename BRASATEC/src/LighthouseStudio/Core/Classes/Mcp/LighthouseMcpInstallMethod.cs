/*
 * Two install methods; Bundle is zero and so is the default value.
 */
namespace LighthouseStudio.Core.Classes.Mcp;

public enum LighthouseMcpInstallMethod
{
    Bundle = 0,
    Configuration = 1
}
