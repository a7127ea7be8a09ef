using System.Threading.Tasks;
using LighthouseStudio.Core.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Listeners are keyed by the id returned from RegisterAsListener; keep it to unregister later.
    /// </summary>
    public interface IEventManager
    {
        /*
         * Mediator-pattern that informs listeners of events
		 * which were not necessarily initiated by Mediator.
		*/
        /// <summary>
        /// Return concrete listener.
        /// </summary>
        /// <param name="strClassId">Listeners identifier.</param>
        IEventListener GetListener(string strClassId);

        /// <summary>
        /// Front end for communicating messages to listeners.
        /// </summary>
        /// <param name="enumMessage">The EEventMessage.</param>
        /// <param name="aparamArgs">Optional Parameters.</param>
        Task InitiateActionMessageAsync(EEventMessage.Enum enumMessage, params object[] aparamArgs);

        /// <summary>
        /// Front end for inquiring about the capability to relay messages to listeners.
        /// </summary>
        /// <param name="enumMessage">The Project Message.</param>
        /// <param name="aparamArgs">Optional Parameters.</param>
        Task<QueryMessageResult> InitiateQueryMessageAsync(EEventMessage.Enum enumMessage, params object[] aparamArgs);

        /// <summary>
        /// Register given listener as such and provide a unique identifier.
        /// </summary>
        /// <param name="listener">The listener.</param>
        /// <param name="listenerId">The unique identifier for listener.</param>
        void RegisterAsListener(IEventListener listener, out string listenerId);

        /// <summary>
        /// Unregister given listener as such.
        /// </summary>
        /// <param name="listenerId">The unique identifier for listener.</param>
        void UnregisterAsListener(string listenerId);
    }
}
