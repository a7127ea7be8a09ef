/*
 * Loads an ExportStandard's export settings into checkboxes, keeps dependent options enabled only
 * when their file type is checked, and on OK writes the choices back. The caller must assign
 * ExportStandard before the form loads, because Load reads it and OK writes to it. OK runs Verify,
 * then Save, then closes. Cancel closes through the designer's DialogResult without touching
 * ExportStandard.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using ExportFileTypes = LighthouseStudio.Core.Abstractions.ExportFileTypes;
using ExportVariableLabelSources = LighthouseStudio.Core.Abstractions.ExportVariableLabelSources;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public partial class StandardExportFilesForm : Form
{
	/// <summary>
	/// The null! initializer only silences the nullable warning; nothing here guards against the
	/// caller never assigning it.
	/// </summary>
	public ExportStandard ExportStandard { get; set; } = null!;

	private readonly IDialogService _dialogService;

	public StandardExportFilesForm(IDialogService dialogService)
	{
		_dialogService = dialogService;
		InitializeComponent();
	}

	/// <summary>
	/// Returns true when any of the four file-type boxes is checked. Otherwise it shows a message
	/// through the dialog service and returns false, so the dialog stays open.
	/// </summary>
	private bool Verify()
	{
		if (chkFileTypeCsv.Checked || chkFileTypeExcel2007.Checked || chkFileTypeSPSS.Checked || chkFileTypeTab.Checked)
			return true;

		_dialogService.Present("Please choose at least one file type to export.", "Lighthouse Studio", UserInteractionOption.OK);
		return false;
	}

	private void Save()
	{
		// Both flag fields are reset first because the later steps only OR bits in. Without the
		// reset, types unchecked in this session would stay set. Example: stored Csv|Tab with only
		// Tab now checked yields Tab.
		ExportStandard.ExportFileTypes = ExportFileTypes.None;
		ExportStandard.SPSSVariableLabelSource = ExportVariableLabelSources.None;

		ExportStandard.ExportFileTypes |= chkFileTypeCsv.Checked ? ExportFileTypes.Csv : ExportFileTypes.None;
		// The labels option is stored even when CSV is unchecked and this box is disabled.
		ExportStandard.CSVExportLabels = chkCsvLabels.Checked;

		ExportStandard.ExportFileTypes |= chkFileTypeExcel2007.Checked ? ExportFileTypes.Excel2007 : ExportFileTypes.None;

		ExportStandard.ExportFileTypes |= chkFileTypeSPSS.Checked ? ExportFileTypes.Spss : ExportFileTypes.None;
		ExportStandard.SPSSFixedWidths = chkSPSSFixedWidths.Checked;

		ExportStandard.StripHtmlFromLabels = chkStripHtmlFromLabels.Checked;
		// Sources are collected whether or not the group box is enabled. For example, Header1 and
		// Question checked yields Header1|Question.
		ExportStandard.SPSSVariableLabelSource |= chkVarLabelSourceHeader1.Checked ? ExportVariableLabelSources.Header1 : ExportVariableLabelSources.None;
		ExportStandard.SPSSVariableLabelSource |= chkVarLabelSourceHeader2.Checked ? ExportVariableLabelSources.Header2 : ExportVariableLabelSources.None;
		ExportStandard.SPSSVariableLabelSource |= chkVarLabelSourceQuestion.Checked ? ExportVariableLabelSources.Question : ExportVariableLabelSources.None;
		ExportStandard.SPSSVariableLabelSource |= chkVarLabelSourceAdditional.Checked ? ExportVariableLabelSources.Additional : ExportVariableLabelSources.None;

		ExportStandard.ExportFileTypes |= chkFileTypeTab.Checked ? ExportFileTypes.Tab : ExportFileTypes.None;
		ExportStandard.TabFixedWidths = chkTabFixedWidths.Checked;
	}

	/// <summary>
	/// Sets each box from the stored values, then calls the matching handler directly with null
	/// arguments. Setting Checked to its current value raises no event, so enabled states would
	/// otherwise stay at their designer defaults.
	/// </summary>
	private void StandardExportFilesForm_Load(object sender, EventArgs e)
	{
		chkFileTypeCsv.Checked = ExportStandard.ExportFileTypes.HasFlag(EMaskedExportFileTypes.Enum.CSV);
		chkCsvLabels.Checked = ExportStandard.CSVExportLabels;
		chkFileTypeCsv_CheckedChanged(null, null);

		chkFileTypeExcel2007.Checked = ExportStandard.ExportFileTypes.HasFlag(EMaskedExportFileTypes.Enum.EXCEL2007);

		chkFileTypeSPSS.Checked = ExportStandard.ExportFileTypes.HasFlag(EMaskedExportFileTypes.Enum.SPSS);
		chkSPSSFixedWidths.Checked = ExportStandard.SPSSFixedWidths;
		chkStripHtmlFromLabels.Checked = ExportStandard.StripHtmlFromLabels;
		chkVarLabelSourceHeader1.Checked = ExportStandard.SPSSVariableLabelSource.HasFlag(EExportVariableLabelSource.Enum.HEADER1);
		chkVarLabelSourceHeader2.Checked = ExportStandard.SPSSVariableLabelSource.HasFlag(EExportVariableLabelSource.Enum.HEADER2);
		chkVarLabelSourceQuestion.Checked = ExportStandard.SPSSVariableLabelSource.HasFlag(EExportVariableLabelSource.Enum.QUESTION);
		chkVarLabelSourceAdditional.Checked = ExportStandard.SPSSVariableLabelSource.HasFlag(EExportVariableLabelSource.Enum.ADDITIONAL);
		chkFileTypeSPSS_CheckedChanged(null, null);

		chkFileTypeTab.Checked = ExportStandard.ExportFileTypes.HasFlag(EMaskedExportFileTypes.Enum.TAB);
		chkTabFixedWidths.Checked = ExportStandard.TabFixedWidths;
		chkFileTypeTab_CheckedChanged(null, null);
	}

	private void chkFileTypeCsv_CheckedChanged(object sender, EventArgs e)
	{
		chkCsvLabels.Enabled = chkFileTypeCsv.Checked;
	}

	private void chkFileTypeSPSS_CheckedChanged(object sender, EventArgs e)
	{
		chkSPSSFixedWidths.Enabled = chkFileTypeSPSS.Checked;

		chkStripHtmlFromLabels.Enabled = chkFileTypeSPSS.Checked;
		// The group's enabled state depends on both this box and strip-HTML. Unchecking SPSS must
		// disable the group even though strip-HTML itself did not change.
		chkStripHtmlFromLabels_CheckedChanged(null, null);
	}

	private void chkStripHtmlFromLabels_CheckedChanged(object sender, EventArgs e)
	{
		// The group is enabled only when both strip-HTML and SPSS are checked.
		fraVariableLabels.Enabled = chkStripHtmlFromLabels.Checked && chkFileTypeSPSS.Checked;
	}

	private void chkFileTypeTab_CheckedChanged(object sender, EventArgs e)
	{
		chkTabFixedWidths.Enabled = chkFileTypeTab.Checked;
	}

	/// <summary>
	/// Setting DialogResult closes the modal dialog. When Verify fails, nothing is saved and the
	/// form stays open.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{
		if (!Verify())
			return;

		Save();

		DialogResult = DialogResult.OK;
	}
}
