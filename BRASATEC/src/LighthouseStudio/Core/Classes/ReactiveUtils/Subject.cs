using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace LighthouseStudio.Core.Classes.ReactiveUtils
{
    [ExcludeFromCodeCoverage]
    public class Subject<T>
    {
        public delegate void SubscriberDelegate(T data);

        /// <summary>
        /// Removals are deferred to this list so that the subscriber set is never changed while
        /// OnNext is enumerating it.
        /// </summary>
        private List<SubscriberDelegate> _toRemove = new();

        private HashSet<SubscriberDelegate> _subscribers = new();
        private bool _completed;

        /// <summary>
        /// Returns a Subscription that will allow you to stop listening for
        /// values from the Subject when you want to.
        /// </summary>
        public Subscription<T> Subscribe(SubscriberDelegate subscriber)
        {
            // Subscribers form a set, so adding the same delegate twice has no effect and it
            // receives each value once.
            _subscribers.Add(subscriber);
            return new Subscription<T>(this, subscriber);
        }
        
        /// <summary>
        /// Sends a new value to anyone subscribed to this Subject.
        /// </summary>
        public void OnNext(T data)
        {
            if (_completed)
            {
                return;
            }
            foreach (SubscriberDelegate del in _subscribers)
            {
                // A subscriber that unsubscribes during this pass, itself or another one, gets no
                // further values, even within this same pass.
                if (!_toRemove.Contains(del))
                {
                    del(data);
                }
            }
            foreach (SubscriberDelegate del in _toRemove)
            {
                _subscribers.Remove(del);
            }
            _toRemove.Clear();
        }

        public void Unsubscribe(SubscriberDelegate subscriber)
        {
            // The removal takes effect at the end of the next OnNext. Until then the delegate
            // stays in the set.
            _toRemove.Add(subscriber);
        }
        

        /// <summary>
        /// Returns a task that will complete when the first value is sent
        /// out.
        /// 
        /// You can use this in place of Subscribe.
        /// </summary>
        public Task<T> OnFirstValue()
        {
            var source = new TaskCompletionSource<T>();
            // Subscribing happens on the caller's thread, so no value sent after this call is
            // missed. The collections have no locking.
            Subscribe(OnData);

            return source.Task;

            void OnData(T data)
            {
                source.SetResult(data);
                // Removal is deferred because this runs inside OnNext's loop. A second value
                // before cleanup cannot reach here, since the delegate is skipped once it is
                // listed for removal.
                _toRemove.Add(OnData);
            }
        }

        /// <summary>
        /// Clears out any pending subscribers and dorks
        /// up anything that attempts to send a value to
        /// this Subject (like OnNext)
        /// </summary>
        public void Complete()
        {
            // After completion, OnNext is a no-op for good. Later Subscribe calls still add to the
            // set but never receive anything.
            _completed = true;
            _subscribers.Clear();
            _toRemove.Clear();
        }
    }
    
    [ExcludeFromCodeCoverage]
    public class Subscription<T>
    {
        private Subject<T> _subject;
        private Subject<T>.SubscriberDelegate _subscriber;

        public Subscription(Subject<T> subject, Subject<T>.SubscriberDelegate subscriber)
        {
            _subject = subject;
            _subscriber = subscriber;
        }

        public void Unsubscribe()
        {
            _subject.Unsubscribe(_subscriber);
            // Clearing the reference means a second Unsubscribe call throws
            // NullReferenceException.
            _subject = null;
        }
    }
}
