/*
 * Adds extra items to a given menu strip.
 */
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsMdiAppAdditionalMenuItems
    {
        void AddTo(MenuStrip menuStrip);
    }
}
