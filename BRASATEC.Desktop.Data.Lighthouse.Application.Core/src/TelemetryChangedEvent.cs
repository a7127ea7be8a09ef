/*
 * Prism event carrying the new AllowTelemetryOption when the telemetry choice changes.
 */
using Prism.Events;
using BRASATEC.Desktop.Application.Telemetry;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class TelemetryChangedEvent : PubSubEvent<AllowTelemetryOption>
    {
    }
}
