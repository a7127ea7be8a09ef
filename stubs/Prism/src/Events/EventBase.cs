// Stand-in for Prism (Prism.Events.EventBase): written from the calls this code base makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// Holds the subscriptions of one event and delivers a published payload to each of them on the
    /// thread its subscriber asked for. A subscriber not kept alive is held by a weak reference, so a
    /// collected subscriber drops out of the list.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>The context of the UI thread, set by the event aggregator that created the event.</summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Delegate filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
            {
                throw new InvalidOperationException("To use the UIThread option for subscribing, the EventAggregator must be constructed on the UI thread.");
            }

            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter, SynchronizationContext);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }

            return subscription.Token = new SubscriptionToken(Unsubscribe);
        }

        protected void InternalPublish(params object[] arguments)
        {
            List<Subscription> subscriptions;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                subscriptions = _subscriptions.ToList();
            }

            foreach (var subscription in subscriptions)
            {
                subscription.Invoke(arguments);
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => token.Equals(s.Token));
            }
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                var subscription = _subscriptions.FirstOrDefault(s => s.Matches(action));
                if (subscription != null)
                {
                    _subscriptions.Remove(subscription);
                }
            }
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => token.Equals(s.Token));
            }
        }

        private sealed class Subscription
        {
            private readonly MethodInfo _method;
            private readonly Type _delegateType;
            private readonly Delegate _strongAction;
            private readonly WeakReference _weakTarget;
            private readonly Delegate _filter;
            private readonly ThreadOption _threadOption;
            private readonly SynchronizationContext _context;

            public Subscription(Delegate action, ThreadOption threadOption, bool keepAlive, Delegate filter, SynchronizationContext context)
            {
                _method = action.Method;
                _delegateType = action.GetType();
                if (keepAlive || action.Target == null)
                {
                    _strongAction = action;
                }
                else
                {
                    _weakTarget = new WeakReference(action.Target);
                }

                // The filter is held strongly in this stub, even when keepAlive is false. Prism
                // holds it the same way as the action, by weak reference unless keepAlive is true.
                // So a filter whose target is the subscriber keeps that subscriber from being
                // collected.
                _filter = filter;
                _threadOption = threadOption;
                _context = context;
            }

            public SubscriptionToken Token { get; set; }

            public bool IsAlive => _strongAction != null || _weakTarget.IsAlive;

            private Delegate GetAction()
            {
                if (_strongAction != null)
                {
                    return _strongAction;
                }

                var target = _weakTarget.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }

            public bool Matches(Delegate action)
            {
                var own = GetAction();
                return own != null && own.Method == action.Method && Equals(own.Target, action.Target);
            }

            public void Invoke(object[] arguments)
            {
                var action = GetAction();
                if (action == null)
                {
                    return;
                }

                if (_filter != null && !(bool)_filter.DynamicInvoke(arguments))
                {
                    return;
                }

                switch (_threadOption)
                {
                    // In this stub, when Publish is already running on the UI context, the action
                    // runs at once. Prism's UI-thread subscription always posts to the context, so
                    // there the action runs only after the current work on that thread.
                    case ThreadOption.UIThread when _context != SynchronizationContext.Current:
                        _context.Post(_ => action.DynamicInvoke(arguments), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action.DynamicInvoke(arguments));
                        break;
                    default:
                        action.DynamicInvoke(arguments);
                        break;
                }
            }
        }
    }
}
