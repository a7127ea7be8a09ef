/*
 * Fetches the licenses for a product and device, either awaited or as a blocking call that makes
 * the same request.
 */
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public interface ILicenseApiClient
    {
        Task<GetLicensesModel> GetLicensesAsync(string productName, string deviceId);

        GetLicensesModel GetLicenses(string productName, string deviceId);
    }
}
