/*
 * Request model that posts the get_version action along with the inherited study and credential
 * fields.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class GetPerlVersionRequestModel : NeedsDbApiRequest
    {
        #region implemented abstract members of ApiRequest

        public override string Action { get; } = "get_version";

        #endregion
    }
}
