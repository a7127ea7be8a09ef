/*
 * Defines the minimum-checks error with Id 1 and code chk_min. ErrMin and ErrText markers sit in
 * its default text.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MinimumChecksErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 1;

        public override string Name { get; } = "Minimum Checks";

        public override string QstCode { get; } = "chk_min";

        public MinimumChecksErrorMessage() : base("The minimum number of checks is [%ErrMin()%].  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Clone keeps Message only.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new MinimumChecksErrorMessage()
            {
                Message = Message
            };
        }
    }
}
