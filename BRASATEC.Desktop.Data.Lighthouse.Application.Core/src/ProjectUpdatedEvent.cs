/*
 * Prism event with an untyped payload, published when a project is updated.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class ProjectUpdatedEvent : PubSubEvent<object>
    {
    }
}
