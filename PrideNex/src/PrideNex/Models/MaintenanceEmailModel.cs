/*
 * Pairs a contact id with whether it is subscribed to maintenance.
 */
namespace PrideNex.Models
{
    public class MaintenanceEmailModel
    {
        public string ContactId { get; set; }
        public bool IsSubscribedToMaintenance { get; set; }
    }
}
