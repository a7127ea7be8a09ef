/*
 * Defines the ACBC prohibited-combination error with Id 16 and code acbc_prohibited. Its default
 * text ends in an [%ErrText()%] marker, kept as written.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcProhibitedErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 16;

        public override string Name { get; } = "ACBC Prohibited";

        public override string QstCode { get; } = "acbc_prohibited";

        public AcbcProhibitedErrorMessage() : base("You've chosen some features that together are not feasible. The prohibited combinations are highlighted. Please reconsider.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Clone carries over Message, so edited text survives. The other properties are fixed per
        /// class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new AcbcProhibitedErrorMessage()
            {
                Message = Message
            };
        }
    }
}
