/*
 * Edits a set of estimation settings through six number fields, two check boxes and a pair of
 * radio buttons. The designer builds the controls with zero ranges. Initialize then copies each
 * setting's value, default and range into its control and wires handlers so later edits flow back.
 * Number fields and Otter's method write through the analysis model's HbSettings, while save-draws
 * and the graph choice write to the settings object passed in. Reset pushes the defaults back into
 * the controls, and IsModified compares the controls against those defaults. Initialize must run
 * before Reset, IsModified or any edit, since all of them read the stored fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Panel for the estimation settings. Number fields and check boxes write changes straight into
    /// the settings, and the panel can compare the current values against each setting's default.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AcbcHbSettingsView : UserControl
    {
        /// <summary>
        /// Target of the number-field and Otter's method handlers, which write through its
        /// HbSettings. It stays null until Initialize runs.
        /// </summary>
        private AcbcExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Settings given to Initialize. They supply the loaded values and ranges and every default
        /// read by Reset and IsModified. The save-draws and graph handlers also write into them.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.AcbcHbSettings _settings;
        private IContainer components;
        private GroupBox _ottersMethodGroupBox;
        private CheckBox _ottersMethodCheckBox;
        private GroupBox _iterationsGroupBox;
        private CheckBox _saveRandomDrawsCheckBox;
        private GroupBox _graphGroupBox;
        private RadioButton _graphPopExpMovingAvgRadioButton;
        private RadioButton _graphPopAvgRadioButton;
        /// <summary>
        /// Each NumberSetting shows a double. The handlers attached in Initialize convert it to int
        /// for the matching IntegerSetting.
        /// </summary>
        private NumberSetting _skipGraphNumberSetting;
        private NumberSetting _burnInIterationsNumberSetting;
        private NumberSetting _savedDrawsNumberSetting;
        private NumberSetting _skipDrawsNumberSetting;
        private NumberSetting _randomSeedNumberSetting;
        private NumberSetting _skipLogNumberSetting;
        private TableLayoutPanel _tableLayoutPanel;

        public AcbcHbSettingsView()
        {
            // This only builds the controls with zero ranges and wires the designer handlers.
            // Values arrive later through Initialize.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the AcbcHbSettingsView.
        /// </summary>
        /// <param name="settings">The AcbcHbSettings instance containing the Hb settings to be edited.</param>
        /// <param name="analysisModel">The model for the ACBC analysis.</param>
        public void Initialize(BRASATEC.ZaldeVia.Classes.AcbcHbSettings settings, AcbcExerciseAnalysisModel analysisModel)
        {
            // Both fields are stored before any control is touched. Setting Checked further down
            // can raise the designer-wired CheckedChanged handlers, which dereference _settings
            // and _analysisModel.
            _settings = settings;
            _analysisModel = analysisModel;

            // Burn-In Iterations
            SetNumberSettingValues(_burnInIterationsNumberSetting, settings.BurnInIterations);
            // The number field holds a double. It is converted to int because the backing
            // IntegerSetting stores whole numbers. The field disallows decimals, so the conversion
            // does not drop a fraction.
            _burnInIterationsNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.BurnInIterations.Value = System.Convert.ToInt32(_burnInIterationsNumberSetting.Value);

            // Saved Draws
            SetNumberSettingValues(_savedDrawsNumberSetting, settings.SavedDraws);
            // Convert.ToInt32 rounds a double to the nearest whole number, with halves going to
            // the even side: 500.0 gives 500 and 2.5 would give 2. With decimals disallowed, only
            // whole values arrive here.
            _savedDrawsNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.SavedDraws.Value = System.Convert.ToInt32(_savedDrawsNumberSetting.Value);

            // Skip Draws
            _saveRandomDrawsCheckBox.Checked = settings.SaveDraws;
            _saveRandomDrawsCheckBox.CheckedChanged += SaveRandomDrawsCheckBox_CheckChanged;
            // Skip draws can only be edited while draws are being saved.
            // SaveRandomDrawsCheckBox_CheckChanged keeps this enabled state in step after
            // start-up.
            _skipDrawsNumberSetting.Enabled = settings.SaveDraws;
            // The copy happens before the ValueChanged handler below is attached. Any ValueChanged
            // raised while loading therefore reaches no handler and nothing is written back.
            SetNumberSettingValues(_skipDrawsNumberSetting, settings.SkipDraws);
            _skipDrawsNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.SkipDraws.Value = System.Convert.ToInt32(_skipDrawsNumberSetting.Value);

            // Skip Graph
            SetNumberSettingValues(_skipGraphNumberSetting, settings.SkipGraph);
            // The same pattern as the other fields: load first, then attach the handler that
            // writes the converted value through _analysisModel.HbSettings.
            _skipGraphNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.SkipGraph.Value = System.Convert.ToInt32(_skipGraphNumberSetting.Value);

            // Skip Log
            SetNumberSettingValues(_skipLogNumberSetting, settings.SkipLog);
            _skipLogNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.SkipLog.Value = System.Convert.ToInt32(_skipLogNumberSetting.Value);

            // Random Seed
            SetNumberSettingValues(_randomSeedNumberSetting, settings.RandomSeed);
            // The field's label gives 0 the meaning of a random seed. The value is stored like the
            // other fields, as a whole number.
            _randomSeedNumberSetting.ValueChanged += (sender, args) => _analysisModel.HbSettings.RandomSeed.Value = System.Convert.ToInt32(_randomSeedNumberSetting.Value);

            // The designer leaves Default, Min and Max at 0 on every field. Until this copy runs,
            // a field's range is 0 to 0, so Initialize must be called before the panel is used.
            void SetNumberSettingValues(NumberSetting numberSetting, IntegerSetting integerSetting)
            {
                // Value is copied before Default, Min and Max. For a moment the field therefore
                // holds the loaded value against the designer's 0 to 0 range.
                numberSetting.Value = integerSetting.Value;
                numberSetting.Default = integerSetting.Default;
                numberSetting.Min = integerSetting.Min;
                numberSetting.Max = integerSetting.Max;
            }

            // Graph Options
            switch (settings.GraphOption)
            {
                // Only population averages checks the first button. Both radio buttons sit in
                // _graphGroupBox, so checking one clears the other.
                case BRASATEC.Analysis.LegacyHb.GraphData.PopulationAverages:
                    _graphPopAvgRadioButton.Checked = true;
                    break;
                case BRASATEC.Analysis.LegacyHb.GraphData.PopulationExponentialMovingAverages:
                // An unrecognised graph option falls back to exponential moving averages. Reset
                // and IsModified also treat this choice as the default.
                default:
                    _graphPopExpMovingAvgRadioButton.Checked = true;
                    break;
            }

            // Otter's Method
            _ottersMethodCheckBox.Checked = settings.OttersMethod;
            _ottersMethodCheckBox.CheckedChanged += OttersMethodCheckBox_CheckedChanged;
        }

        /// <summary>
        /// Sets the settings to their default values.
        /// </summary>
        public void Reset()
        {
            // Each line hands a stored default to its control. Provided each field keeps the value
            // it is given, every term in IsModified then compares a default with itself. Example:
            // SkipLog with default 10 shows 10, and that term is false.
            _skipGraphNumberSetting.Value = _settings.SkipGraph.Default;
            _burnInIterationsNumberSetting.Value = _settings.BurnInIterations.Default;
            _savedDrawsNumberSetting.Value = _settings.SavedDraws.Default;
            // Changing Checked here raises CheckedChanged, which also updates the enabled state of
            // the skip-draws field.
            _saveRandomDrawsCheckBox.Checked = _settings.SaveDraws.Default;
            _skipDrawsNumberSetting.Value = _settings.SkipDraws.Default;
            _skipLogNumberSetting.Value = _settings.SkipLog.Default;
            _ottersMethodCheckBox.Checked = _settings.OttersMethod.Default;
            _skipGraphNumberSetting.Value = _settings.SkipGraph.Default;
            _randomSeedNumberSetting.Value = _settings.RandomSeed.Default;
            // No Default is stored for the graph option, so exponential moving averages count as
            // the default here, matching IsModified.
            _graphPopExpMovingAvgRadioButton.Checked = true;
        }

        /// <summary>
        /// Determines whether the current state of the settings UI has changed.
        /// </summary>
        /// <returns>true if the settings have changed; otherwise false.</returns>
        public bool IsModified()
        {
            // This compares against the defaults, not against the values loaded in Initialize.
            // Loaded settings that already differ from the defaults therefore report true before
            // any edit is made.
            return _burnInIterationsNumberSetting.Value != _settings.BurnInIterations.Default ||
                   _savedDrawsNumberSetting.Value != _settings.SavedDraws.Default ||
                   _saveRandomDrawsCheckBox.Checked != _settings.SaveDraws.Default ||
                   _skipDrawsNumberSetting.Value != _settings.SkipDraws.Default ||
                   _skipLogNumberSetting.Value != _settings.SkipLog.Default ||
                   _ottersMethodCheckBox.Checked != _settings.OttersMethod.Default ||
                   _skipGraphNumberSetting.Value != _settings.SkipGraph.Default ||
                   _randomSeedNumberSetting.Value != _settings.RandomSeed.Default ||
                   !_graphPopExpMovingAvgRadioButton.Checked;
        }

        /// <summary>
        /// Runs when the save-draws box changes. It writes into _settings directly rather than
        /// through _analysisModel.HbSettings.
        /// </summary>
        private void SaveRandomDrawsCheckBox_CheckChanged(object sender, System.EventArgs e)
        {
            // The enabled state mirrors the box so the skip factor can only be edited while draws
            // are saved.
            _skipDrawsNumberSetting.Enabled = _saveRandomDrawsCheckBox.Checked;
            // With the box cleared, SaveDraws becomes false and the skip-draws field is disabled
            // by the line above.
            _settings.SaveDraws.Value = _saveRandomDrawsCheckBox.Checked;
        }

        /// <summary>
        /// Copies the Otter's method box into the analysis model's HbSettings each time its checked
        /// state changes.
        /// </summary>
        private void OttersMethodCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            _analysisModel.HbSettings.OttersMethod.Value = _ottersMethodCheckBox.Checked;
        }

        /// <summary>
        /// Wired in InitializeComponent to this button's CheckedChanged. It stores the
        /// population-averages option in _settings.
        /// </summary>
        private void GraphPopAvgRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            _settings.GraphOption = BRASATEC.Analysis.LegacyHb.GraphData.PopulationAverages;
        }

        /// <summary>
        /// Wired in InitializeComponent to the other radio button. It stores the
        /// exponential-moving-averages option in _settings.
        /// </summary>
        private void GraphPopExpMovingAvgRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            _settings.GraphOption = BRASATEC.Analysis.LegacyHb.GraphData.PopulationExponentialMovingAverages;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only created when the designer adds non-control components, so it may
            // be null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base call runs whether or not components exists. The UserControl then releases
            // its own handle and its child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The table has one column and four rows: iterations in row 0, Otter's
        /// method in row 1 and the graph in row 2. The last row takes the remaining 100 percent of
        /// the height, so the three auto-sized rows stay packed at the top.
        /// </summary>
        private void InitializeComponent()
        {
            _ottersMethodGroupBox = new GroupBox();
            _ottersMethodCheckBox = new CheckBox();
            _iterationsGroupBox = new GroupBox();
            _skipLogNumberSetting = new NumberSetting();
            _randomSeedNumberSetting = new NumberSetting();
            _skipDrawsNumberSetting = new NumberSetting();
            _savedDrawsNumberSetting = new NumberSetting();
            _burnInIterationsNumberSetting = new NumberSetting();
            _skipGraphNumberSetting = new NumberSetting();
            _saveRandomDrawsCheckBox = new CheckBox();
            _graphGroupBox = new GroupBox();
            _graphPopExpMovingAvgRadioButton = new RadioButton();
            _graphPopAvgRadioButton = new RadioButton();
            _tableLayoutPanel = new TableLayoutPanel();
            _ottersMethodGroupBox.SuspendLayout();
            _iterationsGroupBox.SuspendLayout();
            _graphGroupBox.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            // _ottersMethodGroupBox
            _ottersMethodGroupBox.AutoSize = true;
            _ottersMethodGroupBox.Controls.Add(_ottersMethodCheckBox);
            _ottersMethodGroupBox.Dock = DockStyle.Fill;
            _ottersMethodGroupBox.Location = new Point(3, 249);
            _ottersMethodGroupBox.Name = "_ottersMethodGroupBox";
            _ottersMethodGroupBox.Size = new Size(394, 60);
            _ottersMethodGroupBox.TabIndex = 1;
            _ottersMethodGroupBox.TabStop = false;
            _ottersMethodGroupBox.Text = "Otter's Method";

            // _ottersMethodCheckBox
            _ottersMethodCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            _ottersMethodCheckBox.Location = new Point(7, 16);
            _ottersMethodCheckBox.Name = "_ottersMethodCheckBox";
            _ottersMethodCheckBox.Size = new Size(310, 25);
            _ottersMethodCheckBox.TabIndex = 0;
            _ottersMethodCheckBox.Text = "Estimate Task-Specific Scale Factors";
            _ottersMethodCheckBox.TextAlign = ContentAlignment.MiddleRight;
            _ottersMethodCheckBox.UseVisualStyleBackColor = false;
            _ottersMethodCheckBox.CheckedChanged += OttersMethodCheckBox_CheckedChanged;

            // _iterationsGroupBox
            _iterationsGroupBox.AutoSize = true;
            _iterationsGroupBox.Controls.Add(_skipLogNumberSetting);
            _iterationsGroupBox.Controls.Add(_randomSeedNumberSetting);
            _iterationsGroupBox.Controls.Add(_skipDrawsNumberSetting);
            _iterationsGroupBox.Controls.Add(_savedDrawsNumberSetting);
            _iterationsGroupBox.Controls.Add(_burnInIterationsNumberSetting);
            _iterationsGroupBox.Controls.Add(_skipGraphNumberSetting);
            _iterationsGroupBox.Controls.Add(_saveRandomDrawsCheckBox);
            _iterationsGroupBox.Dock = DockStyle.Fill;
            _iterationsGroupBox.Location = new Point(3, 3);
            _iterationsGroupBox.Name = "_iterationsGroupBox";
            _iterationsGroupBox.Size = new Size(394, 240);
            _iterationsGroupBox.TabIndex = 0;
            _iterationsGroupBox.TabStop = false;
            _iterationsGroupBox.Text = "Iterations";

            // _skipLogNumberSetting
            _skipLogNumberSetting.AllowDecimal = false;
            _skipLogNumberSetting.AllowNegative = false;
            _skipLogNumberSetting.Default = 0d;
            _skipLogNumberSetting.ErrorColor = Color.Red;
            _skipLogNumberSetting.Location = new Point(6, 163);
            _skipLogNumberSetting.Max = 0d;
            _skipLogNumberSetting.Min = 0d;
            _skipLogNumberSetting.Name = "_skipLogNumberSetting";
            _skipLogNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _skipLogNumberSetting.NumberFieldWidth = 75;
            _skipLogNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _skipLogNumberSetting.Size = new Size(371, 20);
            _skipLogNumberSetting.TabIndex = 5;
            _skipLogNumberSetting.Text = "Skip factor for printing in log file";
            _skipLogNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _skipLogNumberSetting.TextColor = SystemColors.ControlText;
            _skipLogNumberSetting.Value = 0d;

            // _randomSeedNumberSetting
            _randomSeedNumberSetting.AllowDecimal = false;
            _randomSeedNumberSetting.AllowNegative = false;
            _randomSeedNumberSetting.Default = 0d;
            _randomSeedNumberSetting.ErrorColor = Color.Red;
            _randomSeedNumberSetting.Location = new Point(6, 201);
            _randomSeedNumberSetting.Max = 0d;
            _randomSeedNumberSetting.Min = 0d;
            _randomSeedNumberSetting.Name = "_randomSeedNumberSetting";
            _randomSeedNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _randomSeedNumberSetting.NumberFieldWidth = 75;
            _randomSeedNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _randomSeedNumberSetting.Size = new Size(371, 20);
            _randomSeedNumberSetting.TabIndex = 6;
            _randomSeedNumberSetting.Text = "Starting seed (0 = use random)";
            _randomSeedNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _randomSeedNumberSetting.TextColor = SystemColors.ControlText;
            _randomSeedNumberSetting.Value = 0d;

            // _skipDrawsNumberSetting
            _skipDrawsNumberSetting.AllowDecimal = false;
            _skipDrawsNumberSetting.AllowNegative = false;
            _skipDrawsNumberSetting.Default = 0d;
            _skipDrawsNumberSetting.ErrorColor = Color.Red;
            _skipDrawsNumberSetting.Location = new Point(6, 111);
            _skipDrawsNumberSetting.Max = 0d;
            _skipDrawsNumberSetting.Min = 0d;
            _skipDrawsNumberSetting.Name = "_skipDrawsNumberSetting";
            _skipDrawsNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _skipDrawsNumberSetting.NumberFieldWidth = 75;
            _skipDrawsNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _skipDrawsNumberSetting.Size = new Size(371, 20);
            _skipDrawsNumberSetting.TabIndex = 3;
            _skipDrawsNumberSetting.Text = "Skip factor for saving random draws";
            _skipDrawsNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _skipDrawsNumberSetting.TextColor = SystemColors.ControlText;
            _skipDrawsNumberSetting.Value = 0d;

            // _savedDrawsNumberSetting
            _savedDrawsNumberSetting.AllowDecimal = false;
            _savedDrawsNumberSetting.AllowNegative = false;
            _savedDrawsNumberSetting.Default = 0d;
            _savedDrawsNumberSetting.ErrorColor = Color.Red;
            _savedDrawsNumberSetting.Location = new Point(6, 45);
            _savedDrawsNumberSetting.Max = 0d;
            _savedDrawsNumberSetting.Min = 0d;
            _savedDrawsNumberSetting.Name = "_savedDrawsNumberSetting";
            _savedDrawsNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _savedDrawsNumberSetting.NumberFieldWidth = 75;
            _savedDrawsNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _savedDrawsNumberSetting.Size = new Size(371, 20);
            _savedDrawsNumberSetting.TabIndex = 1;
            _savedDrawsNumberSetting.Text = "Number of draws to be used for each respondent";
            _savedDrawsNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _savedDrawsNumberSetting.TextColor = SystemColors.ControlText;
            _savedDrawsNumberSetting.Value = 0d;

            // _burnInIterationsNumberSetting
            _burnInIterationsNumberSetting.AllowDecimal = false;
            _burnInIterationsNumberSetting.AllowNegative = false;
            _burnInIterationsNumberSetting.Default = 0d;
            _burnInIterationsNumberSetting.ErrorColor = Color.Red;
            _burnInIterationsNumberSetting.Location = new Point(6, 19);
            _burnInIterationsNumberSetting.Max = 0d;
            _burnInIterationsNumberSetting.Min = 0d;
            _burnInIterationsNumberSetting.Name = "_burnInIterationsNumberSetting";
            _burnInIterationsNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _burnInIterationsNumberSetting.NumberFieldWidth = 75;
            _burnInIterationsNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _burnInIterationsNumberSetting.Size = new Size(371, 20);
            _burnInIterationsNumberSetting.TabIndex = 0;
            _burnInIterationsNumberSetting.Text = "Number of iterations before using results";
            _burnInIterationsNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _burnInIterationsNumberSetting.TextColor = SystemColors.ControlText;
            _burnInIterationsNumberSetting.Value = 0d;

            // _skipGraphNumberSetting
            _skipGraphNumberSetting.AllowDecimal = false;
            _skipGraphNumberSetting.AllowNegative = false;
            _skipGraphNumberSetting.Default = 0d;
            _skipGraphNumberSetting.ErrorColor = Color.Red;
            _skipGraphNumberSetting.Location = new Point(6, 137);
            _skipGraphNumberSetting.Max = 0d;
            _skipGraphNumberSetting.Min = 0d;
            _skipGraphNumberSetting.Name = "_skipGraphNumberSetting";
            _skipGraphNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            _skipGraphNumberSetting.NumberFieldWidth = 75;
            _skipGraphNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _skipGraphNumberSetting.Size = new Size(371, 20);
            _skipGraphNumberSetting.TabIndex = 4;
            _skipGraphNumberSetting.Text = "Skip factor for displaying in graph";
            _skipGraphNumberSetting.TextAlign = ContentAlignment.MiddleRight;
            _skipGraphNumberSetting.TextColor = SystemColors.ControlText;
            _skipGraphNumberSetting.Value = 0d;

            // _saveRandomDrawsCheckBox
            _saveRandomDrawsCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            _saveRandomDrawsCheckBox.Location = new Point(7, 77);
            _saveRandomDrawsCheckBox.Name = "_saveRandomDrawsCheckBox";
            _saveRandomDrawsCheckBox.Size = new Size(310, 25);
            _saveRandomDrawsCheckBox.TabIndex = 2;
            _saveRandomDrawsCheckBox.Text = "Save Random Draws";
            _saveRandomDrawsCheckBox.TextAlign = ContentAlignment.MiddleRight;
            _saveRandomDrawsCheckBox.UseVisualStyleBackColor = false;
            _saveRandomDrawsCheckBox.CheckedChanged += SaveRandomDrawsCheckBox_CheckChanged;

            // _graphGroupBox
            _graphGroupBox.AutoSize = true;
            _graphGroupBox.Controls.Add(_graphPopExpMovingAvgRadioButton);
            _graphGroupBox.Controls.Add(_graphPopAvgRadioButton);
            _graphGroupBox.Dock = DockStyle.Fill;
            _graphGroupBox.Location = new Point(3, 315);
            _graphGroupBox.Name = "_graphGroupBox";
            _graphGroupBox.Size = new Size(394, 84);
            _graphGroupBox.TabIndex = 2;
            _graphGroupBox.TabStop = false;
            _graphGroupBox.Text = "Graph";

            // _graphPopExpMovingAvgRadioButton
            _graphPopExpMovingAvgRadioButton.AutoSize = true;
            _graphPopExpMovingAvgRadioButton.Location = new Point(16, 48);
            _graphPopExpMovingAvgRadioButton.Name = "_graphPopExpMovingAvgRadioButton";
            _graphPopExpMovingAvgRadioButton.Size = new Size(251, 17);
            _graphPopExpMovingAvgRadioButton.TabIndex = 1;
            _graphPopExpMovingAvgRadioButton.TabStop = true;
            _graphPopExpMovingAvgRadioButton.Text = "Graph Population Exponential Moving Averages";
            _graphPopExpMovingAvgRadioButton.UseVisualStyleBackColor = false;
            _graphPopExpMovingAvgRadioButton.CheckedChanged += GraphPopExpMovingAvgRadioButton_CheckedChanged;

            // _graphPopAvgRadioButton
            _graphPopAvgRadioButton.AutoSize = true;
            _graphPopAvgRadioButton.Location = new Point(16, 24);
            _graphPopAvgRadioButton.Name = "_graphPopAvgRadioButton";
            _graphPopAvgRadioButton.Size = new Size(155, 17);
            _graphPopAvgRadioButton.TabIndex = 0;
            _graphPopAvgRadioButton.TabStop = true;
            _graphPopAvgRadioButton.Text = "Graph Population Averages";
            _graphPopAvgRadioButton.UseVisualStyleBackColor = false;
            _graphPopAvgRadioButton.CheckedChanged += GraphPopAvgRadioButton_CheckedChanged;

            // _tableLayoutPanel
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _tableLayoutPanel.Controls.Add(_iterationsGroupBox, 0, 0);
            _tableLayoutPanel.Controls.Add(_graphGroupBox, 0, 2);
            _tableLayoutPanel.Controls.Add(_ottersMethodGroupBox, 0, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 4;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _tableLayoutPanel.Size = new Size(400, 425);
            _tableLayoutPanel.TabIndex = 0;

            // AcbcHbSettingsView
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(_tableLayoutPanel);
            Name = "AcbcHbSettingsView";
            Size = new Size(400, 425);
            _ottersMethodGroupBox.ResumeLayout(false);
            _iterationsGroupBox.ResumeLayout(false);
            _graphGroupBox.ResumeLayout(false);
            _graphGroupBox.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
