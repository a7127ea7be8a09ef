/*
 * Shows the latent class settings of a MaxDiff run as a form and keeps a settings object in step
 * with it. Initialize copies each setting's value, default and range into its input control, then
 * hooks a change handler so that later edits write straight into that same object. RestoreDefaults
 * pushes a new settings object's values into the controls and leaves it to those handlers to carry
 * them on. Verify reports the first invalid value as a message. Both read the stored settings and
 * exercise, so Initialize must run before either of them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.ZaldeVia.Classes;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class MaxDiffLatentClassSettingsView : UserControl
    {
        /// <summary>
        /// Supplied by the caller and edited in place by the change handlers below. The form does
        /// not copy it, so the caller sees every edit in its own object.
        /// </summary>
        private MaxDiffLatentClassSettings _settings;
        /// <summary>
        /// Read only to check whether the exercise collected best answers only, which locks the
        /// tasks combo box.
        /// </summary>
        private MaxDiffExercise _exercise;

        public MaxDiffLatentClassSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both arguments are dereferenced at once, so neither may be null. Each call hooks the
        /// handlers again.
        /// </summary>
        public void Initialize(MaxDiffLatentClassSettings settings, MaxDiffExercise exercise)
        {
            // Set before any handler is attached, so the Value assignments below cannot write back
            // into a null settings object.
            _settings = settings;
            _exercise = exercise;

            // Minimum groups
            ctlMinGroups.Value = (_settings.MinGroups).Value;
            ctlMinGroups.Default = (_settings.MinGroups).Default;
            ctlMinGroups.Min = (_settings.MinGroups).Min;
            ctlMinGroups.Max = (_settings.MinGroups).Max;
            // Handlers are attached only after the control is filled, so loading values does not
            // echo back into the settings.
            ctlMinGroups.ValueChanged += MinGroups_ValueChanged;

            // Maximum groups
            ctlMaxGroups.Value = (_settings.MaxGroups).Value;
            ctlMaxGroups.Default = (_settings.MaxGroups).Default;
            ctlMaxGroups.Min = (_settings.MaxGroups).Min;
            ctlMaxGroups.Max = (_settings.MaxGroups).Max;
            ctlMaxGroups.ValueChanged += MaxGroups_ValueChanged;

            // Number of replications
            ctlNumReplications.Value = (_settings.ReplicationCount).Value;
            ctlNumReplications.Default = (_settings.ReplicationCount).Default;
            ctlNumReplications.Min = (_settings.ReplicationCount).Min;
            ctlNumReplications.Max = (_settings.ReplicationCount).Max;
            ctlNumReplications.ValueChanged += NumReplications_ValueChanged;

            // Maximum number of iterations
            ctlMaxIterations.Value = (_settings.MaxIterations).Value;
            ctlMaxIterations.Default = (_settings.MaxIterations).Default;
            ctlMaxIterations.Min = (_settings.MaxIterations).Min;
            ctlMaxIterations.Max = (_settings.MaxIterations).Max;
            ctlMaxIterations.ValueChanged += MaxIterations_ValueChanged;

            // Convergence Limit
            ctlConvergenceLimit.Value = (_settings.ConvergenceLimit).Value;
            ctlConvergenceLimit.Default = (_settings.ConvergenceLimit).Default;
            ctlConvergenceLimit.Min = (_settings.ConvergenceLimit).Min;
            ctlConvergenceLimit.Max = (_settings.ConvergenceLimit).Max;
            ctlConvergenceLimit.ValueChanged += ConvergenceLimit_ValueChanged;

            // Tasks to include
            cboTasksToInclude.SelectedIndex = (int)_settings.IncludedResponses;
            // When the exercise collected only best answers, the combo box is set to best only
            // and disabled.
            if (_exercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly)
            {
                // best only. disable the setting
                cboTasksToInclude.SelectedIndex = (int)MaxDiffIncludedResponses.BestOnly;
                // The combo box's handler was hooked in InitializeComponent, so each SelectedIndex
                // assignment above has already written into IncludedResponses. When the exercise
                // is best only, the settings end up holding BestOnly whatever they held before.
                lblTasksToInclude.Enabled = cboTasksToInclude.Enabled = false;
            }

            // Starting Seed
            ctlRandomSeed.Value = (_settings.RandomSeed).Value;
            ctlRandomSeed.Default = (_settings.RandomSeed).Default;
            ctlRandomSeed.Min = (_settings.RandomSeed).Min;
            ctlRandomSeed.Max = (_settings.RandomSeed).Max;
            ctlRandomSeed.ValueChanged += RandomSeed_ValueChanged;
        }

        public void RestoreDefaults()
        {
            // Reads the default values from a fresh settings object and puts them into the
            // controls; the attached handlers write them into the settings the caller supplied.
            var defaults = new MaxDiffLatentClassSettings();
            // Each assignment reaches the caller's settings only through the ValueChanged handlers
            // hooked in Initialize. Calling this before Initialize leaves the settings untouched.
            ctlMinGroups.Value = (defaults.MinGroups).Value;
            ctlMaxGroups.Value = (defaults.MaxGroups).Value;
            ctlNumReplications.Value = (defaults.ReplicationCount).Value;
            ctlMaxIterations.Value = (defaults.MaxIterations).Value;
            ctlConvergenceLimit.Value = (defaults.ConvergenceLimit).Value;
            // Best-only exercises keep BestOnly, matching the locked combo box. Otherwise the
            // default response type is restored. The index and the enum are cast directly, so the
            // item order in InitializeComponent must match the enum's integer values.
            cboTasksToInclude.SelectedIndex = (int)(_exercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly ? MaxDiffIncludedResponses.BestOnly : defaults.IncludedResponses);
            ctlRandomSeed.Value = (defaults.RandomSeed).Value;
        }

        /// <summary>
        /// Returns the first problem found as a message, checked in display order, or null when
        /// every value is acceptable. Iteration limit and seed are not range-checked here.
        /// </summary>
        public string? Verify()
        {
            // Checks run against the settings object, not the controls. They see the handlers'
            // rounded integers rather than the typed text.
            if (!_settings.MinGroups.IsValid)
            {
                return $"Min Groups must be between {_settings.MinGroups.Min} and {_settings.MinGroups.Max}.";
            }

            if (!_settings.MaxGroups.IsValid)
            {
                return $"Max Groups must be between {_settings.MaxGroups.Min} and {_settings.MaxGroups.Max}.";
            }

            // The comparison is strict, so equal min and max group counts pass even though the
            // message says "less than".
            if ((int)_settings.MinGroups > (int)_settings.MaxGroups)
            {
                return "Min Groups must be less than Max Groups";
            }

            if (!_settings.ReplicationCount.IsValid)
            {
                return $"Number of Replications must be between {_settings.ReplicationCount.Min} and {_settings.ReplicationCount.Max}.";
            }

            if (!_settings.MaxIterations.IsValid)
            {
                return $"Max Number of Iterations must be between {_settings.MaxIterations.Min} and {_settings.MaxIterations.Max}.";
            }

            if (!_settings.ConvergenceLimit.IsValid)
            {
                return $"Convergence Limit must be between {_settings.ConvergenceLimit.Min} and {_settings.ConvergenceLimit.Max}.";
            }

            return null;
        }

        private void GroupSolutions_SizeChanged(object sender, EventArgs e)
        {
            int GetScrollBarWidth()
            {
                // The scroll bar width is added to the free space before halving. With the group
                // 600 wide, the panel 500 wide and a 17-pixel bar, the panel moves to (600 - 500 +
                // 17) / 2 = 58.
                if (VerticalScroll.Visible)
                {
                    return SystemInformation.VerticalScrollBarWidth;
                }

                return 0;
            }

            // center the "Iteration" panel
            panelIterations.Left = Math.Max((groupSolutions.Width - panelIterations.Width + GetScrollBarWidth()) / 2, 0);

            // "Advanced" group panel below the "Solution" group panel
            groupAdvanced.Top = groupSolutions.Bottom + 5;
        }

        /// <summary>
        /// The control holds a double. Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and
        /// 3.5 becomes 4, and a value beyond the int range throws OverflowException. The same holds
        /// for the other integer handlers.
        /// </summary>
        private void MinGroups_ValueChanged(object sender, EventArgs e)
        {
            (_settings.MinGroups).Value = Convert.ToInt32(ctlMinGroups.Value);
        }

        private void MaxGroups_ValueChanged(object sender, EventArgs e)
        {
            (_settings.MaxGroups).Value = Convert.ToInt32(ctlMaxGroups.Value);
        }

        private void NumReplications_ValueChanged(object sender, EventArgs e)
        {
            (_settings.ReplicationCount).Value = Convert.ToInt32(ctlNumReplications.Value);
        }

        private void MaxIterations_ValueChanged(object sender, EventArgs e)
        {
            (_settings.MaxIterations).Value = Convert.ToInt32(ctlMaxIterations.Value);
        }

        /// <summary>
        /// Passed on without conversion, since this is the only number control that allows
        /// decimals.
        /// </summary>
        private void ConvergenceLimit_ValueChanged(object sender, EventArgs e)
        {
            (_settings.ConvergenceLimit).Value = ctlConvergenceLimit.Value;
        }

        private void TasksToInclude_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index is cast straight to the enum, relying on the item order.
            _settings.IncludedResponses = (MaxDiffIncludedResponses)cboTasksToInclude.SelectedIndex;
        }

        private void RandomSeed_ValueChanged(object sender, EventArgs e)
        {
            (_settings.RandomSeed).Value = Convert.ToInt32(ctlRandomSeed.Value);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the container only when one was created. The base call then disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The zero Min, Max, Default and Value given to each NumberSetting here are placeholders
        /// that Initialize overwrites from the settings. Layout is suspended while the controls are
        /// built and resumed without forcing a pass.
        /// </summary>
        private void InitializeComponent()
        {
            groupSolutions = new GroupPanel();
            panelIterations = new Panel();
            ctlMaxIterations = new NumberSetting();
            ctlConvergenceLimit = new NumberSetting();
            ctlMinGroups = new NumberSetting();
            ctlNumReplications = new NumberSetting();
            ctlMaxGroups = new NumberSetting();
            groupAdvanced = new GroupPanel();
            panel1 = new Panel();
            cboTasksToInclude = new ComboBox();
            lblTasksToInclude = new Label();
            ctlRandomSeed = new NumberSetting();
            groupSolutions.SuspendLayout();
            panelIterations.SuspendLayout();
            groupAdvanced.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            //
            // groupSolutions
            //
            groupSolutions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupSolutions.BackColor = SystemColors.Control;
            groupSolutions.Controls.Add(panelIterations);
            groupSolutions.Location = new Point(0, 0);
            groupSolutions.Margin = new Padding(0, 5, 0, 0);
            groupSolutions.Name = "groupSolutions";
            groupSolutions.Size = new Size(500, 163);
            groupSolutions.TabIndex = 6;
            groupSolutions.TabStop = false;
            groupSolutions.Text = "General Settings";
            groupSolutions.SizeChanged += GroupSolutions_SizeChanged;
            //
            // panelIterations
            //
            panelIterations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            panelIterations.Controls.Add(ctlMaxIterations);
            panelIterations.Controls.Add(ctlConvergenceLimit);
            panelIterations.Controls.Add(ctlMinGroups);
            panelIterations.Controls.Add(ctlNumReplications);
            panelIterations.Controls.Add(ctlMaxGroups);
            panelIterations.Location = new Point(0, 20);
            panelIterations.Margin = new Padding(0);
            panelIterations.Name = "panelIterations";
            panelIterations.Padding = new Padding(3);
            panelIterations.Size = new Size(500, 143);
            panelIterations.TabIndex = 0;
            //
            // ctlMaxIterations
            //
            ctlMaxIterations.AllowDecimal = false;
            ctlMaxIterations.AllowNegative = false;
            ctlMaxIterations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctlMaxIterations.Default = 0d;
            ctlMaxIterations.ErrorColor = Color.Red;
            ctlMaxIterations.Location = new Point(8, 84);
            ctlMaxIterations.Max = 0d;
            ctlMaxIterations.Min = 0d;
            ctlMaxIterations.Name = "ctlMaxIterations";
            ctlMaxIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlMaxIterations.NumberFieldWidth = 75;
            ctlMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlMaxIterations.Size = new Size(333, 20);
            ctlMaxIterations.TabIndex = 3;
            ctlMaxIterations.Text = "Maximum number of iterations";
            ctlMaxIterations.TextAlign = ContentAlignment.MiddleRight;
            ctlMaxIterations.TextColor = SystemColors.ControlText;
            ctlMaxIterations.Value = 0d;
            //
            // ctlConvergenceLimit
            //
            ctlConvergenceLimit.AllowDecimal = true;
            ctlConvergenceLimit.AllowNegative = false;
            ctlConvergenceLimit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctlConvergenceLimit.Default = 0d;
            ctlConvergenceLimit.ErrorColor = Color.Red;
            ctlConvergenceLimit.Location = new Point(8, 110);
            ctlConvergenceLimit.Max = 0d;
            ctlConvergenceLimit.Min = 0d;
            ctlConvergenceLimit.Name = "ctlConvergenceLimit";
            ctlConvergenceLimit.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlConvergenceLimit.NumberFieldWidth = 75;
            ctlConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlConvergenceLimit.Size = new Size(333, 20);
            ctlConvergenceLimit.TabIndex = 4;
            ctlConvergenceLimit.Text = "Convergence limit for log likelihood";
            ctlConvergenceLimit.TextAlign = ContentAlignment.MiddleRight;
            ctlConvergenceLimit.TextColor = SystemColors.ControlText;
            ctlConvergenceLimit.Value = 0d;
            //
            // ctlMinGroups
            //
            ctlMinGroups.AllowDecimal = false;
            ctlMinGroups.AllowNegative = false;
            ctlMinGroups.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctlMinGroups.Default = 0d;
            ctlMinGroups.ErrorColor = Color.Red;
            ctlMinGroups.Location = new Point(8, 6);
            ctlMinGroups.Max = 0d;
            ctlMinGroups.Min = 0d;
            ctlMinGroups.Name = "ctlMinGroups";
            ctlMinGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlMinGroups.NumberFieldWidth = 75;
            ctlMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlMinGroups.Size = new Size(333, 20);
            ctlMinGroups.TabIndex = 0;
            ctlMinGroups.Text = "Minimum number of groups";
            ctlMinGroups.TextAlign = ContentAlignment.MiddleRight;
            ctlMinGroups.TextColor = SystemColors.ControlText;
            ctlMinGroups.Value = 0d;
            //
            // ctlNumReplications
            //
            ctlNumReplications.AllowDecimal = false;
            ctlNumReplications.AllowNegative = false;
            ctlNumReplications.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctlNumReplications.Default = 0d;
            ctlNumReplications.ErrorColor = Color.Red;
            ctlNumReplications.Location = new Point(8, 58);
            ctlNumReplications.Max = 0d;
            ctlNumReplications.Min = 0d;
            ctlNumReplications.Name = "ctlNumReplications";
            ctlNumReplications.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlNumReplications.NumberFieldWidth = 75;
            ctlNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlNumReplications.Size = new Size(333, 20);
            ctlNumReplications.TabIndex = 2;
            ctlNumReplications.Text = "Number of replications for each solution";
            ctlNumReplications.TextAlign = ContentAlignment.MiddleRight;
            ctlNumReplications.TextColor = SystemColors.ControlText;
            ctlNumReplications.Value = 0d;
            //
            // ctlMaxGroups
            //
            ctlMaxGroups.AllowDecimal = false;
            ctlMaxGroups.AllowNegative = false;
            ctlMaxGroups.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctlMaxGroups.Default = 0d;
            ctlMaxGroups.ErrorColor = Color.Red;
            ctlMaxGroups.Location = new Point(8, 32);
            ctlMaxGroups.Max = 0d;
            ctlMaxGroups.Min = 0d;
            ctlMaxGroups.Name = "ctlMaxGroups";
            ctlMaxGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlMaxGroups.NumberFieldWidth = 75;
            ctlMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlMaxGroups.Size = new Size(333, 20);
            ctlMaxGroups.TabIndex = 1;
            ctlMaxGroups.Text = "Maximum number of groups";
            ctlMaxGroups.TextAlign = ContentAlignment.MiddleRight;
            ctlMaxGroups.TextColor = SystemColors.ControlText;
            ctlMaxGroups.Value = 0d;
            //
            // groupAdvanced
            //
            groupAdvanced.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupAdvanced.BackColor = SystemColors.Control;
            groupAdvanced.Controls.Add(panel1);
            groupAdvanced.Location = new Point(0, 168);
            groupAdvanced.Margin = new Padding(0, 5, 0, 0);
            groupAdvanced.Name = "groupAdvanced";
            groupAdvanced.Size = new Size(500, 112);
            groupAdvanced.TabIndex = 7;
            groupAdvanced.TabStop = false;
            groupAdvanced.Text = "Advanced Settings";
            //
            // panel1
            //
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            panel1.Controls.Add(ctlRandomSeed);
            panel1.Controls.Add(cboTasksToInclude);
            panel1.Controls.Add(lblTasksToInclude);
            panel1.Location = new Point(0, 20);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(3);
            panel1.Size = new Size(500, 125);
            panel1.TabIndex = 0;
            //
            // cboTasksToInclude
            //
            cboTasksToInclude.DropDownStyle = ComboBoxStyle.DropDownList;
            cboTasksToInclude.FormattingEnabled = true;
            cboTasksToInclude.Items.AddRange(new object[] { "Best and Worst (recommended)", "Best Only", "Worst Only" });
            cboTasksToInclude.Location = new Point(266, 16);
            cboTasksToInclude.Name = "cboTasksToInclude";
            cboTasksToInclude.Size = new Size(217, 21);
            cboTasksToInclude.TabIndex = 5;
            cboTasksToInclude.SelectedIndexChanged += TasksToInclude_SelectedIndexChanged;
            //
            // lblTasksToInclude
            //
            lblTasksToInclude.Location = new Point(18, 16);
            lblTasksToInclude.Name = "lblTasksToInclude";
            lblTasksToInclude.Size = new Size(242, 21);
            lblTasksToInclude.TabIndex = 15;
            lblTasksToInclude.Text = "Tasks to include for best/worst data";
            lblTasksToInclude.TextAlign = ContentAlignment.MiddleRight;
            //
            // ctlRandomSeed
            //
            ctlRandomSeed.AllowDecimal = false;
            ctlRandomSeed.AllowNegative = false;
            ctlRandomSeed.Default = 0d;
            ctlRandomSeed.ErrorColor = Color.Red;
            ctlRandomSeed.Location = new Point(3, 43);
            ctlRandomSeed.Max = 0d;
            ctlRandomSeed.Min = 0d;
            ctlRandomSeed.Name = "ctlRandomSeed";
            ctlRandomSeed.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            ctlRandomSeed.NumberFieldWidth = 75;
            ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            ctlRandomSeed.Size = new Size(338, 20);
            ctlRandomSeed.TabIndex = 16;
            ctlRandomSeed.Text = "Starting seed (0 = use random)";
            ctlRandomSeed.TextAlign = ContentAlignment.MiddleRight;
            ctlRandomSeed.TextColor = SystemColors.ControlText;
            ctlRandomSeed.Value = 0d;
            //
            // MaxDiffLatentClassSettingsView
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(groupAdvanced);
            Controls.Add(groupSolutions);
            Name = "MaxDiffLatentClassSettingsView";
            Size = new Size(500, 344);
            groupSolutions.ResumeLayout(false);
            panelIterations.ResumeLayout(false);
            groupAdvanced.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Created in InitializeComponent, which the constructor calls, so they are never null once
        /// the form is built.
        /// </summary>
        private GroupPanel groupSolutions;
        private Panel panelIterations;
        private NumberSetting ctlMaxIterations;
        private NumberSetting ctlConvergenceLimit;
        private NumberSetting ctlMinGroups;
        private NumberSetting ctlNumReplications;
        private NumberSetting ctlMaxGroups;
        private GroupPanel groupAdvanced;
        private Panel panel1;
        private ComboBox cboTasksToInclude;
        private Label lblTasksToInclude;
        private NumberSetting ctlRandomSeed;
    }
}
