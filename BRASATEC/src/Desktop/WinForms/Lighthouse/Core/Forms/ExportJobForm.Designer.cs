namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using System.Diagnostics.CodeAnalysis;
    using BRASATEC.Extensions.Core;

    /// <summary>
    /// <see cref="ExportJobForm"/>
    /// </summary>
    public partial class ExportJobForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ListView lvExports;

        private System.Windows.Forms.Label lblFormattingOptionsStatus;

        private void FormattingOptions_Click(object sender, System.EventArgs e)
        {
            var exportStandard = (BRASATEC.ZaldeVia.Classes.ExportStandard)this.lvExports.SelectedItems[0].Tag;

            var formattingOptionsWindow = new FormattingOptionsWindow
            {
                ExportStandard = (BRASATEC.ZaldeVia.Classes.ExportStandard)exportStandard.Clone(),
            };
            using (formattingOptionsWindow)
            {
                var shouldClone = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(formattingOptionsWindow, true)
                    .GetValueOrDefault();

                if (!shouldClone)
                    return;

                this.lvExports.SelectedItems[0].Tag = formattingOptionsWindow.ExportStandard;
                this.UpdateStdFormattingOptionsStatus(formattingOptionsWindow.ExportStandard);
            }
        }

        private void UpdateStdFormattingOptionsStatus(BRASATEC.ZaldeVia.Classes.ExportStandard exportStandard)
        {
            this.lblFormattingOptionsStatus.Text = exportStandard.MultipleResponseFormat.ToDescription();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
