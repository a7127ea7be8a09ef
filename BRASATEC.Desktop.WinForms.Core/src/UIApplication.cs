/*
 * Declares delegate types for checkbox-header clicks, selected-index changes and text-box
 * validation callbacks.
 */
namespace BRASATEC.Desktop.WinForms.Core
{
    public delegate void DataGridViewCheckBoxHeaderCellClickedHandler(bool state);
    public delegate void SelectedIndicesChangedHandler(object sender, SelectedIndicesChangedEventArgs e);
    public delegate string TextBoxExtenderIsValidHandler(string str);
}
