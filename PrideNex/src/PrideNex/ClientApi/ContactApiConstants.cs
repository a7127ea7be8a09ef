/*
 * Holds fixed string segments naming the Contact API's version and each of its operations, with no
 * logic of its own.
 */
namespace PrideNex.ClientApi
{
    /// <summary>
    /// Encapsulates all URL endpoints for the Contact / Licensing API.
    /// </summary>
    public static class ContactApiConstants
    {
        /// <summary>
        /// Version segment; none of the other values carries a slash or a version prefix of its
        /// own.
        /// </summary>
        public const string ContactApiBaseEndpoint = "v1";
        /// <summary>
        /// Being const, these values are copied into each calling assembly at compile time, so
        /// changing one requires rebuilding the callers.
        /// </summary>
        public const string GetLicensesEndpoint = "Licenses";
        public const string PostTrialLicenseEndpoint = "TrialLicense";

        public const string GetContactIdByEmailEndpoint = "GetContactByEmail";
        public const string GetEmailByContactIdEndpoint = "GetEmailByContactId";

        public const string EmailContactFromContactEndpoint = "EmailContactFromContact";
        public const string GetExpiringLicensesForProductEndpoint = "ExpiringLicensesForProduct";


        public const string MaintenanceEmailSubscription = "MaintenanceEmails";
        public const string GetExpiringSubscriptionsEndpoint = "ExpiringSubscriptions";

        public const string GetLicensesBySubscriptionIdEndpoint = "LicensesBySubscriptionId";

        public const string FlagSubscriptionNoticeAsSentEndpoint = "FlagSubscriptionNoticeEmail";

    }
}
