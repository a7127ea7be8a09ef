/*
 * Plain carrier pairing a process id with a project file path.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public class InstanceInfoModel
    {
        public int ProcessId { get; set; }
        public string ProjectFilePath { get; set; }
    }
}
