/*
 * Payload-free Prism event, resolved by its type apart from CloseStudyEvent.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class UpdateStudyEvent : PubSubEvent
    {
    }
}
