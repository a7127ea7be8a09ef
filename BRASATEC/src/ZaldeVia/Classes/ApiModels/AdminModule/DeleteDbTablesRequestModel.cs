/*
 * Request for delete_db_tables, carrying only the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class DeleteDbTablesRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "delete_db_tables";
    }
}
