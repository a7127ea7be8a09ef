/*
 * Prism event with no payload; subscribers get only the signal, not data.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class CloseStudyEvent : PubSubEvent
    {
    }
}
