namespace BRASATEC.Shared.MessageEvents
{
    /// <summary>
    /// Represents a message event.
    /// </summary>
    public interface IMessageEvent
    {
        /// <summary>
        /// Gets the message event's identifier.
        /// </summary>
        string Id { get; }
    }
}
