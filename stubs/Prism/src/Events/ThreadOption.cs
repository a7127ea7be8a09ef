// Stand-in for Prism (Prism.Events.ThreadOption): written from the calls this code base makes.
namespace Prism.Events
{
    /// <summary>On which thread a subscriber receives a published payload.</summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that publishes.</summary>
        PublisherThread,

        /// <summary>On the thread that created the event aggregator (the UI thread).</summary>
        UIThread,

        /// <summary>On a thread-pool thread.</summary>
        BackgroundThread,
    }
}
