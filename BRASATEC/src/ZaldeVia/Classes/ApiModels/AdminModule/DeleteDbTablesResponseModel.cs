/*
 * Reply to delete_db_tables; only the base result and error fields are read.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class DeleteDbTablesResponseModel : ApiResponse
    {

    }
}
