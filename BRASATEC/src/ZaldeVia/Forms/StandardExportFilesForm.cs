/*
 * Edits the export settings held in an ExportStandard object through a dialog of check boxes. On
 * load, each file-type flag and option is copied from ExportStandard into its box. The
 * CheckedChanged handlers then run once so that dependent options start enabled or disabled to
 * match, and while the dialog is open those handlers keep each sub-option tied to its file type.
 * Only when OK is clicked and Verify passes does Save rebuild the settings from the boxes; Cancel
 * leaves ExportStandard untouched.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class StandardExportFilesForm : Form
	{
        /// <summary>
        /// Read in Load and overwritten in Save, so it must be assigned before the form is shown,
        /// because Load reads its members directly.
        /// </summary>
        public BRASATEC.ZaldeVia.Classes.ExportStandard ExportStandard { get; set; }

		public StandardExportFilesForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Only the five file-type boxes count here; the option and label-source boxes do not
        /// affect the result.
        /// </summary>
        private bool Verify()
        {
            //at least one file type checked?
            if (!this.chkFileTypeCsv.Checked && !this.chkFileTypeExcel.Checked && !this.chkFileTypeExcel2007.Checked && !this.chkFileTypeSPSS.Checked && !this.chkFileTypeTab.Checked )
            {
                System.Windows.Forms.MessageBox.Show(this, "Please choose at least one file type to export.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

		private void Save()
		{
            // Both flag fields are reset before the |= steps below, so they are rebuilt from the
            // boxes alone and an unchecked type cannot keep its old bit. With CSV and SPSS
            // checked, for example, the result is CSV | SPSS whatever the prior value was.
            this.ExportStandard.ExportFileTypes = BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE;
            this.ExportStandard.SPSSVariableLabelSource = BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.NONE;

            this.ExportStandard.ExportFileTypes |= (this.chkFileTypeCsv.Checked ? BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.CSV : BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE);
            // Option values are saved even when their box is disabled, so a sub-option keeps its
            // state while its file type is unchecked.
            this.ExportStandard.CSVExportLabels = (this.chkCsvLabels.Checked);

            this.ExportStandard.ExportFileTypes |= (this.chkFileTypeExcel.Checked ? BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.EXCEL : BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE);
            this.ExportStandard.ExportFileTypes |= (this.chkFileTypeExcel2007.Checked ? BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.EXCEL2007 : BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE);
            this.ExportStandard.ExportFileTypes |= (this.chkFileTypeSPSS.Checked ? BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.SPSS : BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE);
            this.ExportStandard.SPSSFixedWidths = (this.chkSPSSFixedWidths.Checked);
            this.ExportStandard.StripHtmlFromLabels = this.chkStripHtmlFromLabels.Checked;

            // Label sources combine as flags, so any mix of the four boxes, including none, is
            // stored.
            this.ExportStandard.SPSSVariableLabelSource |= (this.chkVarLabelSourceHeader1.Checked ? BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.HEADER1 : BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.NONE);
            this.ExportStandard.SPSSVariableLabelSource |= (this.chkVarLabelSourceHeader2.Checked ? BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.HEADER2 : BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.NONE);
            this.ExportStandard.SPSSVariableLabelSource |= (this.chkVarLabelSourceQuestion.Checked ? BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.QUESTION : BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.NONE);
            this.ExportStandard.SPSSVariableLabelSource |= (this.chkVarLabelSourceAdditional.Checked ? BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.ADDITIONAL : BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.NONE);

            this.ExportStandard.ExportFileTypes |= (this.chkFileTypeTab.Checked ? BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.TAB : BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.NONE);
            this.ExportStandard.TabFixedWidths = (this.chkTabFixedWidths.Checked);
        }

        private void StandardExportFilesForm_Load(object sender, EventArgs e)
        {
            //csv
            this.chkFileTypeCsv.Checked = this.ExportStandard.ExportFileTypes.HasFlag(BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.CSV);
            this.chkCsvLabels.Checked = this.ExportStandard.CSVExportLabels;
            // Setting Checked raises CheckedChanged only when the value actually changes, so the
            // handler is called directly to set enabled states even when the box keeps its
            // default.
            chkFileTypeCsv_CheckedChanged(null, null);

            //excel
            this.chkFileTypeExcel.Checked = this.ExportStandard.ExportFileTypes.HasFlag(BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.EXCEL);
            this.chkFileTypeExcel2007.Checked = this.ExportStandard.ExportFileTypes.HasFlag(BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.EXCEL2007);

            //spss
            this.chkFileTypeSPSS.Checked = this.ExportStandard.ExportFileTypes.HasFlag(BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.SPSS);
            this.chkSPSSFixedWidths.Checked = this.ExportStandard.SPSSFixedWidths;
            this.chkStripHtmlFromLabels.Checked = this.ExportStandard.StripHtmlFromLabels;

            this.chkVarLabelSourceHeader1.Checked = this.ExportStandard.SPSSVariableLabelSource.HasFlag(BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.HEADER1);
            this.chkVarLabelSourceHeader2.Checked = this.ExportStandard.SPSSVariableLabelSource.HasFlag(BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.HEADER2);
            this.chkVarLabelSourceQuestion.Checked = this.ExportStandard.SPSSVariableLabelSource.HasFlag(BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.QUESTION);
            this.chkVarLabelSourceAdditional.Checked = this.ExportStandard.SPSSVariableLabelSource.HasFlag(BRASATEC.ZaldeVia.Modules.EExportVariableLabelSource.Enum.ADDITIONAL);
            // Called after the four label-source boxes are set, and it chains to the strip-HTML
            // handler, so the label group's state reflects both boxes.
            chkFileTypeSPSS_CheckedChanged(null, null); //also enables/disables variable label groupbox

            //Tab
            this.chkFileTypeTab.Checked = this.ExportStandard.ExportFileTypes.HasFlag(BRASATEC.ZaldeVia.Modules.EMaskedExportFileTypes.Enum.TAB);
            this.chkTabFixedWidths.Checked = this.ExportStandard.TabFixedWidths;
            chkFileTypeTab_CheckedChanged(null, null);
        }

        private void chkFileTypeCsv_CheckedChanged(object sender, EventArgs e)
        {
            this.chkCsvLabels.Enabled = this.chkFileTypeCsv.Checked;
        }

        private void chkFileTypeSPSS_CheckedChanged(object sender, EventArgs e)
        {
            this.chkSPSSFixedWidths.Enabled = this.chkFileTypeSPSS.Checked;
            this.chkStripHtmlFromLabels.Enabled = this.chkFileTypeSPSS.Checked;

            // The label group depends on this box as well as the strip-HTML box, so its enabled
            // state is recomputed here too.
            chkStripHtmlFromLabels_CheckedChanged(null,null);
        }

        private void chkStripHtmlFromLabels_CheckedChanged(object sender, EventArgs e)
        {
            // SPSS checked with stripping off, for example, leaves the group disabled.
            this.fraVariableLabels.Enabled = this.chkStripHtmlFromLabels.Checked && this.chkFileTypeSPSS.Checked;
        }

        private void chkFileTypeTab_CheckedChanged(object sender, EventArgs e)
        {
            this.chkTabFixedWidths.Enabled = this.chkFileTypeTab.Checked;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!this.Verify())
            {
                // Returning without setting DialogResult keeps the dialog open so the user can
                // correct the choice.
                return;
            }

            this.Save();

            // Setting DialogResult closes a modal form and returns OK to the caller; cmdOK has no
            // DialogResult of its own, so the dialog closes only after Save has run.
            this.DialogResult = DialogResult.OK;
        }
	}
}
