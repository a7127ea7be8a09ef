using System.Collections.Generic;
using System.Threading.Tasks;
using PrideNex.Models;

namespace PrideNex.ClientApi
{
    /// <summary>
    /// Reads licences and maps between contact IDs and e-mail addresses; every call is
    /// asynchronous.
    /// </summary>
    public interface IContactApiClient
    {
        /// <summary>
        /// Returns all licenses for a user.
        /// </summary>
        Task<IEnumerable<GetLicensesResultModel>> GetLicensesAsync(string contactId);

        /// <summary>
        /// Returns the Vendor Contact ID from an email.
        /// </summary>
        Task<GetContactIdByEmailResultModel> GetContactIdByEmailAsync(string email);

        /// <summary>
        /// Returns the Email Address for the passed Contact ID.
        /// </summary>
        Task<GetEmailByContactIdResultModel> GetEmailByContactIdAsync(string contactId);
    }
}
