using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.WinForms.Core;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Components to provide common progress meter API 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ProgressForm : Form, IProgressMeter
    {
        public ProgressForm()
        {
            this.InitializeComponent();
        }

        #region IProgressMeter Members

        /// <summary>
        /// Shows the form modelessly, so the caller keeps running and reports progress through the
        /// other members. The embedded view's cancel flag is cleared for the new operation.
        /// </summary>
        public void Begin()
        {
            this.viewProgress.Begin();
            this.Show();
        }

        public void End()
        {
            // Hides rather than closes, so Begin can show the same form again.
            this.Hide();
        }

        public void EnableVisualProgress(bool bEnable)
        {
            // This and the remaining members pass straight through to the embedded progress view.
            this.viewProgress.EnableVisualProgress(bEnable);
        }

        public bool EnableCancel(bool bEnable)
        {
            return this.viewProgress.EnableCancel(bEnable);
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            this.viewProgress.SetParameters(iMin, iMax, iIncrement);
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            this.viewProgress.SetPosition(iPosition, strMsg);
        }
        public void IncrementPosition(string strMsg)
        {
            this.viewProgress.IncrementPosition(strMsg);
        }

        public bool CheckForCancel()
        {
            return this.viewProgress.CheckForCancel();
        }
        #endregion
    }
}
