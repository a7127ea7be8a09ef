/*
 * Prism event with an untyped payload, published when a project closes.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class ProjectClosedEvent : PubSubEvent<object>
    {
    }
}
