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
        /// Communicates a message to the listeners and returns when all have handled it.
        /// </summary>
        /// <param name="enumMessage">The EEventMessage.</param>
        /// <param name="aparamArgs">Optional Parameters.</param>
        void InitiateActionMessage(EEventMessage.Enum enumMessage, params object[] aparamArgs);

        /// <summary>
        /// Inquires of the listeners whether a message may be relayed.
        /// </summary>
        /// <param name="enumMessage">The Project Message.</param>
        /// <param name="bCancel">Set when a listener refuses.</param>
        /// <param name="strMessage">The refusing listener's reason.</param>
        /// <param name="aparamArgs">Optional Parameters.</param>
        void InitiateQueryMessage(EEventMessage.Enum enumMessage, ref bool bCancel, ref string strMessage, params object[] aparamArgs);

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
