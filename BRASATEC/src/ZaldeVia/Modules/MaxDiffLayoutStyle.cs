/*
 * Eight layouts numbered 1 to 8; each WORST_FIRST member is its counterpart plus 4, so Split 1
 * pairs with SPLIT_WORST_FIRST 5.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum MaxDiffLayoutStyle
    {
        Split = 1,
        Left,
        Right,
        Bottom,
        SPLIT_WORST_FIRST,
        LEFT_WORST_FIRST,
        RIGHT_WORST_FIRST,
        BOTTOM_WORST_FIRST,
    }
}
