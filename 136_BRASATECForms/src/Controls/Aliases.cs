namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// The GroupBox of BRASATEC.Desktop.WinForms.Core under the name this assembly's callers use.
    /// </summary>
    public class GroupBox : BRASATEC.Desktop.WinForms.Core.GroupBox
    {
    }

    /// <summary>
    /// The GroupPanel of BRASATEC.Desktop.WinForms.Core under the name this assembly's callers use.
    /// </summary>
    public class GroupPanel : BRASATEC.Desktop.WinForms.Core.GroupPanel
    {
    }

    /// <summary>
    /// The DataGridView of BRASATEC.Desktop.WinForms.Core under the name this assembly's callers use.
    /// </summary>
    public class DataGridView : BRASATEC.Desktop.WinForms.Core.DataGridView
    {
    }
}
