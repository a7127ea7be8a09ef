/*
 * Edits the settings of an ACBC unacceptable question: Initialize copies values from an
 * AcbcUnacceptableQuestionSettings into the designer-built controls, and SaveToQuestionTemplate
 * writes them back. Alignment enums go through static index converters whose order must match the
 * combo box items added in Initialize. The SizeChanged handlers form a chain that keeps the five
 * group panels stacked top to bottom, so a height change in one group moves every group below it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// This user control is used to get and set the settings of an ACBC unacceptable question.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AcbcUnacceptableSettingsView : UserControl, IAcbcQuestionSettingsView
    {
        public AcbcUnacceptableSettingsView()
        {
            // Builds and lays out all child controls; the other members use those fields, so this
            // must run first.
            InitializeComponent();
        }

        #region Properties

        public string HelpId => "acbc-must-have-question-settings";

        #endregion

        #region Public Methods

        /// <summary>
        /// Items are appended to the combo boxes here rather than in the designer, so this is meant
        /// to run once per instance.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, IAcbcQuestionSettings questionSettings, AcbcExercise exercise)
        {
            // The five script boxes are initialized with the project before their Text is assigned
            // further down.
            ctlNoneOfTheAbove.Initialize(lighthouseProject, false, false, false, false, false);
            ctlLabelSeparator.Initialize(lighthouseProject, false, false, false, false, false);
            ctlRulesExistLabel.Initialize(lighthouseProject, false, false, false, false, false);
            ctlNoRulesExistLabel.Initialize(lighthouseProject, false, false, false, false, false);
            ctlSidePanel.Initialize(lighthouseProject, false, false, false, false, false);

            ctlOptionDisplay.Initialize(true);

            // The cast throws InvalidCastException if a different settings type is passed in.
            var settings = (AcbcUnacceptableQuestionSettings)questionSettings;

            txtQuestionWidth.Text = settings.QuestionWidth;
            txtTaskWidth.Text = settings.TaskWidth;

            // The item order is what EnumToLcrOption and LcrOptionToEnum encode: index 0 (blank)
            // is DEFAULT, then 1 Left, 2 Center and 3 Right.
            cboTaskAlign.Items.AddRange(new[] { "", "Left", "Center", "Right" });
            cboTaskAlign.SelectedIndex = EnumToLcrOption(settings.TaskAlign);
            
            ctlSidePanel.Text = settings.SidePanel;
            cboSidePanelPosition.Items.AddRange(new[] { "Left", "Right" });
            cboSidePanelPosition.SelectedIndex = EnumToLrOption(settings.SidePanelPosition);

            // The body text reaches its editor through Initialize, not a Text property, and is
            // read back through FormattedText in SaveToQuestionTemplate.
            ctlBodyText.Initialize(settings.BodyText, lighthouseProject);
            ctlNoRulesExistLabel.Text = settings.NoRulesExistLabel;
            ctlRulesExistLabel.Text = settings.RulesExistLabel;

            cboShowAttributeLabels.Items.AddRange(new[] { "Shared Default", "Yes", "No" });
            // ToAcbcComboBoxIndex pairs with FromAcbcComboBoxIndex in SaveToQuestionTemplate and
            // must fit the three items added just above.
            cboShowAttributeLabels.SelectedIndex = settings.ShowAttributeLabel.ToAcbcComboBoxIndex();
            ctlLabelSeparator.Text = settings.LabelSeparator;
            ctlNoneOfTheAbove.Text = settings.NoneOfTheAbove;
            ctlOptionDisplay.FormattedText = settings.OptionDisplay;
        }

        /// <summary>
        /// Always reports success with no failed control and no error message.
        /// </summary>
        public bool Verify(out Control failedControl, out string error)
        {
            failedControl = null;
            error = null;
            return true;
        }

        /// <summary>
        /// Mirrors Initialize field for field, so a setting added to one method needs the same
        /// change in the other.
        /// </summary>
        public void SaveToQuestionTemplate(IAcbcQuestionSettings questionSettings)
        {
            var settings = (AcbcUnacceptableQuestionSettings)questionSettings;

            settings.QuestionWidth = txtQuestionWidth.Text;
            settings.TaskWidth = txtTaskWidth.Text;
            settings.TaskAlign = LcrOptionToEnum(cboTaskAlign.SelectedIndex);

            settings.SidePanel = ctlSidePanel.Text;
            settings.SidePanelPosition = LrOptionToEnum(cboSidePanelPosition.SelectedIndex);

            settings.BodyText = ctlBodyText.FormattedText;
            settings.NoRulesExistLabel = ctlNoRulesExistLabel.Text;
            settings.RulesExistLabel = ctlRulesExistLabel.Text;

            settings.ShowAttributeLabel = cboShowAttributeLabels.SelectedIndex.FromAcbcComboBoxIndex();
            settings.LabelSeparator = ctlLabelSeparator.Text;
            settings.NoneOfTheAbove = ctlNoneOfTheAbove.Text;
            settings.OptionDisplay = ctlOptionDisplay.FormattedText;
        }

        #endregion

        #region Event Handlers

        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
        {
            // For example, the question format group sits at Top 0 with height 104; if its bottom
            // margin is 3, the side panel moves to Top 107.
            groupSidePanel.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
            // Calling the next handler directly passes the move down the chain, so the body,
            // attribute settings and display groups are repositioned as well.
            groupSidePanel_SizeChanged(sender, e);
        }

        private void groupSidePanel_SizeChanged(object sender, EventArgs e)
        {
            groupQuestionBody.Top = groupSidePanel.Bottom + groupSidePanel.Margin.Bottom;
            groupQuestionBody_SizeChanged(sender, e);
        }

        private void groupQuestionBody_SizeChanged(object sender, EventArgs e)
        {
            groupAttributeLevelSettings.Top = groupQuestionBody.Bottom + groupQuestionBody.Margin.Bottom;
            groupAttributeLevelSettings_SizeChanged(sender, e);
        }

        private void groupAttributeLevelSettings_SizeChanged(object sender, EventArgs e)
        {
            // The attribute level display group is last in the stack, so the chain stops here.
            groupAttributeLevelDisplay.Top = groupAttributeLevelSettings.Bottom + groupAttributeLevelSettings.Margin.Bottom;
        }

        #endregion

        #region Enum Conversion

        /// <summary>
        /// Converts the given ElementAlignment value to a combo box index selection value.
        /// </summary>
        /// <param name="enumValue">ElementAlignment enum value.</param>
        /// <returns>Combo box index selection value.</returns>
        public static int EnumToLrOption(ElementAlignment enumValue)
        {
            // Any value other than RIGHT, including CENTER and DEFAULT, selects index 0 (Left), so
            // those values come back as LEFT after a save.
            switch (enumValue)
            {
                case ElementAlignment.LEFT:
                    return 0;

                case ElementAlignment.RIGHT:
                    return 1;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts the given combo box value to an ElementAlignment enum value.
        /// </summary>
        /// <param name="lValue">Combo box selected value.</param>
        /// <returns>ElementAlignment enum value.</returns>
        public static ElementAlignment LrOptionToEnum(int lValue)
        {
            // An index of -1 (no selection) or any other unknown index falls back to LEFT.
            switch (lValue)
            {
                case 0:
                    return ElementAlignment.LEFT;

                case 1:
                    return ElementAlignment.RIGHT;

                default:
                    return ElementAlignment.LEFT;
            }
        }

        /// <summary>
        /// Converts the given ElementAlignment value to a combo box index selection value.
        /// </summary>
        /// <param name="enumValue">ElementAlignment enum value.</param>
        /// <returns>Combo box index selection value.</returns>
        public static int EnumToLcrOption(ElementAlignment enumValue)
        {
            // The default label shares DEFAULT's branch, so an unknown value also selects the
            // blank first item.
            switch (enumValue)
            {
                case ElementAlignment.DEFAULT:
                default: return 0;

                case ElementAlignment.LEFT: return 1;

                case ElementAlignment.CENTER: return 2;

                case ElementAlignment.RIGHT: return 3;
            }
        }

        /// <summary>
        /// Converts the given combo box value to an ElementAlignment enum value.
        /// </summary>
        /// <param name="lValue">Combo box selected value.</param>
        /// <returns>ElementAlignment enum value.</returns>
        public static ElementAlignment LcrOptionToEnum(int lValue)
        {
            // For example, -1 (no selection) matches no case and yields DEFAULT.
            switch (lValue)
            {
                case 0: return ElementAlignment.DEFAULT;

                case 1: return ElementAlignment.LEFT;

                case 2: return ElementAlignment.CENTER;

                case 3: return ElementAlignment.RIGHT;
            }
            return ElementAlignment.DEFAULT;
        }

        #endregion
    }
}
