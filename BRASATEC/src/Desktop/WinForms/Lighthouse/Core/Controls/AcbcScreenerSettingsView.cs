/*
 * Binds a screener question's settings to the designer-built controls and writes them back. A host
 * is expected to call Initialize first, which fills the combo boxes and loads the values; Verify
 * checks the one range-limited field; SaveToQuestionTemplate copies the control values back into
 * the same settings object. The open or closed state of each of the three groups is kept in
 * application settings under fixed keys, read in Initialize and saved on save. Two SizeChanged
 * handlers keep the groups stacked vertically when one collapses or grows.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class AcbcScreenerSettingsView : System.Windows.Forms.UserControl, IAcbcQuestionSettingsView
    {
        public AcbcScreenerSettingsView()
        {
            this.InitializeComponent();
        }

        #region IAcbcQuestionSettingsView Members

        public string HelpId
        {
            get { return "acbc-screener-question-settings"; }
        }

        /// <summary>
        /// Throws InvalidCastException if questionSettings is not an AcbcScreenerQuestionSettings,
        /// because of the cast below.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject,
                               IAcbcQuestionSettings questionSettings,
                               AcbcExercise exercise)
        {
            #region Initialize Script Editors

            this.ctlRejectionLabel.Initialize(lighthouseProject, false, false, false, false, false);
            this.ctlAcceptanceLabel.Initialize(lighthouseProject, false, false, false, false, false);
            this.ctlAttLabels.Initialize(true, null);
            this.ctlLevLabels.Initialize(true, null);

            #endregion

            #region Question Format

            // The same cast is repeated in SaveToQuestionTemplate, so both methods must receive
            // this concrete type.
            var data = (AcbcScreenerQuestionSettings)questionSettings;

            this.txtQuestionWidth.Text = data.QuestionWidth;
            this.txtTaskWidth.Text = data.TaskWidth;
            // Items are added here rather than in the designer, so calling Initialize twice on one
            // instance would add them twice; the item order must match EnumToLcrOption's indexes.
            this.cboTaskAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this.cboTaskAlign.SelectedIndex = EnumToLcrOption(data.TaskAlign);
            this.txtCellBorder.Text = data.CellBorder;
            this.txtConceptBorder.Text = data.ConceptBorder;
            this.ctlAcceptanceLabel.Text = data.AcceptanceLabel;
            this.ctlRejectionLabel.Text = data.RejectionLabel;

            #endregion

            #region Attribute Labels

            // Items must exist before SelectedIndex is set, since an index past the item count
            // throws.
            this.cboShowAttributeColumn.Items.AddRange(new object[] { "Shared Default", "Yes", "No" });
            this.cboShowAttributeColumn.SelectedIndex = data.ShowAttributeColumn.ToAcbcComboBoxIndex();
            this.ctlAttColWidth.Text = data.AttColWidth;
            this.ctlAttLabels.FormattedText = data.AttLabels;

            #endregion

            #region Level Display

            this.ctlLevLabels.FormattedText = data.LevLabels;

            #endregion

            // Each group's Closed state falls back to false, so the group starts open, when its
            // key has not been stored yet.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            this.groupAttributeLabelsDisplay.Closed =
                LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerAttributeLabelsDisplayClosed", false);
            this.groupLevelDisplay.Closed =
                LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerLevelDisplayClosed", false);
            this.groupQuestionFormat.Closed =
                LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerQuestionFormatClosed", false);
        }

        /// <summary>
        /// Only the attribute column width is checked; every other field is accepted as typed.
        /// </summary>
        public bool Verify(out Control failedControl,
                           out string error)
        {
            #region Attribute Labels

            // AllowEmpty lets a blank width pass, while negatives, decimals and scripts fail; for
            // example "50" passes, "-5" and "12.5" fail.
            var validator = new NumericValidator
            {
                AllowEmpty = true,
                AllowNegative = false,
                AllowDecimal = false,
                AllowScript = false,
                Text = this.ctlAttColWidth.Text,
                Description = this.lblAttColWidth.Text,
            };

            // Assuming VerifyBetween is inclusive, 0 and 100 pass and 101 fails.
            if (validator.VerifyBetween(0, 100) == false)
            {
                // Open the group in case we return false so they can see the failed control
                this.groupAttributeLabelsDisplay.Closed = false;

                failedControl = this.ctlAttColWidth;
                error = validator.LastError;
                return false;
            }

            #endregion

            failedControl = null;
            error = null;
            return true;
        }

        public void SaveToQuestionTemplate(IAcbcQuestionSettings questionSettings)
        {
            var data = (AcbcScreenerQuestionSettings)questionSettings;

            #region Question Format

            data.QuestionWidth = this.txtQuestionWidth.Text;
            data.TaskWidth = this.txtTaskWidth.Text;
            // SelectedIndex is -1 when nothing is selected, which LcrOptionToEnum maps to DEFAULT.
            data.TaskAlign = LcrOptionToEnum(this.cboTaskAlign.SelectedIndex);
            data.CellBorder = this.txtCellBorder.Text;
            data.ConceptBorder = this.txtConceptBorder.Text;
            data.AcceptanceLabel = this.ctlAcceptanceLabel.Text;
            data.RejectionLabel = this.ctlRejectionLabel.Text;

            #endregion

            #region Attribute Labels

            data.ShowAttributeColumn = this.cboShowAttributeColumn.SelectedIndex.FromAcbcComboBoxIndex();
            data.AttColWidth = this.ctlAttColWidth.Text;
            data.AttLabels = this.ctlAttLabels.FormattedText;

            #endregion

            #region Level Display

            data.LevLabels = this.ctlLevLabels.FormattedText;

            #endregion

            // The stored settings are reloaded before the three keys are set and saved.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerAttributeLabelsDisplayClosed", this.groupAttributeLabelsDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerLevelDisplayClosed", this.groupLevelDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerQuestionFormatClosed", this.groupQuestionFormat.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Changing a control's Top does not raise SizeChanged, so the attribute group's handler is
        /// called directly to move the level group as well.
        /// </summary>
        private void groupQuestionFormat_SizeChanged(object sender,
                                                     EventArgs e)
        {
            // The next group is placed under this group's bottom edge, plus this group's bottom
            // margin.
            this.groupAttributeLabelsDisplay.Top = this.groupQuestionFormat.Bottom + this.groupQuestionFormat.Margin.Bottom;
            this.groupAttributeLabelsDisplay_SizeChanged(sender, e);
        }

        private void groupAttributeLabelsDisplay_SizeChanged(object sender,
                                                             EventArgs e)
        {
            this.groupLevelDisplay.Top = this.groupAttributeLabelsDisplay.Bottom + this.groupAttributeLabelsDisplay.Margin.Bottom;
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Maps an alignment to the index of cboTaskAlign's items: DEFAULT to 0 (blank), LEFT to 1,
        /// CENTER to 2, RIGHT to 3.
        /// </summary>
        public static int EnumToLcrOption(ElementAlignment enumValue)
        {
            switch (enumValue)
            {
                case ElementAlignment.DEFAULT: return 0;
                case ElementAlignment.LEFT: return 1;
                case ElementAlignment.CENTER: return 2;
                case ElementAlignment.RIGHT: return 3;
            }

            // Any alignment value without a case also selects the blank item.
            return 0;
        }

        /// <summary>
        /// Inverse of EnumToLcrOption; for example CENTER gives 2, and 2 gives back CENTER.
        /// </summary>
        public static ElementAlignment LcrOptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0: return ElementAlignment.DEFAULT;
                case 1: return ElementAlignment.LEFT;
                case 2: return ElementAlignment.CENTER;
                case 3: return ElementAlignment.RIGHT;
            }

            // Out-of-range indexes, including -1 for no selection, become DEFAULT.
            return ElementAlignment.DEFAULT;
        }

        #endregion
    }
}
#pragma warning restore 108
