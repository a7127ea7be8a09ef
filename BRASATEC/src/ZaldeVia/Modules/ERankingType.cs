/*
 * Ranking input styles (numeric boxes, dropdowns and three drag-and-drop variants), with a helper
 * that returns a display label for each.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ERankingType
    {
        public enum Enum
        {
            UNDEFINED = 0,
            NUMERIC = 1,
            COMBO = 2,
            DRAG_AND_DROP_CONTAINER = 3,
            DRAG_AND_DROP_VERTICAL = 4,
            DRAG_AND_DROP_HORIZONTAL = 5
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // UNDEFINED, and any integer cast to Enum that matches no member such as 6, give an
            // empty string, so callers cannot tell them apart by label.
            switch (enumValue)
            {
                case Enum.NUMERIC:
                    strValue = "Numeric Input Boxes";
                    break;
                case Enum.COMBO:
                    strValue = "Drop Downs";
                    break;
                case Enum.DRAG_AND_DROP_CONTAINER:
                    strValue = "Drag and Drop to Container";
                    break;
                case Enum.DRAG_AND_DROP_VERTICAL:
                    strValue = "Drag and Drop Sort Vertically";
                    break;
                case Enum.DRAG_AND_DROP_HORIZONTAL:
                    strValue = "Drag and Drop Sort Horizontally";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
