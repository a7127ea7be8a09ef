/*
 * Converts label-position enum values to lower-case strings, where only LEFT and RIGHT produce
 * text.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EInputLabelPosition
    {
        /// <summary>
        /// Values are numbered explicitly, so an integer cast such as (Enum)3 gives TOP and 0 gives
        /// UNDEFINED.
        /// </summary>
        public enum Enum
        {
            UNDEFINED = 0,
            LEFT = 1,
            RIGHT = 2,
            TOP = 3,
            BOTTOM = 4,
            TOP_LEFT = 5
        }

        /// <summary>
        /// Lower-case output; UNDEFINED and unknown values give an empty string.
        /// </summary>
        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            switch (enumValue)
            {
                case Enum.LEFT:
                    strValue = "left";
                    break;
                case Enum.RIGHT:
                    strValue = "right";
                    break;
                // TOP, BOTTOM and TOP_LEFT also land here, so they return an empty string as well.
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
