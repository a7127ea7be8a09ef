/*
 * Defines the minimum-characters error, Id 5 and code chr_min. Its default text uses ErrMin and
 * ErrText markers.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MinimumCharactersErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 5;

        public override string Name { get; } = "Minimum Characters";

        public override string QstCode { get; } = "chr_min";

        public MinimumCharactersErrorMessage() : base("The response must contain at least [%ErrMin()%] characters.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Only Message is carried into the new instance.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new MinimumCharactersErrorMessage()
            {
                Message = Message
            };
        }
    }
}
