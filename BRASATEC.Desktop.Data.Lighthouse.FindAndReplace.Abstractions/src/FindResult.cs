/*
 * Lists the three outcomes a find can report; Success is the default value.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions
{
    public enum FindResult
    {
        Success,
        Looped,
        NoMatches,
    }
}
