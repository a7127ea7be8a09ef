/*
 * Partial interface with one read-write string Value; other partial parts may add members.
 */
namespace BRASATEC.LighthouseStudio.ViewModels
{
    public partial interface ISettingJon
    {
        string Value { get; set; }
    }
}
