/*
 * Defines the rank uniqueness error, Id 10 and code rank_unique. Its default text ends with an
 * [%ErrText()%] marker.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class RankErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 10;

        public override string Name { get; } = "Rank";

        public override string QstCode { get; } = "rank_unique";

        public RankErrorMessage() : base("Each response needs to be unique.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Copies only Message.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new RankErrorMessage()
            {
                Message = Message
            };
        }
    }
}
