/*
 * Prism event that passes one string from the publisher to its subscribers.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class StudyChangeSaveAsEvent : PubSubEvent<string>
    {
    }
}
