using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Telemetry
{
    public interface ITelemetry
    {
        /// <summary>
        /// Prefixed to every event key, as "ProductId:key".
        /// </summary>
        string ProductId { get; set; }

        /// <summary>
        /// While false, nothing is tracked.
        /// </summary>
        bool Enabled { get; set; }

        void TrackEvent(string key, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);

        void TrackException(Exception ex);

        void Flush();
    }
}
