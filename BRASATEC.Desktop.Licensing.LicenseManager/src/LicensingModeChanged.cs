using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when the licensing mode changes.
    /// </summary>
    public class LicensingModeChanged : PubSubEvent
    {
        /// <summary>
        /// Published by LicenseManager whenever CurrentLicensingMode is assigned, even to the same
        /// value.
        /// </summary>
        public LicensingModeChanged()
        {
        }
    }
}
