using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when a user successfully signs in.
    /// </summary>
    public class UserSignedInEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free signal; subscribers re-query sign-in state themselves.
        /// </summary>
        public UserSignedInEvent()
        {
        }
    }
}
