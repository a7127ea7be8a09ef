using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when a user signs out.
    /// </summary>
    public class UserSignedOutEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free signal sent after the user has signed out.
        /// </summary>
        public UserSignedOutEvent()
        {
        }
    }
}
