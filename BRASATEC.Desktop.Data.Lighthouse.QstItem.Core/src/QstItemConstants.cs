/*
 * Holds the field width that QstOffset uses to right-align its numbers.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public static class QstItemConstants
    {
        public const int QstItemPadLength = 9;
    }
}
