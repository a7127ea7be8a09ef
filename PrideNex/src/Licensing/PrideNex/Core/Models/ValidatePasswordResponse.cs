/*
 * Holds two flags from a password check: token success and whether migration is required.
 */
namespace Licensing.PrideNex.Core.Models
{
    public class ValidatePasswordResponse
    {
        public bool tokenSuccess { get; set; }

        public bool migrationRequired { get; set; }
    }
}
