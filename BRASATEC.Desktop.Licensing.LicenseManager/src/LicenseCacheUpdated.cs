using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when the license cache has been updated to reflect any changes
    /// that were made to the available licenses.
    /// </summary>
    public class LicenseCacheUpdated : PubSubEvent
    {
        /// <summary>
        /// Published after a license refresh or after the cache is cleared on sign-out.
        /// </summary>
        public LicenseCacheUpdated()
        {
        }
    }
}
