/*
 * Attaches to a form, saves its state, and restores it, reporting success.
 */
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IFormStateManager
    {
        void Attach(Form frm);
        void Save(Form frm);
        bool Restore(Form frm);
    }
}
