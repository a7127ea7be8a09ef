/*
 * Carries an email and password pair, with lowercase property names as written.
 */
namespace Licensing.PrideNex.Core.Models
{
    public class ValidatePasswordRequest
    {
        public string email { get; set; }

        public string password { get; set; }
    }
}
