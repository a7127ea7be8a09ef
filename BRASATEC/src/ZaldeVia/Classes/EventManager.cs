using LighthouseStudio.Core.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System;


namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Notifies objects that an event has occured.
    /// </summary>
    public class EventManager : IEventManager
    {
        /// <summary>
        /// Listeners are keyed by a GUID string made at registration, so the same instance can be
        /// registered more than once under different ids.
        /// </summary>
        private readonly Dictionary<string, IEventListener> _listeners = new Dictionary<string, IEventListener>();

        /// <summary>
        /// Gets an IEventListener by the classId of an interface instance.
        /// </summary>
        /// <param name="classId">The class of the interfaces.</param>
        /// <returns>The IEventListener if the class was found.</returns>
        public IEventListener GetListener(string classId)
        {
            // Matches on the runtime type's short name, not the registration id; two listeners of
            // the same type make SingleOrDefault throw.
            return _listeners.Values.SingleOrDefault(a => a?.GetType().Name == classId);
        }

        /// <summary>
        /// Sends an specific action message.  This is a blocking command.
        /// </summary>
        /// <param name="enumMessage">The action message.</param>
        /// <param name="aparamArgs">A list of parameters to accompany the messages.</param>
        [SuppressMessage("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamsArray")]
        public async Task InitiateActionMessageAsync(EEventMessage.Enum enumMessage, params object[] aparamArgs)
        {
            // Listeners are awaited one after another in dictionary order, so one slow listener
            // holds back all the rest.
            foreach (IEventListener listener in _listeners.Values)
            {
                if (listener != null)
                {
                    await listener.ActionMessageAsync(enumMessage, aparamArgs)
                        .ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Sends an specific query message to the form.  This is a blocking call.
        /// </summary>
        /// <param name="enumMessage">The query message.</param>
        /// <param name="aparamArgs">A list of parameters to accompany the messages.</param>
        /// <returns>The QueryMessageResult</returns>
        [SuppressMessage("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamsArray")]
        public async Task<QueryMessageResult> InitiateQueryMessageAsync(EEventMessage.Enum enumMessage, params object[] aparamArgs)
        {
            var formResult = new QueryMessageResult();
            foreach (IEventListener listener in _listeners.Values)
            {
                if (listener != null)
                {
                    // Each listener's result replaces the one before, so the caller sees only the
                    // last result unless a listener cancels first.
                    formResult = await listener.QueryMessageAsync(enumMessage, aparamArgs)
                        .ConfigureAwait(false);
                    // A cancel stops the loop, and the listeners after it never receive the query.
                    if (formResult.Cancel)
                    {
                        break;
                    }
                }
            }
            return formResult;
        }

        /// <summary>
        /// Sends an specific action message and waits until every listener has handled it.
        /// </summary>
        /// <param name="enumMessage">The action message.</param>
        /// <param name="aparamArgs">A list of parameters to accompany the messages.</param>
        public void InitiateActionMessage(EEventMessage.Enum enumMessage, params object[] aparamArgs)
        {
            InitiateActionMessageAsync(enumMessage, aparamArgs).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends an specific query message and waits for the result.
        /// </summary>
        /// <param name="enumMessage">The query message.</param>
        /// <param name="bCancel">True when a listener cancelled.</param>
        /// <param name="strMessage">The cancelling listener's error text.</param>
        /// <param name="aparamArgs">A list of parameters to accompany the messages.</param>
        public void InitiateQueryMessage(EEventMessage.Enum enumMessage, ref bool bCancel, ref string strMessage, params object[] aparamArgs)
        {
            var result = InitiateQueryMessageAsync(enumMessage, aparamArgs).GetAwaiter().GetResult();
            bCancel = result.Cancel;
            strMessage = result.Error;
        }
        /// <summary>
        /// Registers the interface with the event manager to be called when an even occurs.
        /// </summary>
        /// <param name="listener">The interface instance.</param>
        /// <param name="listenerId">The unique id for the listener.</param>

        public void RegisterAsListener(IEventListener listener, out string listenerId)
        {
            // The id is the only handle for unregistering, so the caller has to keep it.
            listenerId = Guid.NewGuid().ToString();
            _listeners[listenerId] = listener;
        }

        /// <summary>
        /// Unregisters a unique id from the EventManager
        /// </summary>
        /// <param name="listenerId">The unique id of the listener that should be removed.</param>
        public void UnregisterAsListener(string listenerId)
        {
            _listeners.Remove(listenerId);
        }
    }
}
