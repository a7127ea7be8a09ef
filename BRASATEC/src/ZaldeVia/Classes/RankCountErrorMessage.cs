/*
 * Defines the rank-count error with Id 11 and code rank_count. Its text embeds ErrTotal and
 * ErrText markers.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class RankCountErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 11;

        public override string Name { get; } = "Rank Count";

        public override string QstCode { get; } = "rank_count";

        public RankCountErrorMessage() : base("Please rank [%ErrTotal()%] items.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Message is the only value copied.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new RankCountErrorMessage()
            {
                Message = Message
            };
        }
    }
}
