/*
 * A searchable text with an Id used to track it and a writable Value.
 */
namespace FindAndReplaceModule
{
    public interface IFindAndReplaceableText
    {
        string Id { get; set; }
        string Value { get; set; }
    }
}
