/*
 * Edits the display settings of a tournament question. Initialize fills the combo lists and copies
 * values from the settings object into the editors, then restores each group panel's Closed state
 * from application settings. Verify checks only the attribute column width. SaveToQuestionTemplate
 * writes the editor values back, stores the Closed states and saves the application settings.
 * Because the combo lists are filled only in Initialize, it must run before
 * SaveToQuestionTemplate, or every combo's SelectedIndex is -1. The two SizeChanged handlers
 * restack the three panels vertically when one is opened or closed.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class AcbcTournamentSettingsView : UserControl, IAcbcQuestionSettingsView
{
    public AcbcTournamentSettingsView()
    {
        InitializeComponent();
    }

    #region IAcbcQuestionSettingsView Members

    public string HelpId => "acbc-choice-task-question-settings";

    /// <summary>
    /// The items are added with AddRange on every call, so each call appends another copy of the
    /// combo lists.
    /// </summary>
    public void Initialize(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, BRASATEC.ZaldeVia.Interfaces.IAcbcQuestionSettings questionSettings, BRASATEC.ZaldeVia.Classes.AcbcExercise exercise)
    {
        //Initialize everything
        ctlCommonLevelTextColor.Initialize();
        ctlCommonLevelBgColor.Initialize();
        ctlAttLabels.Initialize(true);
        ctlLevLabels.Initialize(true);

        //Cast to our actual type
        var tournamentQuestionSettings = (AcbcTournamentQuestionSettings)questionSettings;

        //Copy data to UI
        txtQuestionWidth.Text = tournamentQuestionSettings.QuestionWidth;
        txtTaskWidth.Text = tournamentQuestionSettings.TaskWidth;
        // The empty entry at index 0 stands for the default alignment. This list's order must
        // match EnumToLcrOption and LcrOptionToEnum, for example 2 is "Center".
        cboTaskAlign.Items.AddRange(["", "Left", "Center", "Right"]);
        cboTaskAlign.SelectedIndex = EnumToLcrOption(tournamentQuestionSettings.TaskAlign);
        txtCellPadding.Text = tournamentQuestionSettings.CellPadding;
        txtCellBorder.Text = tournamentQuestionSettings.CellBorder;
        txtConceptBorder.Text = tournamentQuestionSettings.ConceptBorder;
        cboShowAltColors.Items.AddRange(["Yes", "No"]);
        // Yes is index 0 and No is index 1, and SaveToQuestionTemplate reads index 0 as true.
        cboShowAltColors.SelectedIndex = tournamentQuestionSettings.ShowAltColors ? 0 : 1;
        ctlCommonLevelBgColor.Color = tournamentQuestionSettings.CommonLevelBgColor;
        ctlCommonLevelTextColor.Color = tournamentQuestionSettings.CommonLevelTextColor;
        cboShowAttributeColumn.Items.AddRange(["Shared Default", "Yes", "No"]);
        // The three entries are ordered so the index from ToAcbcComboBoxIndex selects the matching
        // one, and FromAcbcComboBoxIndex turns the selection back into a value.
        cboShowAttributeColumn.SelectedIndex = tournamentQuestionSettings.ShowAttributeColumn.ToAcbcComboBoxIndex();
        ctlAttColWidth.Text = tournamentQuestionSettings.AttColWidth;
        ctlAttLabels.FormattedText = tournamentQuestionSettings.AttLabels;
        ctlLevLabels.FormattedText = tournamentQuestionSettings.LevLabels;

        // Reloads before reading, and a missing key falls back to false, so a panel with no stored
        // state starts open.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        groupAttributeLabelsDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentAttributeLabelsDisplayClosed", false);
        groupLevelDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentLevelDisplayClosed", false);
        groupQuestionFormat.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentQuestionFormatClosed", false);
    }

    public bool Verify(out System.Windows.Forms.Control failedControl, out string error)
    {
        // Accepts an empty field and only plain non-negative whole numbers.
        var numericValidator = new NumericValidator
        {
            AllowEmpty = true,
            AllowNegative = false,
            AllowDecimal = false,
            AllowScript = false,
            Text = ctlAttColWidth.Text,
            Description = lblAttColWidth.Text
        };
        // Only the attribute column width is validated, against 0 to 100, so "150" fails while ""
        // passes. The other numeric boxes are saved as typed.
        if (!numericValidator.VerifyBetween(0, 100))
        {
            // Reopens the panel so the control handed back as failedControl is visible.
            groupAttributeLabelsDisplay.Closed = false;
            failedControl = ctlAttColWidth;
            error = numericValidator.LastError;
            return false;
        }

        failedControl = null;
        error = null;
        return true;
    }

    public void SaveToQuestionTemplate(BRASATEC.ZaldeVia.Interfaces.IAcbcQuestionSettings questionSettings)
    {
        //Cast to our actual type
        var tournamentQuestionSettings = (AcbcTournamentQuestionSettings)questionSettings;

        //Move data from UI
        tournamentQuestionSettings.QuestionWidth = txtQuestionWidth.Text;
        tournamentQuestionSettings.TaskWidth = txtTaskWidth.Text;
        tournamentQuestionSettings.TaskAlign = LcrOptionToEnum(cboTaskAlign.SelectedIndex);
        tournamentQuestionSettings.CellPadding = txtCellPadding.Text;
        tournamentQuestionSettings.CellBorder = txtCellBorder.Text;
        tournamentQuestionSettings.ConceptBorder = txtConceptBorder.Text;
        tournamentQuestionSettings.ShowAltColors = cboShowAltColors.SelectedIndex == 0;
        tournamentQuestionSettings.CommonLevelBgColor = ctlCommonLevelBgColor.Color;
        tournamentQuestionSettings.CommonLevelTextColor = ctlCommonLevelTextColor.Color;
        tournamentQuestionSettings.ShowAttributeColumn = cboShowAttributeColumn.SelectedIndex.FromAcbcComboBoxIndex();
        tournamentQuestionSettings.AttColWidth = ctlAttColWidth.Text;
        tournamentQuestionSettings.AttLabels = ctlAttLabels.FormattedText;
        tournamentQuestionSettings.LevLabels = ctlLevLabels.FormattedText;

        // Reloads before the three SetSetting calls so that Save writes them over the stored
        // settings as currently loaded.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentAttributeLabelsDisplayClosed", groupAttributeLabelsDisplay.Closed);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentLevelDisplayClosed", groupLevelDisplay.Closed);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentQuestionFormatClosed", groupQuestionFormat.Closed);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
    }

    /// <summary>
    /// Moving the attribute panel changes only its position, not its size, so its own SizeChanged
    /// is not raised and is called here to move the level panel too.
    /// </summary>
    private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
    {
        groupAttributeLabelsDisplay.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
        groupAttributeLabelsDisplay_SizeChanged(sender, e);
    }

    private void groupAttributeLabelsDisplay_SizeChanged(object sender, EventArgs e)
    {
        groupLevelDisplay.Top = groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;
    }

    /// <summary>
    /// Converts an alignment to a cboTaskAlign index. LEFT, CENTER and RIGHT give 1 to 3, and any
    /// other value, DEFAULT included, gives 0, the empty entry.
    /// </summary>
    public static int EnumToLcrOption(ElementAlignment enumValue)
    {
        switch (enumValue)
        {
            case ElementAlignment.LEFT:
                return 1;
            case ElementAlignment.CENTER:
                return 2;
            case ElementAlignment.RIGHT:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Inverse of EnumToLcrOption. Any index outside 0 to 3 gives DEFAULT, including -1 when
    /// nothing is selected.
    /// </summary>
    public static ElementAlignment LcrOptionToEnum(int lValue)
    {
        switch (lValue)
        {
            case 0:
                return ElementAlignment.DEFAULT;
            case 1:
                return ElementAlignment.LEFT;
            case 2:
                return ElementAlignment.CENTER;
            case 3:
                return ElementAlignment.RIGHT;
            default:
                return ElementAlignment.DEFAULT;
        }
    }

    #endregion
}
