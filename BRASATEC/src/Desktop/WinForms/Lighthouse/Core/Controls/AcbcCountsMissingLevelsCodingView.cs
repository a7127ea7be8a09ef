/*
 * A WinForms user control that edits six missing-data coding choices of an AcbcCountsSettings
 * object through six drop-down lists in three group boxes. The constructor fills the lists with
 * fixed item text. Initialize and Reset push a settings object into the lists by mapping each enum
 * code to an item index, and Save reads the indexes back into codes. GetStatus compares a freshly
 * saved copy with the default object kept since construction. The lists hold plain strings, so
 * only item position links a choice to a code: the Init helpers, Save and MissingDataCodesToUI
 * must keep the same order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class AcbcCountsMissingLevelsCodingView : UserControl
    {
        #region Init
        public AcbcCountsMissingLevelsCodingView()
        {
            // This must run first because it creates the combo box fields; the Init helper calls
            // below would otherwise hit null fields.
            InitializeComponent();

            // The baseline is whatever the parameterless AcbcCountsSettings constructor yields;
            // GetStatus compares against it and Reset restores it.
            _defaultSettings = new AcbcCountsSettings();

            // Filling the lists selects nothing, so SelectedIndex stays -1 until Initialize or
            // Reset runs; until then Save leaves these properties unchanged.
            InitMissingsZeroMissing(this._byoPartiallyMissingLevsComboBox);
            InitMissingsZeroMissing(this._byoEntirelyMissingAttsComboBox);

            InitMissingsMhUnacc(this._mustHaveUnaccPartiallyMissingLevsComboBox);
            InitMissingsMhUnacc(this._mustHaveUnaccEntirelyMissingAttsComboBox);

            InitMissingsZeroMissing(this._tournamentPartiallyMissingLevsComboBox);
            InitMissingsZeroMissing(this._tournamentEntirelyMissingAttsComboBox);
        }

        /// <summary>
        /// Only reads the given settings and keeps no reference to it, so edits made in the lists
        /// reach a settings object only through Save.
        /// </summary>
        public void Initialize(AcbcCountsSettings settings)
        {
            MissingDataCodesToUI(settings);
        }
        #endregion

        #region Interface
        public string GetStatus()
        {
            // Save with no argument fills a new object, so only the values currently selected in
            // the lists matter here.
            AcbcCountsSettings newSettings = Save();

            // Only these six properties are compared, and one difference is enough. For example,
            // if the default BYO partial code is Zero and the user picks item 1, Save yields
            // Missing and the result is "Modified".
            if (newSettings.ByoPartiallyMissingLevels != _defaultSettings.ByoPartiallyMissingLevels
                || newSettings.ByoEntirelyMissingAttributes != _defaultSettings.ByoEntirelyMissingAttributes
                || newSettings.MustHaveAndUnacceptablesPartiallyMissingLevels != _defaultSettings.MustHaveAndUnacceptablesPartiallyMissingLevels
                || newSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes != _defaultSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes
                || newSettings.TournamentPartiallyMissingLevels != _defaultSettings.TournamentPartiallyMissingLevels
                || newSettings.TournamentEntirelyMissingAttributes != _defaultSettings.TournamentEntirelyMissingAttributes)
            {
                return "Modified";
            }

            return "Default";
        }

        public void Reset()
        {
            // Reapplies the baseline from the constructor; the caller must still call Save to
            // carry the reset values into its own settings.
            MissingDataCodesToUI(_defaultSettings);
        }

        /// <summary>
        /// A passed settings object is updated in place and returned, and its other properties keep
        /// their values. A list with no selection (-1) matches no case, so its property also keeps
        /// its incoming value.
        /// </summary>
        public AcbcCountsSettings Save(AcbcCountsSettings settings = null)
        {
            if (settings == null)
            {
                settings = new AcbcCountsSettings();
            }

            // Index 0 maps to Zero and index 1 to Missing, matching the "0", "Missing" order added
            // by InitMissingsZeroMissing.
            switch (_byoPartiallyMissingLevsComboBox.SelectedIndex)
            {
                case 0: settings.ByoPartiallyMissingLevels = AcbcCountsMissingCode.Zero; break;
                case 1: settings.ByoPartiallyMissingLevels = AcbcCountsMissingCode.Missing; break;
            }

            switch (_byoEntirelyMissingAttsComboBox.SelectedIndex)
            {
                case 0: settings.ByoEntirelyMissingAttributes = AcbcCountsMissingCode.Zero; break;
                case 1: settings.ByoEntirelyMissingAttributes = AcbcCountsMissingCode.Missing; break;
            }

            // Three-way lists map 0 to Unacceptable, 1 to Acceptable and 2 to Missing, in the item
            // order added by InitMissingsMhUnacc.
            switch (_mustHaveUnaccPartiallyMissingLevsComboBox.SelectedIndex)
            {
                case 0: settings.MustHaveAndUnacceptablesPartiallyMissingLevels = AcbcCountsMissingCode.Unacceptable; break;
                case 1: settings.MustHaveAndUnacceptablesPartiallyMissingLevels = AcbcCountsMissingCode.Acceptable; break;
                case 2: settings.MustHaveAndUnacceptablesPartiallyMissingLevels = AcbcCountsMissingCode.Missing; break;
            }

            switch (_mustHaveUnaccEntirelyMissingAttsComboBox.SelectedIndex)
            {
                case 0: settings.MustHaveAndUnacceptablesEntirelyMissingAttributes = AcbcCountsMissingCode.Unacceptable; break;
                case 1: settings.MustHaveAndUnacceptablesEntirelyMissingAttributes = AcbcCountsMissingCode.Acceptable; break;
                case 2: settings.MustHaveAndUnacceptablesEntirelyMissingAttributes = AcbcCountsMissingCode.Missing; break;
            }

            switch (_tournamentPartiallyMissingLevsComboBox.SelectedIndex)
            {
                case 0: settings.TournamentPartiallyMissingLevels = AcbcCountsMissingCode.Zero; break;
                case 1: settings.TournamentPartiallyMissingLevels = AcbcCountsMissingCode.Missing; break;
            }

            switch (_tournamentEntirelyMissingAttsComboBox.SelectedIndex)
            {
                case 0: settings.TournamentEntirelyMissingAttributes = AcbcCountsMissingCode.Zero; break;
                case 1: settings.TournamentEntirelyMissingAttributes = AcbcCountsMissingCode.Missing; break;
            }

            return settings;
        }
        #endregion

        #region UI helpers
        /// <summary>
        /// Items are appended rather than replaced, so each list must be filled only once or its
        /// entries repeat.
        /// </summary>
        private void InitMissingsZeroMissing(ComboBox cbMissing)
        {
            cbMissing.Items.Add("0");
            cbMissing.Items.Add("Missing");
        }

        /// <summary>
        /// "Not Known (Missing)" is the third item, so it must stay at index 2 to map to
        /// AcbcCountsMissingCode.Missing.
        /// </summary>
        private void InitMissingsMhUnacc(ComboBox cbMhUnacc)
        {
            cbMhUnacc.Items.Add("Unacceptable");
            cbMhUnacc.Items.Add("Acceptable");
            cbMhUnacc.Items.Add("Not Known (Missing)");
        }

        /// <summary>
        /// This is the inverse of Save. A code with no item in a list, such as Acceptable on a BYO
        /// property, matches no case and leaves that list's current selection unchanged.
        /// </summary>
        private void MissingDataCodesToUI(AcbcCountsSettings oSettings)
        {
            switch (oSettings.ByoPartiallyMissingLevels)
            {
                case AcbcCountsMissingCode.Zero: _byoPartiallyMissingLevsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Missing: _byoPartiallyMissingLevsComboBox.SelectedIndex = 1; break;
            }

            switch (oSettings.ByoEntirelyMissingAttributes)
            {
                case AcbcCountsMissingCode.Zero: _byoEntirelyMissingAttsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Missing: _byoEntirelyMissingAttsComboBox.SelectedIndex = 1; break;
            }

            switch (oSettings.MustHaveAndUnacceptablesPartiallyMissingLevels)
            {
                case AcbcCountsMissingCode.Unacceptable: _mustHaveUnaccPartiallyMissingLevsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Acceptable: _mustHaveUnaccPartiallyMissingLevsComboBox.SelectedIndex = 1; break;
                case AcbcCountsMissingCode.Missing: _mustHaveUnaccPartiallyMissingLevsComboBox.SelectedIndex = 2; break;
            }

            switch (oSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes)
            {
                case AcbcCountsMissingCode.Unacceptable: _mustHaveUnaccEntirelyMissingAttsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Acceptable: _mustHaveUnaccEntirelyMissingAttsComboBox.SelectedIndex = 1; break;
                case AcbcCountsMissingCode.Missing: _mustHaveUnaccEntirelyMissingAttsComboBox.SelectedIndex = 2; break;
            }

            switch (oSettings.TournamentPartiallyMissingLevels)
            {
                case AcbcCountsMissingCode.Zero: _tournamentPartiallyMissingLevsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Missing: _tournamentPartiallyMissingLevsComboBox.SelectedIndex = 1; break;
            }

            switch (oSettings.TournamentEntirelyMissingAttributes)
            {
                case AcbcCountsMissingCode.Zero: _tournamentEntirelyMissingAttsComboBox.SelectedIndex = 0; break;
                case AcbcCountsMissingCode.Missing: _tournamentEntirelyMissingAttsComboBox.SelectedIndex = 1; break;
            }
        }
        #endregion

        #region Designer code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the BYO, must-have and tournament boxes in rows 0 to 2 of a one-column table, and
        /// a fourth row takes the remaining height. DropDownList style limits input to the listed
        /// items, so SelectedIndex is the only value Save needs.
        /// </summary>
        private void InitializeComponent()
        {
            this._tournamentGroupBox = new System.Windows.Forms.GroupBox();
            this._tournamentEntirelyMissingAttsComboBox = new System.Windows.Forms.ComboBox();
            this._tournamentPartiallyMissingLevsComboBox = new System.Windows.Forms.ComboBox();
            this._tournamentPartiallyMissingLevsLabel = new System.Windows.Forms.Label();
            this._tournamentEntirelyMissingAttsLabel = new System.Windows.Forms.Label();
            this._mustHavesGroupBox = new System.Windows.Forms.GroupBox();
            this._mustHaveUnaccEntirelyMissingAttsComboBox = new System.Windows.Forms.ComboBox();
            this._mustHaveUnaccPartiallyMissingLevsComboBox = new System.Windows.Forms.ComboBox();
            this._mustHaveUnaccEntirelyMissingAttsLabel = new System.Windows.Forms.Label();
            this._mustHaveUnaccPartiallyMissingLevsLabel = new System.Windows.Forms.Label();
            this._byoGroupBox = new System.Windows.Forms.GroupBox();
            this._byoEntirelyMissingAttsComboBox = new System.Windows.Forms.ComboBox();
            this._byoPartiallyMissingLevsComboBox = new System.Windows.Forms.ComboBox();
            this._byoPartiallyMissingLevsLabel = new System.Windows.Forms.Label();
            this._byoEntirelyMissingAttsLabel = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tournamentGroupBox.SuspendLayout();
            this._mustHavesGroupBox.SuspendLayout();
            this._byoGroupBox.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tournamentGroupBox
            // 
            this._tournamentGroupBox.AutoSize = true;
            this._tournamentGroupBox.Controls.Add(this._tournamentEntirelyMissingAttsComboBox);
            this._tournamentGroupBox.Controls.Add(this._tournamentPartiallyMissingLevsComboBox);
            this._tournamentGroupBox.Controls.Add(this._tournamentPartiallyMissingLevsLabel);
            this._tournamentGroupBox.Controls.Add(this._tournamentEntirelyMissingAttsLabel);
            this._tournamentGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tournamentGroupBox.Location = new System.Drawing.Point(3, 184);
            this._tournamentGroupBox.Name = "_tournamentGroupBox";
            this._tournamentGroupBox.Size = new System.Drawing.Size(394, 85);
            this._tournamentGroupBox.TabIndex = 2;
            this._tournamentGroupBox.TabStop = false;
            this._tournamentGroupBox.Text = "Tournament Winners";
            // 
            // _tournamentEntirelyMissingAttsComboBox
            // 
            this._tournamentEntirelyMissingAttsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tournamentEntirelyMissingAttsComboBox.FormattingEnabled = true;
            this._tournamentEntirelyMissingAttsComboBox.Location = new System.Drawing.Point(193, 45);
            this._tournamentEntirelyMissingAttsComboBox.Name = "_tournamentEntirelyMissingAttsComboBox";
            this._tournamentEntirelyMissingAttsComboBox.Size = new System.Drawing.Size(159, 21);
            this._tournamentEntirelyMissingAttsComboBox.TabIndex = 3;
            // 
            // _tournamentPartiallyMissingLevsComboBox
            // 
            this._tournamentPartiallyMissingLevsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tournamentPartiallyMissingLevsComboBox.FormattingEnabled = true;
            this._tournamentPartiallyMissingLevsComboBox.Location = new System.Drawing.Point(193, 19);
            this._tournamentPartiallyMissingLevsComboBox.Name = "_tournamentPartiallyMissingLevsComboBox";
            this._tournamentPartiallyMissingLevsComboBox.Size = new System.Drawing.Size(159, 21);
            this._tournamentPartiallyMissingLevsComboBox.TabIndex = 1;
            // 
            // _tournamentPartiallyMissingLevsLabel
            // 
            this._tournamentPartiallyMissingLevsLabel.AutoSize = true;
            this._tournamentPartiallyMissingLevsLabel.Location = new System.Drawing.Point(22, 22);
            this._tournamentPartiallyMissingLevsLabel.Name = "_tournamentPartiallyMissingLevsLabel";
            this._tournamentPartiallyMissingLevsLabel.Size = new System.Drawing.Size(165, 13);
            this._tournamentPartiallyMissingLevsLabel.TabIndex = 0;
            this._tournamentPartiallyMissingLevsLabel.Text = "Report Partially Missing Levels As";
            // 
            // _tournamentEntirelyMissingAttsLabel
            // 
            this._tournamentEntirelyMissingAttsLabel.AutoSize = true;
            this._tournamentEntirelyMissingAttsLabel.Location = new System.Drawing.Point(11, 48);
            this._tournamentEntirelyMissingAttsLabel.Name = "_tournamentEntirelyMissingAttsLabel";
            this._tournamentEntirelyMissingAttsLabel.Size = new System.Drawing.Size(176, 13);
            this._tournamentEntirelyMissingAttsLabel.TabIndex = 2;
            this._tournamentEntirelyMissingAttsLabel.Text = "Report Entirely Missing Attributes As";
            // 
            // _mustHavesGroupBox
            // 
            this._mustHavesGroupBox.AutoSize = true;
            this._mustHavesGroupBox.Controls.Add(this._mustHaveUnaccEntirelyMissingAttsComboBox);
            this._mustHavesGroupBox.Controls.Add(this._mustHaveUnaccPartiallyMissingLevsComboBox);
            this._mustHavesGroupBox.Controls.Add(this._mustHaveUnaccEntirelyMissingAttsLabel);
            this._mustHavesGroupBox.Controls.Add(this._mustHaveUnaccPartiallyMissingLevsLabel);
            this._mustHavesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mustHavesGroupBox.Location = new System.Drawing.Point(3, 93);
            this._mustHavesGroupBox.Name = "_mustHavesGroupBox";
            this._mustHavesGroupBox.Size = new System.Drawing.Size(394, 85);
            this._mustHavesGroupBox.TabIndex = 1;
            this._mustHavesGroupBox.TabStop = false;
            this._mustHavesGroupBox.Text = "Must Haves and Unacceptables";
            // 
            // _mustHaveUnaccEntirelyMissingAttsComboBox
            // 
            this._mustHaveUnaccEntirelyMissingAttsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._mustHaveUnaccEntirelyMissingAttsComboBox.FormattingEnabled = true;
            this._mustHaveUnaccEntirelyMissingAttsComboBox.Location = new System.Drawing.Point(193, 45);
            this._mustHaveUnaccEntirelyMissingAttsComboBox.Name = "_mustHaveUnaccEntirelyMissingAttsComboBox";
            this._mustHaveUnaccEntirelyMissingAttsComboBox.Size = new System.Drawing.Size(159, 21);
            this._mustHaveUnaccEntirelyMissingAttsComboBox.TabIndex = 3;
            // 
            // _mustHaveUnaccPartiallyMissingLevsComboBox
            // 
            this._mustHaveUnaccPartiallyMissingLevsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._mustHaveUnaccPartiallyMissingLevsComboBox.FormattingEnabled = true;
            this._mustHaveUnaccPartiallyMissingLevsComboBox.Location = new System.Drawing.Point(193, 19);
            this._mustHaveUnaccPartiallyMissingLevsComboBox.Name = "_mustHaveUnaccPartiallyMissingLevsComboBox";
            this._mustHaveUnaccPartiallyMissingLevsComboBox.Size = new System.Drawing.Size(159, 21);
            this._mustHaveUnaccPartiallyMissingLevsComboBox.TabIndex = 1;
            // 
            // _mustHaveUnaccEntirelyMissingAttsLabel
            // 
            this._mustHaveUnaccEntirelyMissingAttsLabel.AutoSize = true;
            this._mustHaveUnaccEntirelyMissingAttsLabel.Location = new System.Drawing.Point(18, 48);
            this._mustHaveUnaccEntirelyMissingAttsLabel.Name = "_mustHaveUnaccEntirelyMissingAttsLabel";
            this._mustHaveUnaccEntirelyMissingAttsLabel.Size = new System.Drawing.Size(169, 13);
            this._mustHaveUnaccEntirelyMissingAttsLabel.TabIndex = 2;
            this._mustHaveUnaccEntirelyMissingAttsLabel.Text = "Treat Entirely Missing Attributes As";
            // 
            // _mustHaveUnaccPartiallyMissingLevsLabel
            // 
            this._mustHaveUnaccPartiallyMissingLevsLabel.AutoSize = true;
            this._mustHaveUnaccPartiallyMissingLevsLabel.Location = new System.Drawing.Point(29, 22);
            this._mustHaveUnaccPartiallyMissingLevsLabel.Name = "_mustHaveUnaccPartiallyMissingLevsLabel";
            this._mustHaveUnaccPartiallyMissingLevsLabel.Size = new System.Drawing.Size(158, 13);
            this._mustHaveUnaccPartiallyMissingLevsLabel.TabIndex = 0;
            this._mustHaveUnaccPartiallyMissingLevsLabel.Text = "Treat Partially Missing Levels As";
            // 
            // _byoGroupBox
            // 
            this._byoGroupBox.AutoSize = true;
            this._byoGroupBox.Controls.Add(this._byoEntirelyMissingAttsComboBox);
            this._byoGroupBox.Controls.Add(this._byoPartiallyMissingLevsComboBox);
            this._byoGroupBox.Controls.Add(this._byoPartiallyMissingLevsLabel);
            this._byoGroupBox.Controls.Add(this._byoEntirelyMissingAttsLabel);
            this._byoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._byoGroupBox.Location = new System.Drawing.Point(3, 3);
            this._byoGroupBox.Name = "_byoGroupBox";
            this._byoGroupBox.Size = new System.Drawing.Size(394, 84);
            this._byoGroupBox.TabIndex = 0;
            this._byoGroupBox.TabStop = false;
            this._byoGroupBox.Text = "BYO";
            // 
            // _byoEntirelyMissingAttsComboBox
            // 
            this._byoEntirelyMissingAttsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._byoEntirelyMissingAttsComboBox.FormattingEnabled = true;
            this._byoEntirelyMissingAttsComboBox.Location = new System.Drawing.Point(193, 44);
            this._byoEntirelyMissingAttsComboBox.Name = "_byoEntirelyMissingAttsComboBox";
            this._byoEntirelyMissingAttsComboBox.Size = new System.Drawing.Size(159, 21);
            this._byoEntirelyMissingAttsComboBox.TabIndex = 3;
            // 
            // _byoPartiallyMissingLevsComboBox
            // 
            this._byoPartiallyMissingLevsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._byoPartiallyMissingLevsComboBox.FormattingEnabled = true;
            this._byoPartiallyMissingLevsComboBox.Location = new System.Drawing.Point(193, 19);
            this._byoPartiallyMissingLevsComboBox.Name = "_byoPartiallyMissingLevsComboBox";
            this._byoPartiallyMissingLevsComboBox.Size = new System.Drawing.Size(159, 21);
            this._byoPartiallyMissingLevsComboBox.TabIndex = 1;
            // 
            // _byoPartiallyMissingLevsLabel
            // 
            this._byoPartiallyMissingLevsLabel.AutoSize = true;
            this._byoPartiallyMissingLevsLabel.Location = new System.Drawing.Point(22, 22);
            this._byoPartiallyMissingLevsLabel.Name = "_byoPartiallyMissingLevsLabel";
            this._byoPartiallyMissingLevsLabel.Size = new System.Drawing.Size(165, 13);
            this._byoPartiallyMissingLevsLabel.TabIndex = 0;
            this._byoPartiallyMissingLevsLabel.Text = "Report Partially Missing Levels As";
            // 
            // _byoEntirelyMissingAttsLabel
            // 
            this._byoEntirelyMissingAttsLabel.AutoSize = true;
            this._byoEntirelyMissingAttsLabel.Location = new System.Drawing.Point(11, 47);
            this._byoEntirelyMissingAttsLabel.Name = "_byoEntirelyMissingAttsLabel";
            this._byoEntirelyMissingAttsLabel.Size = new System.Drawing.Size(176, 13);
            this._byoEntirelyMissingAttsLabel.TabIndex = 2;
            this._byoEntirelyMissingAttsLabel.Text = "Report Entirely Missing Attributes As";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 1;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._byoGroupBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._tournamentGroupBox, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._mustHavesGroupBox, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 300);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // AcbcCountsMissingLevelsCodingView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "AcbcCountsMissingLevelsCodingView";
            this.Size = new System.Drawing.Size(400, 300);
            this._tournamentGroupBox.ResumeLayout(false);
            this._tournamentGroupBox.PerformLayout();
            this._mustHavesGroupBox.ResumeLayout(false);
            this._mustHavesGroupBox.PerformLayout();
            this._byoGroupBox.ResumeLayout(false);
            this._byoGroupBox.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Fields
        /// <summary>
        /// Set once in the constructor and never changed, so GetStatus and Reset always use the
        /// same baseline.
        /// </summary>
        readonly AcbcCountsSettings _defaultSettings;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox _tournamentGroupBox;
        /// <summary>
        /// Each group has one list for partially missing levels and one for entirely missing
        /// attributes; the must-have pair takes three codes and the other two pairs take two.
        /// </summary>
        private System.Windows.Forms.ComboBox _tournamentEntirelyMissingAttsComboBox;
        private System.Windows.Forms.ComboBox _tournamentPartiallyMissingLevsComboBox;
        private System.Windows.Forms.Label _tournamentPartiallyMissingLevsLabel;
        private System.Windows.Forms.Label _tournamentEntirelyMissingAttsLabel;
        private System.Windows.Forms.GroupBox _mustHavesGroupBox;
        private System.Windows.Forms.ComboBox _mustHaveUnaccEntirelyMissingAttsComboBox;
        private System.Windows.Forms.ComboBox _mustHaveUnaccPartiallyMissingLevsComboBox;
        private System.Windows.Forms.Label _mustHaveUnaccEntirelyMissingAttsLabel;
        private System.Windows.Forms.Label _mustHaveUnaccPartiallyMissingLevsLabel;
        private System.Windows.Forms.GroupBox _byoGroupBox;
        private System.Windows.Forms.ComboBox _byoEntirelyMissingAttsComboBox;
        private System.Windows.Forms.ComboBox _byoPartiallyMissingLevsComboBox;
        private System.Windows.Forms.Label _byoPartiallyMissingLevsLabel;
        private System.Windows.Forms.Label _byoEntirelyMissingAttsLabel;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        #endregion
    }
}
