using System;
using LighthouseStudio.Core.Classes;
using BRASATEC.ZaldeVia.Modules;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Listeners receive broadcasts through the event manager; varArgs content depends on the
    /// message.
    /// </summary>
    public interface IEventListener
    {
        /// <summary>
        /// Listener can perform actions in response to messages in this method.
        /// </summary>
        /// <param name="enumMessage">The EEventMessage.</param>
        /// <param name="varArgs">objects associated with message.</param>
        Task ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs);

        /// <summary>
        /// Designate listeners to query others if it is okay to perform actions.
        /// </summary>
        /// <param name="enumMessage">The EEventMessage.</param>
        /// <param name="varArgs">Objects associated with message.</param>
        Task<QueryMessageResult> QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs);

        /// <summary>
        /// Register listener with manager.
        /// </summary>
        void Register();

        /// <summary>
        /// Unregister listener with manager.
        /// </summary>
        void Unregister();
    }
}
