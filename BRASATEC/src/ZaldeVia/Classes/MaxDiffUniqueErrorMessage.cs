/*
 * Defines the MaxDiff duplicate-selection error, Id 15 and code maxdiff_unique, with an
 * [%ErrText()%] marker at the end of its default text.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffUniqueErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 15;

        public override string Name { get; } = "MaxDiff Unique Answers";

        public override string QstCode { get; } = "maxdiff_unique";

        public MaxDiffUniqueErrorMessage() : base("The same item cannot be selected twice.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Clone copies only Message.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new MaxDiffUniqueErrorMessage()
            {
                Message = Message
            };
        }
    }
}
