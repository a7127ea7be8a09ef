/*
 * Contract for an object that exposes a readable and writable Id string and Value string.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions
{
    public interface IFindAndReplaceableText
    {
        string Id { get; set; }
    
        string Value { get; set; }
    }
}
