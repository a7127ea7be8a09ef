/*
 * Prism event carrying the project's new path as a string.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class ProjectPathChangedEvent : PubSubEvent<string>
    {
    }
}
