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
        /// <summary>
        /// The older panel's header ran in a gradient from StartColor to EndColor; this header is
        /// painted in one colour, so StartColor sets it.
        /// </summary>
        public System.Drawing.Color StartColor
        {
            get { return HeaderBarColor; }
            set { HeaderBarColor = value; }
        }

        /// <summary>
        /// The gradient's other end, kept for the older designers; the one-colour header does not
        /// paint it.
        /// </summary>
        public System.Drawing.Color EndColor { get; set; }
    }

    /// <summary>
    /// The DataGridView of BRASATEC.Desktop.WinForms.Core under the name this assembly's callers use.
    /// </summary>
    public class DataGridView : BRASATEC.Desktop.WinForms.Core.DataGridView
    {
    }
}
