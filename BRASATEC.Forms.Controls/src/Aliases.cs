using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// The MatrixView of BRASATEC.Desktop.WinForms.Data.Core under the name this assembly's callers use.
    /// </summary>
    public class MatrixView : BRASATEC.Desktop.WinForms.Data.Core.MatrixView
    {
    }

    /// <summary>
    /// The SquareMatrixView of BRASATEC.Desktop.WinForms.Data.Core under the name this assembly's callers use.
    /// </summary>
    public class SquareMatrixView : BRASATEC.Desktop.WinForms.Data.Core.SquareMatrixView
    {
    }

    /// <summary>
    /// The FileBrowser of BRASATEC.Desktop.WinForms.Application under the name this assembly's
    /// callers use, raising FileNameChanged as the FileOperationHandler they subscribe with.
    /// </summary>
    public class FileBrowser : BRASATEC.Desktop.WinForms.Application.FileBrowser
    {
        public new event FileOperationHandler FileNameChanged
        {
            add { base.FileNameChanged += value.Invoke; }
            remove { base.FileNameChanged -= value.Invoke; }
        }
    }
}
