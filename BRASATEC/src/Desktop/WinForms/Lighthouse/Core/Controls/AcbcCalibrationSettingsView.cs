/*
 * Hosts the editor panel for an ACBC calibration question's settings. Initialize fills the
 * controls from an AcbcCalibrationQuestionSettings object and restores whether each of the five
 * group panels is collapsed from application settings. Verify checks the one field no other
 * control checks. SaveToQuestionTemplate writes every control back and stores the collapsed
 * states. The group panels stay stacked by a chain of SizeChanged handlers. Static helper pairs
 * convert each combo box index to its enum value and back.
 */
#nullable enable
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// A host drives the view through IAcbcQuestionSettingsView: Initialize first, then Verify,
    /// then SaveToQuestionTemplate.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AcbcCalibrationSettingsView : UserControl, IAcbcQuestionSettingsView
    {
        /// <summary>
        /// Set only by Initialize and passed on to the anchor dialog, so it is null if the Scale
        /// button is used before Initialize.
        /// </summary>
        private ILighthouseProject? _lighthouseProject;

        public AcbcCalibrationSettingsView()
        {
            InitializeComponent();
        }
        #region Properties

        /// <summary>
        /// The same key is passed to AnchorTextForm.Initialize, so the scale dialog opens on the
        /// same help topic as this view.
        /// </summary>
        public string HelpId
        {
            get { return "acbc-calibration-question-settings"; }
        }

        /// <summary>
        /// Working copy of the scale anchor texts. Initialize replaces it with a copy of the
        /// settings' list, and the settings see edits only when SaveToQuestionTemplate copies it
        /// back.
        /// </summary>
        public List<string> ScaleText 
        { 
            get; set; 
        } = new List<string>();

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each handler moves the next group just below the current one, then calls that group's
        /// handler directly. A size change in any group therefore moves every group after it. For
        /// example, a Bottom of 108 with a bottom margin of 6 puts groupConceptText at 114.
        /// </summary>
        private void groupQuestionFormat_SizeChanged(object sender, System.EventArgs e)
        {
            // Layout from top to bottom.
            groupConceptText.Top = this.groupQuestionFormat.Bottom + this.groupQuestionFormat.Margin.Bottom;
            // Called directly, not left to the next group's own event, because moving a control's
            // Top does not change its size.
            this.groupConceptText_SizeChanged(sender, e);
        }

        private void groupConceptText_SizeChanged(object sender, System.EventArgs e)
        {
            // Layout from top to bottom.
            groupAttributeLabelsDisplay.Top = this.groupConceptText.Bottom + this.groupConceptText.Margin.Bottom;
            this.groupAttributeLabelsDisplay_SizeChanged(sender, e);
        }

        private void groupAttributeLabelsDisplay_SizeChanged(object sender, System.EventArgs e)
        {
            // Layout from top to bottom.
            groupLevelDisplay.Top = this.groupAttributeLabelsDisplay.Bottom + this.groupAttributeLabelsDisplay.Margin.Bottom;
            this.groupLevelDisplay_SizeChanged(sender, e);
        }

        /// <summary>
        /// Last link in the chain. groupScaleSettings has no SizeChanged handler, so nothing below
        /// it is moved.
        /// </summary>
        private void groupLevelDisplay_SizeChanged(object sender, System.EventArgs e)
        {
            // Layout from top to bottom.
            groupScaleSettings.Top = this.groupLevelDisplay.Bottom + this.groupLevelDisplay.Margin.Bottom;
        }

        /// <summary>
        /// Wraps each scale text in an anchor with DEFAULT alignment and edits the anchors in
        /// AnchorTextForm as a modal dialog. The dialog returns anchors, but only their Text is
        /// kept, so any alignment chosen there is dropped.
        /// </summary>
        private void cmdScale_Click(object sender, System.EventArgs e)
        {
            AnchorList anchors = new AnchorList();

            foreach (string value in ScaleText)
            {
                anchors.Add(value, ElementAlignment.DEFAULT);
            }

            var form = new AnchorTextForm();

            form.Initialize(_lighthouseProject, anchors, "acbc-calibration-question-settings", false, "(Higher Number Indicates Higher Purchase Intent)");

            // Any result other than true, such as a cancel, leaves ScaleText as it was.
            if (LighthouseApplicationSingleton.Instance.DialogService
                .Show(form, true) == true)
            {
                // Cleared and refilled in place, so the list keeps the same instance and may end
                // up with a different count, including zero.
                ScaleText.Clear();

                for (int i = 0; i < form.Anchors.Count; i++)
                {
                    this.ScaleText.Add(form.Anchors[i].Text);
                }
            }
        }

        /// <summary>
        /// The default-text editor and the formatting editor share the same spot in the group, so
        /// exactly one of them is shown: Dropdown (COMBO) shows the default text and Radio Buttons
        /// shows the formatting. The handler also runs when Initialize sets the scale type, so the
        /// visibility matches the loaded setting.
        /// </summary>
        private void cboScaleType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (OptionToEnum(cboScaleType.SelectedIndex) == InputType.COMBO)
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
        #endregion

        /// <summary>
        /// The sub-editors are initialized before any values are assigned. The cast throws
        /// InvalidCastException if the settings are not AcbcCalibrationQuestionSettings. Each combo
        /// box gets its items before its SelectedIndex is set, because setting an index on an empty
        /// ComboBox throws ArgumentOutOfRangeException.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, IAcbcQuestionSettings questionSettings, AcbcExercise exercise)
        {
            _lighthouseProject = lighthouseProject;
            this.ctlBestConceptText.Initialize(lighthouseProject, false, false, false, false, false);
            this.ctlByoConceptText.Initialize(lighthouseProject, false, false, false, false, false);
            this.ctlComboDefaultText.Initialize(lighthouseProject, false, false, false, false, false);
            this.ctlAttLabels.Initialize(true, null);
            this.ctlLevLabels.Initialize(true, null);
            this.ctlScaleTextFormatting.Initialize(true, null);

            //
            // Initialize the user interface from the question template.
            //

            AcbcCalibrationQuestionSettings settings = (AcbcCalibrationQuestionSettings)questionSettings;

            this.txtQuestionWidth.Text = settings.QuestionWidth;
            this.txtTaskWidth.Text = settings.TaskWidth;
            // The blank first entry stands for ElementAlignment.DEFAULT, which is why
            // EnumToLcrOption shifts LEFT, CENTER and RIGHT up by one.
            this.cboTaskAlign.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
            this.cboTaskAlign.SelectedIndex = EnumToLcrOption(settings.TaskAlign);
            this.txtCellPadding.Text = settings.CellPadding;
            this.txtCellBorder.Text = settings.CellBorder;
            this.txtConceptBorder.Text = settings.ConceptBorder;
            this.ctlByoConceptText.Text = settings.ByoConceptText;
            this.ctlBestConceptText.Text = settings.BestConceptText;
            this.cboShowAttributeColumn.Items.AddRange(new string[] { "Shared Default", "Yes", "No" });
            this.cboShowAttributeColumn.SelectedIndex = settings.ShowAttributeColumn.ToAcbcComboBoxIndex();
            this.ctlAttColWidth.Text = settings.AttColWidth;
            this.ctlAttLabels.FormattedText = settings.AttLabels;
            this.ctlLevLabels.FormattedText = settings.LevLabels;
            // Copied so that dialog edits do not change the settings object before a save.
            ScaleText = settings.ScaleText.ToList();
            this.cboScaleDisplayDirection.Items.AddRange(new string[] { "Low to High Purchase Intent", "High to Low Purchase Intent" });
            this.cboScaleDisplayDirection.SelectedIndex = EnumToPurchaseIntentDisplayOption(settings.ScaleDisplayDirection);
            this.cboScaleType.Items.AddRange(new string[] { "Radio Buttons", "Dropdown" });
            // Changing the index from -1 raises cboScaleType_SelectedIndexChanged, which sets
            // which scale editor is visible.
            this.cboScaleType.SelectedIndex = EnumToOption(settings.ScaleType);
            this.ctlScaleTextFormatting.FormattedText = settings.ScaleTextFormatting;
            this.ctlComboDefaultText.Text = settings.ComboDefaultText;
            // Loaded before the reads below. The keys match those written in
            // SaveToQuestionTemplate, and a missing key gives false, which leaves the group open.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            groupQuestionFormat.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationQuestionFormatClosed", false);
            groupAttributeLabelsDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationAttributeLabelsDisplayClosed", false);
            groupConceptText.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationConceptTextClosed", false);
            groupLevelDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationLevelDisplayClosed", false);
            groupScaleSettings.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationScaleSettingsClosed", false);
        }

        /// <summary>
        /// Checks only the attribute column width: a non-negative whole number with no script,
        /// tested by VerifyBetween(0, 100). On failure the group holding the field is opened so it
        /// can be seen, and the field and the validator's message are returned. On success both out
        /// values are null.
        /// </summary>
        public bool Verify(out Control? failedControl, out string? error)
        {
            //
            // Verify any controls that aren't handled by the task focus control.
            //

            var validator = new NumericValidator()
            {
                AllowEmpty			= true,
                AllowNegative		= false,
                AllowDecimal		= false,
                AllowScript         = false,
                Text                = ctlAttColWidth.Text,
                Description         = lblAttColWidth.Text
            };

            if (!validator.VerifyBetween(0, 100))
            {
                groupAttributeLabelsDisplay.Closed = false;
                failedControl = ctlAttColWidth;
                error = validator.LastError;
                return false;
            }

            failedControl = null;
            error = null;
            return true;
        }

        /// <summary>
        /// Mirrors Initialize field by field, using the inverse index helpers. The cast throws if
        /// the settings are another type. ScaleText is copied so that later dialog edits do not
        /// reach the saved list.
        /// </summary>
        public void SaveToQuestionTemplate(IAcbcQuestionSettings questionSettings)
        {
            AcbcCalibrationQuestionSettings settings = (AcbcCalibrationQuestionSettings)questionSettings;

            //
            // Save the user interface to the question template.
            //

            settings.QuestionWidth = this.txtQuestionWidth.Text;
            settings.TaskWidth = this.txtTaskWidth.Text;
            settings.TaskAlign = LcrOptionToEnum(this.cboTaskAlign.SelectedIndex);
            settings.CellPadding = this.txtCellPadding.Text;
            settings.CellBorder = this.txtCellBorder.Text;
            settings.ConceptBorder = this.txtConceptBorder.Text;
            settings.ByoConceptText = this.ctlByoConceptText.Text;
            settings.BestConceptText = this.ctlBestConceptText.Text;
            settings.ShowAttributeColumn = this.cboShowAttributeColumn.SelectedIndex.FromAcbcComboBoxIndex();
            settings.AttColWidth = this.ctlAttColWidth.Text;
            settings.AttLabels = this.ctlAttLabels.FormattedText;
            settings.LevLabels = this.ctlLevLabels.FormattedText;
            settings.ScaleText = ScaleText.ToList();
            settings.ScaleDisplayDirection = PurchaseIntentDisplayOptionToEnum(this.cboScaleDisplayDirection.SelectedIndex);
            settings.ScaleType = OptionToEnum(this.cboScaleType.SelectedIndex);
            settings.ScaleTextFormatting = this.ctlScaleTextFormatting.FormattedText;
            settings.ComboDefaultText = this.ctlComboDefaultText.Text;
            // The panel collapsed states are stored under the same keys Initialize reads. Save
            // then writes them all at once.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationQuestionFormatClosed", groupQuestionFormat.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationAttributeLabelsDisplayClosed", groupAttributeLabelsDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationConceptTextClosed", groupConceptText.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationLevelDisplayClosed", groupLevelDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationScaleSettingsClosed", groupScaleSettings.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }
        /// <summary>
        /// HIGH_TO_LOW gives 1, which selects "High to Low Purchase Intent". Any other value falls
        /// back to 0, the low-to-high entry.
        /// </summary>
        private static int EnumToPurchaseIntentDisplayOption(AcbcPurchaseIntentOrder enumOrder)
        {
            switch (enumOrder)
            {
                case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                    return 0;

                case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Inverse of EnumToPurchaseIntentDisplayOption. An index of -1 (nothing selected) or any
        /// other unknown index gives LOW_TO_HIGH.
        /// </summary>
        private static AcbcPurchaseIntentOrder PurchaseIntentDisplayOptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return AcbcPurchaseIntentOrder.LOW_TO_HIGH;

                case 1:
                    return AcbcPurchaseIntentOrder.HIGH_TO_LOW;
            }

            return AcbcPurchaseIntentOrder.LOW_TO_HIGH;
        }

        /// <summary>
        /// RADIO maps to 0 ("Radio Buttons") and COMBO to 1 ("Dropdown"). Any other InputType
        /// selects 0.
        /// </summary>
        public static int EnumToOption(InputType enumType)
        {
            switch (enumType)
            {
                case InputType.RADIO:
                    return 0;

                case InputType.COMBO:
                    return 1;

            }

            return 0;
        }

        /// <summary>
        /// Used both when saving and when deciding which scale editor to show. Any index except 1,
        /// including -1, gives RADIO.
        /// </summary>
        public static InputType OptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return InputType.RADIO;

                case 1:
                    return InputType.COMBO;
            }

            return InputType.RADIO;
        }

        /// <summary>
        /// Offset by one for the blank first entry. For example, CENTER gives 2, which is "Center".
        /// DEFAULT and any other value give 0, the blank entry.
        /// </summary>
        public static int EnumToLcrOption(ElementAlignment enumValue)
        {
            switch(enumValue)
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
        /// Inverse of EnumToLcrOption. 3 gives RIGHT, and -1 or any other index outside 0 to 3
        /// gives DEFAULT.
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
            }

            return ElementAlignment.DEFAULT;
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposed in Dispose when not null. InitializeComponent never assigns it, so it stays
        /// null here.
        /// </summary>
        private IContainer? components = null;

        internal GroupPanel groupAttributeLabelsDisplay = null!;
        internal MiniFormattedTextEditorControl ctlAttLabels = null!;
        internal NumericTextBox ctlAttColWidth = null!;
        internal Label lblAttColWidth = null!;
        internal ComboBox cboShowAttributeColumn = null!;
        internal Label lblShowAttributeColumn = null!;
        internal GroupPanel groupLevelDisplay = null!;
        internal MiniFormattedTextEditorControl ctlLevLabels = null!;
        internal GroupPanel groupQuestionFormat = null!;
        internal NumericTextBox txtConceptBorder = null!;
        internal Label lblConceptBorder = null!;
        internal ComboBox cboTaskAlign = null!;
        internal Label lblTaskAlign = null!;
        internal NumericTextBox txtCellBorder = null!;
        internal Label lblCellBorder = null!;
        internal NumericTextBox txtCellPadding = null!;
        internal Label lblCellPadding = null!;
        internal NumericTextBox txtTaskWidth = null!;
        internal Label lblTaskWidth = null!;
        internal NumericTextBox txtQuestionWidth = null!;
        internal Label lblQuestionWidth = null!;
        internal GroupPanel groupConceptText = null!;
        internal Label lblBestConceptText = null!;
        internal ScriptTextBox ctlBestConceptText = null!;
        internal ScriptTextBox ctlByoConceptText = null!;
        internal Label lblByoConceptText = null!;
        internal GroupPanel groupScaleSettings = null!;
        internal ComboBox cboScaleType = null!;
        internal Label lblScaleType = null!;
        private Button cmdScale = null!;
        internal ComboBox cboScaleDisplayDirection = null!;
        internal Label lblScaleDisplayDirection = null!;
        internal MiniFormattedTextEditorControl ctlScaleTextFormatting = null!;
        internal Label lblComboDefaultText = null!;
        internal ScriptTextBox ctlComboDefaultText = null!;

        /// <summary>
        /// Disposes the components container only on an explicit dispose. The base UserControl then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, sets its position, and wires the SizeChanged,
        /// SelectedIndexChanged and Click handlers. Layout is suspended while this runs. The
        /// starting Tops of 0, 114, 211, 327 and 390 give the first vertical stack until the
        /// SizeChanged chain takes over.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupAttributeLabelsDisplay = new GroupPanel();
            this.ctlAttLabels = new MiniFormattedTextEditorControl();
            this.ctlAttColWidth = new NumericTextBox();
            this.lblAttColWidth = new Label();
            this.cboShowAttributeColumn = new ComboBox();
            this.lblShowAttributeColumn = new Label();
            this.groupLevelDisplay = new GroupPanel();
            this.ctlLevLabels = new MiniFormattedTextEditorControl();
            this.groupQuestionFormat = new GroupPanel();
            this.txtConceptBorder = new NumericTextBox();
            this.lblConceptBorder = new Label();
            this.cboTaskAlign = new ComboBox();
            this.lblTaskAlign = new Label();
            this.txtCellBorder = new NumericTextBox();
            this.lblCellBorder = new Label();
            this.txtCellPadding = new NumericTextBox();
            this.lblCellPadding = new Label();
            this.txtTaskWidth = new NumericTextBox();
            this.lblTaskWidth = new Label();
            this.txtQuestionWidth = new NumericTextBox();
            this.lblQuestionWidth = new Label();
            this.groupConceptText = new GroupPanel();
            this.lblBestConceptText = new Label();
            this.ctlBestConceptText = new ScriptTextBox();
            this.ctlByoConceptText = new ScriptTextBox();
            this.lblByoConceptText = new Label();
            this.groupScaleSettings = new GroupPanel();
            this.ctlComboDefaultText = new ScriptTextBox();
            this.lblComboDefaultText = new Label();
            this.ctlScaleTextFormatting = new MiniFormattedTextEditorControl();
            this.cboScaleDisplayDirection = new ComboBox();
            this.lblScaleDisplayDirection = new Label();
            this.cboScaleType = new ComboBox();
            this.lblScaleType = new Label();
            this.cmdScale = new Button();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.groupQuestionFormat.SuspendLayout();
            this.groupConceptText.SuspendLayout();
            this.groupScaleSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAttributeLabelsDisplay
            // 
            this.groupAttributeLabelsDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupAttributeLabelsDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 211);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(761, 110);
            this.groupAttributeLabelsDisplay.TabIndex = 2;
            this.groupAttributeLabelsDisplay.TabStop = false;
            this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
            this.groupAttributeLabelsDisplay.SizeChanged += new System.EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.Label = "Format";
            this.ctlAttLabels.Location = new System.Drawing.Point(155, 76);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlAttLabels.TabIndex = 2;
            this.ctlAttLabels.UseSmallImage = true;
            // 
            // ctlAttColWidth
            // 
            this.ctlAttColWidth.Location = new System.Drawing.Point(244, 50);
            this.ctlAttColWidth.MaxLength = 3;
            this.ctlAttColWidth.Name = "ctlAttColWidth";
            this.ctlAttColWidth.Size = new System.Drawing.Size(33, 20);
            this.ctlAttColWidth.TabIndex = 1;
            this.ctlAttColWidth.Text = "0";
            // 
            // lblAttColWidth
            // 
            this.lblAttColWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttColWidth.Cursor = Cursors.Default;
            this.lblAttColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttColWidth.Location = new System.Drawing.Point(3, 46);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = RightToLeft.No;
            this.lblAttColWidth.Size = new System.Drawing.Size(239, 27);
            this.lblAttColWidth.TabIndex = 2;
            this.lblAttColWidth.Text = "Attribute Labels Column Width (%)";
            this.lblAttColWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboShowAttributeColumn
            // 
            this.cboShowAttributeColumn.BackColor = System.Drawing.SystemColors.Window;
            this.cboShowAttributeColumn.Cursor = Cursors.Default;
            this.cboShowAttributeColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboShowAttributeColumn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboShowAttributeColumn.Location = new System.Drawing.Point(244, 23);
            this.cboShowAttributeColumn.Name = "cboShowAttributeColumn";
            this.cboShowAttributeColumn.RightToLeft = RightToLeft.No;
            this.cboShowAttributeColumn.Size = new System.Drawing.Size(108, 21);
            this.cboShowAttributeColumn.TabIndex = 0;
            // 
            // lblShowAttributeColumn
            // 
            this.lblShowAttributeColumn.BackColor = System.Drawing.SystemColors.Control;
            this.lblShowAttributeColumn.Cursor = Cursors.Default;
            this.lblShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowAttributeColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblShowAttributeColumn.Location = new System.Drawing.Point(24, 19);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = RightToLeft.No;
            this.lblShowAttributeColumn.Size = new System.Drawing.Size(218, 27);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.Location = new System.Drawing.Point(0, 327);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new System.Drawing.Size(761, 57);
            this.groupLevelDisplay.TabIndex = 3;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            this.groupLevelDisplay.SizeChanged += new System.EventHandler(this.groupLevelDisplay_SizeChanged);
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new System.Drawing.Point(155, 23);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlLevLabels.TabIndex = 0;
            this.ctlLevLabels.UseSmallImage = true;
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.txtConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.lblConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.txtCellBorder);
            this.groupQuestionFormat.Controls.Add(this.lblCellBorder);
            this.groupQuestionFormat.Controls.Add(this.txtCellPadding);
            this.groupQuestionFormat.Controls.Add(this.lblCellPadding);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new System.Drawing.Size(761, 108);
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new System.Drawing.Point(548, 78);
            this.txtConceptBorder.MaxLength = 4;
            this.txtConceptBorder.Name = "txtConceptBorder";
            this.txtConceptBorder.Size = new System.Drawing.Size(33, 20);
            this.txtConceptBorder.TabIndex = 5;
            this.txtConceptBorder.Text = "0";
            // 
            // lblConceptBorder
            // 
            this.lblConceptBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblConceptBorder.Cursor = Cursors.Default;
            this.lblConceptBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConceptBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConceptBorder.Location = new System.Drawing.Point(394, 74);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = RightToLeft.No;
            this.lblConceptBorder.Size = new System.Drawing.Size(150, 27);
            this.lblConceptBorder.TabIndex = 10;
            this.lblConceptBorder.Text = "Concept Border (pixels)";
            this.lblConceptBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboTaskAlign
            // 
            this.cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboTaskAlign.Cursor = Cursors.Default;
            this.cboTaskAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTaskAlign.Location = new System.Drawing.Point(244, 77);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(108, 21);
            this.cboTaskAlign.TabIndex = 2;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(92, 72);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(150, 28);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new System.Drawing.Point(548, 52);
            this.txtCellBorder.MaxLength = 4;
            this.txtCellBorder.Name = "txtCellBorder";
            this.txtCellBorder.Size = new System.Drawing.Size(33, 20);
            this.txtCellBorder.TabIndex = 4;
            this.txtCellBorder.Text = "0";
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellBorder.Cursor = Cursors.Default;
            this.lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellBorder.Location = new System.Drawing.Point(394, 53);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(150, 17);
            this.lblCellBorder.TabIndex = 8;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellPadding
            // 
            this.txtCellPadding.Location = new System.Drawing.Point(548, 26);
            this.txtCellPadding.MaxLength = 4;
            this.txtCellPadding.Name = "txtCellPadding";
            this.txtCellPadding.Size = new System.Drawing.Size(33, 20);
            this.txtCellPadding.TabIndex = 3;
            this.txtCellPadding.Text = "0";
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(394, 22);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(150, 26);
            this.lblCellPadding.TabIndex = 6;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new System.Drawing.Point(244, 51);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new System.Drawing.Size(33, 20);
            this.txtTaskWidth.TabIndex = 1;
            this.txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(92, 51);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(150, 21);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new System.Drawing.Point(244, 25);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
            this.txtQuestionWidth.TabIndex = 0;
            this.txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionWidth.Cursor = Cursors.Default;
            this.lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionWidth.Location = new System.Drawing.Point(92, 22);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(150, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupConceptText
            // 
            this.groupConceptText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.groupConceptText.Controls.Add(this.lblBestConceptText);
            this.groupConceptText.Controls.Add(this.ctlBestConceptText);
            this.groupConceptText.Controls.Add(this.ctlByoConceptText);
            this.groupConceptText.Controls.Add(this.lblByoConceptText);
            this.groupConceptText.Location = new System.Drawing.Point(0, 114);
            this.groupConceptText.Name = "groupConceptText";
            this.groupConceptText.Size = new System.Drawing.Size(761, 91);
            this.groupConceptText.TabIndex = 1;
            this.groupConceptText.TabStop = false;
            this.groupConceptText.Text = "Concept Text";
            this.groupConceptText.SizeChanged += new System.EventHandler(this.groupConceptText_SizeChanged);
            // 
            // lblBestConceptText
            // 
            this.lblBestConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.lblBestConceptText.Cursor = Cursors.Default;
            this.lblBestConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBestConceptText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBestConceptText.Location = new System.Drawing.Point(107, 61);
            this.lblBestConceptText.Name = "lblBestConceptText";
            this.lblBestConceptText.RightToLeft = RightToLeft.No;
            this.lblBestConceptText.Size = new System.Drawing.Size(131, 17);
            this.lblBestConceptText.TabIndex = 2;
            this.lblBestConceptText.Text = "Best Concept Text";
            this.lblBestConceptText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlBestConceptText
            // 
            this.ctlBestConceptText.AllowDecimal = false;
            this.ctlBestConceptText.AllowEmpty = false;
            this.ctlBestConceptText.AllowNegative = true;
            this.ctlBestConceptText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlBestConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBestConceptText.HtmlToolbar = true;
            this.ctlBestConceptText.Location = new System.Drawing.Point(244, 54);
            this.ctlBestConceptText.Name = "ctlBestConceptText";
            this.ctlBestConceptText.Numeric = false;
            this.ctlBestConceptText.Size = new System.Drawing.Size(432, 25);
            this.ctlBestConceptText.TabIndex = 1;
            // 
            // ctlByoConceptText
            // 
            this.ctlByoConceptText.AllowDecimal = false;
            this.ctlByoConceptText.AllowEmpty = false;
            this.ctlByoConceptText.AllowNegative = true;
            this.ctlByoConceptText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlByoConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlByoConceptText.HtmlToolbar = true;
            this.ctlByoConceptText.Location = new System.Drawing.Point(244, 23);
            this.ctlByoConceptText.Name = "ctlByoConceptText";
            this.ctlByoConceptText.Numeric = false;
            this.ctlByoConceptText.Size = new System.Drawing.Size(432, 25);
            this.ctlByoConceptText.TabIndex = 0;
            // 
            // lblByoConceptText
            // 
            this.lblByoConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.lblByoConceptText.Cursor = Cursors.Default;
            this.lblByoConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblByoConceptText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblByoConceptText.Location = new System.Drawing.Point(107, 30);
            this.lblByoConceptText.Name = "lblByoConceptText";
            this.lblByoConceptText.RightToLeft = RightToLeft.No;
            this.lblByoConceptText.Size = new System.Drawing.Size(131, 17);
            this.lblByoConceptText.TabIndex = 0;
            this.lblByoConceptText.Text = "BYO Concept Text";
            this.lblByoConceptText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupScaleSettings
            // 
            this.groupScaleSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupScaleSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupScaleSettings.Controls.Add(this.ctlComboDefaultText);
            this.groupScaleSettings.Controls.Add(this.lblComboDefaultText);
            this.groupScaleSettings.Controls.Add(this.ctlScaleTextFormatting);
            this.groupScaleSettings.Controls.Add(this.cboScaleDisplayDirection);
            this.groupScaleSettings.Controls.Add(this.lblScaleDisplayDirection);
            this.groupScaleSettings.Controls.Add(this.cboScaleType);
            this.groupScaleSettings.Controls.Add(this.lblScaleType);
            this.groupScaleSettings.Controls.Add(this.cmdScale);
            this.groupScaleSettings.Location = new System.Drawing.Point(0, 390);
            this.groupScaleSettings.Name = "groupScaleSettings";
            this.groupScaleSettings.Size = new System.Drawing.Size(761, 142);
            this.groupScaleSettings.TabIndex = 4;
            this.groupScaleSettings.TabStop = false;
            this.groupScaleSettings.Text = "Scale Settings";
            // 
            // ctlComboDefaultText
            // 
            this.ctlComboDefaultText.AllowDecimal = false;
            this.ctlComboDefaultText.AllowEmpty = false;
            this.ctlComboDefaultText.AllowNegative = true;
            this.ctlComboDefaultText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlComboDefaultText.HtmlToolbar = false;
            this.ctlComboDefaultText.Location = new System.Drawing.Point(173, 107);
            this.ctlComboDefaultText.Name = "ctlComboDefaultText";
            this.ctlComboDefaultText.Numeric = false;
            this.ctlComboDefaultText.Size = new System.Drawing.Size(506, 25);
            this.ctlComboDefaultText.TabIndex = 3;
            // 
            // lblComboDefaultText
            // 
            this.lblComboDefaultText.BackColor = System.Drawing.SystemColors.Control;
            this.lblComboDefaultText.Cursor = Cursors.Default;
            this.lblComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComboDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComboDefaultText.Location = new System.Drawing.Point(40, 107);
            this.lblComboDefaultText.Name = "lblComboDefaultText";
            this.lblComboDefaultText.RightToLeft = RightToLeft.No;
            this.lblComboDefaultText.Size = new System.Drawing.Size(131, 29);
            this.lblComboDefaultText.TabIndex = 5;
            this.lblComboDefaultText.Text = "Default Text";
            this.lblComboDefaultText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlScaleTextFormatting
            // 
            this.ctlScaleTextFormatting.Label = "Format";
            this.ctlScaleTextFormatting.Location = new System.Drawing.Point(84, 107);
            this.ctlScaleTextFormatting.Name = "ctlScaleTextFormatting";
            this.ctlScaleTextFormatting.Size = new System.Drawing.Size(133, 25);
            this.ctlScaleTextFormatting.TabIndex = 6;
            this.ctlScaleTextFormatting.UseSmallImage = true;
            // 
            // cboScaleDisplayDirection
            // 
            this.cboScaleDisplayDirection.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleDisplayDirection.Cursor = Cursors.Default;
            this.cboScaleDisplayDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboScaleDisplayDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleDisplayDirection.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleDisplayDirection.Location = new System.Drawing.Point(173, 53);
            this.cboScaleDisplayDirection.Name = "cboScaleDisplayDirection";
            this.cboScaleDisplayDirection.RightToLeft = RightToLeft.No;
            this.cboScaleDisplayDirection.Size = new System.Drawing.Size(189, 21);
            this.cboScaleDisplayDirection.TabIndex = 1;
            // 
            // lblScaleDisplayDirection
            // 
            this.lblScaleDisplayDirection.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleDisplayDirection.Cursor = Cursors.Default;
            this.lblScaleDisplayDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleDisplayDirection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleDisplayDirection.Location = new System.Drawing.Point(40, 50);
            this.lblScaleDisplayDirection.Name = "lblScaleDisplayDirection";
            this.lblScaleDisplayDirection.RightToLeft = RightToLeft.No;
            this.lblScaleDisplayDirection.Size = new System.Drawing.Size(131, 24);
            this.lblScaleDisplayDirection.TabIndex = 1;
            this.lblScaleDisplayDirection.Text = "Display Direction";
            this.lblScaleDisplayDirection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboScaleType
            // 
            this.cboScaleType.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleType.Cursor = Cursors.Default;
            this.cboScaleType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboScaleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleType.Location = new System.Drawing.Point(173, 80);
            this.cboScaleType.Name = "cboScaleType";
            this.cboScaleType.RightToLeft = RightToLeft.No;
            this.cboScaleType.Size = new System.Drawing.Size(108, 21);
            this.cboScaleType.TabIndex = 2;
            this.cboScaleType.SelectedIndexChanged += new System.EventHandler(this.cboScaleType_SelectedIndexChanged);
            // 
            // lblScaleType
            // 
            this.lblScaleType.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleType.Cursor = Cursors.Default;
            this.lblScaleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleType.Location = new System.Drawing.Point(40, 79);
            this.lblScaleType.Name = "lblScaleType";
            this.lblScaleType.RightToLeft = RightToLeft.No;
            this.lblScaleType.Size = new System.Drawing.Size(131, 21);
            this.lblScaleType.TabIndex = 3;
            this.lblScaleType.Text = "Input Type";
            this.lblScaleType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdScale
            // 
            this.cmdScale.Location = new System.Drawing.Point(173, 24);
            this.cmdScale.Name = "cmdScale";
            this.cmdScale.Size = new System.Drawing.Size(75, 23);
            this.cmdScale.TabIndex = 0;
            this.cmdScale.Text = "Scale...";
            this.cmdScale.UseVisualStyleBackColor = true;
            this.cmdScale.Click += new System.EventHandler(this.cmdScale_Click);
            // 
            // AcbcCalibrationSettingsView
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupConceptText);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Controls.Add(this.groupScaleSettings);
            this.Name = "AcbcCalibrationSettings";
            this.Size = new System.Drawing.Size(761, 539);
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupConceptText.ResumeLayout(false);
            this.groupScaleSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
