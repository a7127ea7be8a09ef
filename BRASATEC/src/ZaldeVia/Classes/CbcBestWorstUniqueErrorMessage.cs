/*
 * Defines the CBC best-worst uniqueness error, Id 20 and code cbc_unique. Its default text has no
 * [%...%] marker.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcBestWorstUniqueErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 20;

        public override string Name { get; } = "CBC Best-Worst Unique Answers";

        public override string QstCode { get; } = "cbc_unique";

        public CbcBestWorstUniqueErrorMessage() : base("Product cannot be chosen as both Best and Worst")
        {
        }

        /// <summary>
        /// Copies Message only; everything else is set by the class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new CbcBestWorstUniqueErrorMessage()
            {
                Message = Message
            };
        }
    }
}
