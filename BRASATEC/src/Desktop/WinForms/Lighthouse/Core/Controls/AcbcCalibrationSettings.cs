/*
 * Holds the calibration display settings for a study. Initialize hands the study to the three
 * script boxes and the dialog service to the three format editors and the scale button, so call it
 * after construction and before the control is used. The caller must set ScaleText, which the
 * scale button reads and rewrites.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

public partial class AcbcCalibrationSettings : UserControl
{
    private IDialogService _dialogService;

    public List<string> ScaleText { get; set; }

    public AcbcCalibrationSettings()
    {
        InitializeComponent();
    }

    public void Initialize(IDialogService dialogService)
    {
        _dialogService = dialogService;

        ctlBestConceptText.Initialize(GlobalVariablesSingleton.Study);
        ctlByoConceptText.Initialize(GlobalVariablesSingleton.Study);
        ctlComboDefaultText.Initialize(GlobalVariablesSingleton.Study);
        ctlAttLabels.Initialize(_dialogService, null);
        ctlLevLabels.Initialize(_dialogService, null);
        ctlScaleTextFormatting.Initialize(_dialogService, null);
    }

    /// <summary>
    /// Each SizeChanged handler moves the next panel just below this one and then calls the next
    /// handler. A height change therefore cascades down the stack: question format, concept text,
    /// attribute labels, level display, scale settings.
    /// </summary>
    private void groupQuestionFormat_SizeChanged(object sender, System.EventArgs e)
    {
        groupConceptText.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
        groupConceptText_SizeChanged(sender, e);
    }

    private void groupConceptText_SizeChanged(object sender, System.EventArgs e)
    {
        groupAttributeLabelsDisplay.Top = groupConceptText.Bottom + groupConceptText.Margin.Bottom;
        groupAttributeLabelsDisplay_SizeChanged(sender, e);
    }

    private void groupAttributeLabelsDisplay_SizeChanged(object sender, System.EventArgs e)
    {
        groupLevelDisplay.Top = groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;
        groupLevelDisplay_SizeChanged(sender, e);
    }

    /// <summary>
    /// This ends the chain: scale settings has no SizeChanged handler, so nothing below it moves.
    /// </summary>
    private void groupLevelDisplay_SizeChanged(object sender, System.EventArgs e)
    {
        groupScaleSettings.Top = groupLevelDisplay.Bottom + groupLevelDisplay.Margin.Bottom;
    }

    /// <summary>
    /// Builds one anchor per ScaleText entry with undefined alignment and shows the dialog modally.
    /// If the user accepts, ScaleText is replaced by the dialog's anchor texts in order; if not,
    /// ScaleText is left unchanged. The dialog is disposed either way.
    /// </summary>
    private void cmdScale_Click(object sender, System.EventArgs e)
    {
        var anchors = new AnchorCollection();

        foreach (string scaleText in ScaleText)
        {
            anchors.AddNewAnchor(scaleText, EAlign.Enum.UNDEFINED);
        }

        var dlg = new frmAnchorText(_dialogService)
        {
            Anchors = anchors,
            Instructions = "(Higher Number Indicates Higher Purchase Intent)",
            ShowAlign = false
        };

        try
        {
            if (_dialogService.Show(dlg, true) == true)
            {
                // Clears and refills the same list instance instead of assigning a new one, so any
                // holder of that reference sees the edited texts.
                ScaleText.Clear();

                for(var i = 0; i < dlg.Anchors.Count; i++)
                {
                    ScaleText.Add(dlg.Anchors[i].Text);
                }
            }
        }
        finally
        {
            dlg?.Dispose();
        }
    }

    /// <summary>
    /// Combo input shows the default-text editor and hides the scale format editor; every other
    /// input type does the reverse. The two editors share the same row.
    /// </summary>
    private void cboScaleType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        if (EInputType.OptionToEnum(cboScaleType.SelectedIndex) == EInputType.Enum.COMBO)
        {
            lblComboDefaultText.Visible = true;
            ctlComboDefaultText.Visible = true;
            ctlScaleTextFormatting.Visible = false;

        }
        else
        {
            lblComboDefaultText.Visible = false;
            ctlComboDefaultText.Visible = false;
            ctlScaleTextFormatting.Visible = true;
        }
    }
}
