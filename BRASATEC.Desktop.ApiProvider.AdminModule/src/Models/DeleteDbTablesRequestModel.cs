/*
 * Request that posts the delete_db_tables action with no fields beyond the inherited ones.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class DeleteDbTablesRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "delete_db_tables";

    #endregion
}
