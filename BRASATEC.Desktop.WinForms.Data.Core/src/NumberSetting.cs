namespace BRASATEC.Desktop.WinForms.Data.Core
{
    /// <summary>
    /// The NumberSetting of BRASATEC.Forms.Controls under the name this assembly's callers use.
    /// </summary>
    public class NumberSetting : BRASATEC.Forms.Controls.NumberSetting
    {
    }
}
