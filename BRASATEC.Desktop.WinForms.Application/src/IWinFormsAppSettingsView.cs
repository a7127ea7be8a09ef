/*
 * A settings view that can persist its values through Save.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsAppSettingsView
    {
        void Save();
    }
}
