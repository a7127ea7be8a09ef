/*
 * Skip destinations (a named question, the next question, end of block, next loop iteration or end
 * of loop), with a helper returning their display labels.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ESkipToType
    {
        public enum Enum
        {
            NAMED_QUESTION = 0,
            NEXT_QUESTION = 1,
            END_OF_BLOCK = 2,
            NEXT_LOOP_ITERATION = 3,
            END_OF_LOOP = 4
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // Every member has a label; only an integer outside 0 to 4 cast to Enum reaches the
            // empty default.
            switch (enumValue)
            {
                case Enum.NAMED_QUESTION:
                    strValue = "Named Question";
                    break;
                case Enum.NEXT_QUESTION:
                    strValue = "Next Question";
                    break;
                case Enum.END_OF_BLOCK:
                    strValue = "End of Block";
                    break;
                case Enum.NEXT_LOOP_ITERATION:
                    strValue = "Next Loop Iteration";
                    break;
                case Enum.END_OF_LOOP:
                    strValue = "End of Loop";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
