/*
 * Prism event carrying one string; its own type keeps it apart from StudyChangeSaveAsEvent.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class StudyPathChangedEvent : PubSubEvent<string>
    {
    }
}
