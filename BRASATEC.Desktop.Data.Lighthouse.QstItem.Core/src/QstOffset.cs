/*
 * Integer item fixed to the shared nine-character right-aligned width.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstOffset : QstInteger
    {
        public QstOffset(int value) : base(value, BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemConstants.QstItemPadLength)
        {
        }
    }
}
