/*
 * Defines the maximum-characters error, Id 6 and code chr_max. Its default text embeds ErrMax and
 * ErrText markers.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MaximumCharactersErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 6;

        public override string Name { get; } = "Maximum Characters";

        public override string QstCode { get; } = "chr_max";

        public MaximumCharactersErrorMessage() : base("The response cannot contain more than [%ErrMax()%] characters.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// The copy keeps the current Message, whether edited or default.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new MaximumCharactersErrorMessage()
            {
                Message = Message
            };
        }
    }
}
