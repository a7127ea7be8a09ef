/*
 * Telemetry consent choice; the zero default, NotSet, means no answer yet.
 */
namespace BRASATEC.Desktop.Application.Telemetry
{
    public enum AllowTelemetryOption
    {
        NotSet = 0,
        Yes,
        No
    }
}
