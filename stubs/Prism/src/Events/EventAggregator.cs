// Stand-in for Prism (Prism.Events.EventAggregator): written from the calls this code base makes.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    /// <summary>Hands out one shared instance of each event type.</summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type; events it creates deliver <see cref="ThreadOption.UIThread"/>
    /// payloads to the synchronization context current when the aggregator was built.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _syncContext };
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }
}
