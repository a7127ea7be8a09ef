/*
 * Register and Unregister keep the listener id in the caller's variable through ref, so a second
 * Unregister finds null and does nothing. ActionMessageAsync and QueryMessageAsync map an
 * EEventMessage value and its varArgs to a message event. Each calls the listener's ProcessMessage
 * with a dependency dictionary and returns an already completed task. The query path turns an
 * unsuccessful response into Cancel, with the response message as Error. A message with no mapping
 * reaches no listener, and a query for it returns a fresh QueryMessageResult left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Lets a manager that handles message events (ProcessMessage) listen on the event manager:
    /// registration under a listener id, and the event manager's name messages handed on as the
    /// message events that mean the same. Messages with no such event are not for these managers.
    /// </summary>
    internal static class EventListenerMessages
    {
        public static void Register(IEventListener listener, IEventManager eventManager, ref string listenerId)
        {
            // The out argument writes the new id straight into the caller's ref variable.
            eventManager.RegisterAsListener(listener, out listenerId);
        }

        public static void Unregister(IEventManager eventManager, ref string listenerId)
        {
            // A null id means the listener is not registered. The id is cleared after
            // unregistering so a repeat call is a no-op.
            if (listenerId != null)
            {
                eventManager.UnregisterAsListener(listenerId);
                listenerId = null;
            }
        }

        public static Task ActionMessageAsync(IMessageEventListener listener, EEventMessage.Enum enumMessage, object[] varArgs)
        {
            // An unmapped message gives null, so ProcessMessage is not called.
            var messageEvent = ToActionEvent(enumMessage, varArgs);
            if (messageEvent != null)
            {
                listener.ProcessMessage(messageEvent, Dependencies());
            }

            return Task.CompletedTask;
        }

        public static Task<QueryMessageResult> QueryMessageAsync(IMessageEventListener listener, EEventMessage.Enum enumMessage, object[] varArgs)
        {
            var result = new QueryMessageResult();
            var messageEvent = ToQueryEvent(enumMessage, varArgs);
            if (messageEvent != null)
            {
                var response = listener.ProcessMessage(messageEvent, Dependencies());
                // Error takes the response message whether or not the response succeeded. For
                // example, Success false with message "in use" gives Cancel true and Error "in
                // use".
                result.Cancel = !response.Success;
                result.Error = response.Message;
            }

            return Task.FromResult(result);
        }

        private static IDictionary<string, object> Dependencies()
        {
            // The same dependency the study hands its managers when it broadcasts.
            var dependencies = new Dictionary<string, object>();
            // With no study loaded, the listener gets an empty dictionary.
            if (GlobalVariablesSingleton.Study != null)
            {
                dependencies["ILighthouseProject"] = GlobalVariablesSingleton.Study;
            }

            return dependencies;
        }

        private static IList<string> Names(object names)
        {
            // The first argument must be a string sequence, or the cast throws. It is copied into
            // a new list for the event.
            return ((IEnumerable<string>)names).ToList();
        }

        private static IMessageEvent ToActionEvent(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            switch (enumMessage)
            {
                // For renames, the old name is at index 0 and the new name at index 1.
                case EEventMessage.Enum.RENAME_QUESTION:
                    return new QuestionRenamedEvent { OldName = (string)varArgs[0], NewName = (string)varArgs[1] };
                case EEventMessage.Enum.RENAME_QUOTA_CELL:
                    return new QuotaCellRenamedEvent { OldName = (string)varArgs[0], NewName = (string)varArgs[1] };
                // Quota-cell deletion maps only on the action side, so a query for it reaches no
                // listener.
                case EEventMessage.Enum.DELETE_QUOTA_CELLS:
                    return new QuotaCellsDeletedEvent { QuotaCellNames = Names(varArgs[0]) };
                case EEventMessage.Enum.NEW_LIST:
                    return new ListAddedEvent { ListName = (string)varArgs[0] };
                case EEventMessage.Enum.RENAME_LIST:
                    return new ListNameChangedEvent { OldListName = (string)varArgs[0], NewListName = (string)varArgs[1] };
                case EEventMessage.Enum.DELETE_LISTS:
                    return new ListsDeletedEvent { Items = Names(varArgs[0]) };
                default:
                    return null;
            }
        }

        private static IMessageEvent ToQueryEvent(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            switch (enumMessage)
            {
                // The query events pair with the action events above, message by message, except
                // for quota-cell deletion.
                case EEventMessage.Enum.RENAME_QUESTION:
                    return new QuestionCanRenameEvent { OldName = (string)varArgs[0], NewName = (string)varArgs[1] };
                case EEventMessage.Enum.RENAME_QUOTA_CELL:
                    return new QuotaCellCanRenameEvent { OldName = (string)varArgs[0], NewName = (string)varArgs[1] };
                case EEventMessage.Enum.NEW_LIST:
                    return new ListCanAddEvent { ListName = (string)varArgs[0] };
                case EEventMessage.Enum.RENAME_LIST:
                    return new ListNameCanChangeEvent { OldListName = (string)varArgs[0], NewListName = (string)varArgs[1] };
                case EEventMessage.Enum.DELETE_LISTS:
                    return new ListsCanDeleteEvent { Items = Names(varArgs[0]) };
                default:
                    return null;
            }
        }
    }
}
