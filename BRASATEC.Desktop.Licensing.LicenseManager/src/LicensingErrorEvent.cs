using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when a licensing error happens.
    /// </summary>
    public class LicensingErrorEvent : PubSubEvent<string>
    {
        /// <summary>
        /// The payload is the error message text.
        /// </summary>
        public LicensingErrorEvent()
        {
        }
    }
}
