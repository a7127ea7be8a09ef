/*
 * Defines the maximum-checks error with Id 2 and code chk_max. The default text holds ErrMax and
 * ErrText markers.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MaximumChecksErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 2;

        public override string Name { get; } = "Maximum Checks";

        public override string QstCode { get; } = "chk_max";

        public MaximumChecksErrorMessage() : base("The maximum number of checks is [%ErrMax()%].  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Copies Message; Id, Name and QstCode are fixed.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new MaximumChecksErrorMessage()
            {
                Message = Message
            };
        }
    }
}
