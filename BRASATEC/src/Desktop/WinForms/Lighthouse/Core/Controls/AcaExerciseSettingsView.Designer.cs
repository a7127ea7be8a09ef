namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcaExerciseSettingsView
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._importancesHelpButton = new System.Windows.Forms.Button();
            this._priorsGroupBox = new System.Windows.Forms.GroupBox();
            this._randomizeLevelsInRatingsCheckBox = new System.Windows.Forms.CheckBox();
            this._randomizeAttributesInRatingsAndPairsCheckBox = new System.Windows.Forms.CheckBox();
            this._pairsGroupBox = new System.Windows.Forms.GroupBox();
            this._restorePairsDefaultsButton = new System.Windows.Forms.Button();
            this._randomizeAttributesInPairsCheckBox = new System.Windows.Forms.CheckBox();
            this._maxAttributeInPairsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._maxPairsQuestionsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numPairsInEachStageTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numAttributesInFirstStageTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numAttributesInLastStageTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._maxAttributesInPairsLabel = new System.Windows.Forms.Label();
            this._maxPairQuestionsLabel = new System.Windows.Forms.Label();
            this._numAttributesInFirstStageLabel = new System.Windows.Forms.Label();
            this._numPairsInEachStageLabel = new System.Windows.Forms.Label();
            this._numAttributesInLastStageLabel = new System.Windows.Forms.Label();
            this._calibrationsGroupBox = new System.Windows.Forms.GroupBox();
            this._restoreCalibrationsDefaultsButton = new System.Windows.Forms.Button();
            this._randomizeAttributesInCalibrationsCheckBox = new System.Windows.Forms.CheckBox();
            this._numCalibrationsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numAttributesInCalibrationsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numCalibrationsLabel = new System.Windows.Forms.Label();
            this._numAttributesInCalibrationsLabel = new System.Windows.Forms.Label();
            this._importancesGroupBox = new System.Windows.Forms.GroupBox();
            this._specifyImportancesQuestionButton = new System.Windows.Forms.Button();
            this._useImportancesFromQuestionRadioButton = new System.Windows.Forms.RadioButton();
            this._setImportancesEqualRadioButton = new System.Windows.Forms.RadioButton();
            this._useGroupMeansAsImportancesRadioButton = new System.Windows.Forms.RadioButton();
            this._useAlternativeImportancesCheckBox = new System.Windows.Forms.CheckBox();
            this._minimumRespondentsForGroupMeansTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._respondentCountForGroupMeansLabel = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._parentScrollPanel = new System.Windows.Forms.Panel();
            this._priorsGroupBox.SuspendLayout();
            this._pairsGroupBox.SuspendLayout();
            this._calibrationsGroupBox.SuspendLayout();
            this._importancesGroupBox.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this._parentScrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _importancesHelpButton
            // 
            this._importancesHelpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this._importancesHelpButton.Location = new System.Drawing.Point(222, 17);
            this._importancesHelpButton.Name = "_importancesHelpButton";
            this._importancesHelpButton.Size = new System.Drawing.Size(25, 24);
            this._importancesHelpButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._importancesHelpButton, "Help");
            this._importancesHelpButton.UseVisualStyleBackColor = true;
            this._importancesHelpButton.Click += new System.EventHandler(this.ImportancesHelpButton_Click);
            // 
            // _priorsGroupBox
            // 
            this._priorsGroupBox.AutoSize = true;
            this._priorsGroupBox.Controls.Add(this._randomizeLevelsInRatingsCheckBox);
            this._priorsGroupBox.Controls.Add(this._randomizeAttributesInRatingsAndPairsCheckBox);
            this._priorsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._priorsGroupBox.Location = new System.Drawing.Point(3, 3);
            this._priorsGroupBox.Name = "_priorsGroupBox";
            this._priorsGroupBox.Size = new System.Drawing.Size(694, 78);
            this._priorsGroupBox.TabIndex = 0;
            this._priorsGroupBox.TabStop = false;
            this._priorsGroupBox.Text = "Priors Randomization";
            // 
            // _randomizeLevelsInRatingsCheckBox
            // 
            this._randomizeLevelsInRatingsCheckBox.AutoSize = true;
            this._randomizeLevelsInRatingsCheckBox.Location = new System.Drawing.Point(6, 19);
            this._randomizeLevelsInRatingsCheckBox.Name = "_randomizeLevelsInRatingsCheckBox";
            this._randomizeLevelsInRatingsCheckBox.Size = new System.Drawing.Size(232, 17);
            this._randomizeLevelsInRatingsCheckBox.TabIndex = 0;
            this._randomizeLevelsInRatingsCheckBox.Text = "Randomize Level Order in Rating Questions";
            this._randomizeLevelsInRatingsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _randomizeAttributesInRatingsAndPairsCheckBox
            // 
            this._randomizeAttributesInRatingsAndPairsCheckBox.AutoSize = true;
            this._randomizeAttributesInRatingsAndPairsCheckBox.Location = new System.Drawing.Point(6, 42);
            this._randomizeAttributesInRatingsAndPairsCheckBox.Name = "_randomizeAttributesInRatingsAndPairsCheckBox";
            this._randomizeAttributesInRatingsAndPairsCheckBox.Size = new System.Drawing.Size(322, 17);
            this._randomizeAttributesInRatingsAndPairsCheckBox.TabIndex = 1;
            this._randomizeAttributesInRatingsAndPairsCheckBox.Text = "Randomize Attribute Order in Rating and Importance Questions";
            this._randomizeAttributesInRatingsAndPairsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _pairsGroupBox
            // 
            this._pairsGroupBox.AutoSize = true;
            this._pairsGroupBox.Controls.Add(this._restorePairsDefaultsButton);
            this._pairsGroupBox.Controls.Add(this._randomizeAttributesInPairsCheckBox);
            this._pairsGroupBox.Controls.Add(this._maxAttributeInPairsTextBox);
            this._pairsGroupBox.Controls.Add(this._maxPairsQuestionsTextBox);
            this._pairsGroupBox.Controls.Add(this._numPairsInEachStageTextBox);
            this._pairsGroupBox.Controls.Add(this._numAttributesInFirstStageTextBox);
            this._pairsGroupBox.Controls.Add(this._numAttributesInLastStageTextBox);
            this._pairsGroupBox.Controls.Add(this._maxAttributesInPairsLabel);
            this._pairsGroupBox.Controls.Add(this._maxPairQuestionsLabel);
            this._pairsGroupBox.Controls.Add(this._numAttributesInFirstStageLabel);
            this._pairsGroupBox.Controls.Add(this._numPairsInEachStageLabel);
            this._pairsGroupBox.Controls.Add(this._numAttributesInLastStageLabel);
            this._pairsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pairsGroupBox.Location = new System.Drawing.Point(3, 244);
            this._pairsGroupBox.Name = "_pairsGroupBox";
            this._pairsGroupBox.Size = new System.Drawing.Size(694, 238);
            this._pairsGroupBox.TabIndex = 2;
            this._pairsGroupBox.TabStop = false;
            this._pairsGroupBox.Text = "Pairs Settings";
            // 
            // _restorePairsDefaultsButton
            // 
            this._restorePairsDefaultsButton.Location = new System.Drawing.Point(6, 194);
            this._restorePairsDefaultsButton.Name = "_restorePairsDefaultsButton";
            this._restorePairsDefaultsButton.Size = new System.Drawing.Size(97, 25);
            this._restorePairsDefaultsButton.TabIndex = 11;
            this._restorePairsDefaultsButton.Text = "Restore Defaults";
            this._restorePairsDefaultsButton.UseVisualStyleBackColor = true;
            this._restorePairsDefaultsButton.Click += new System.EventHandler(this.RestorePairsDefaultsButton_Click);
            // 
            // _randomizeAttributesInPairsCheckBox
            // 
            this._randomizeAttributesInPairsCheckBox.AutoSize = true;
            this._randomizeAttributesInPairsCheckBox.Location = new System.Drawing.Point(10, 161);
            this._randomizeAttributesInPairsCheckBox.Name = "_randomizeAttributesInPairsCheckBox";
            this._randomizeAttributesInPairsCheckBox.Size = new System.Drawing.Size(150, 17);
            this._randomizeAttributesInPairsCheckBox.TabIndex = 10;
            this._randomizeAttributesInPairsCheckBox.Text = "Randomize Attribute Order";
            this._randomizeAttributesInPairsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _maxAttributeInPairsTextBox
            // 
            this._maxAttributeInPairsTextBox.Location = new System.Drawing.Point(298, 19);
            this._maxAttributeInPairsTextBox.MaxLength = 2;
            this._maxAttributeInPairsTextBox.Name = "_maxAttributeInPairsTextBox";
            this._maxAttributeInPairsTextBox.Size = new System.Drawing.Size(33, 20);
            this._maxAttributeInPairsTextBox.TabIndex = 1;
            this._maxAttributeInPairsTextBox.Text = "0";
            this._maxAttributeInPairsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _maxPairsQuestionsTextBox
            // 
            this._maxPairsQuestionsTextBox.Location = new System.Drawing.Point(298, 45);
            this._maxPairsQuestionsTextBox.MaxLength = 2;
            this._maxPairsQuestionsTextBox.Name = "_maxPairsQuestionsTextBox";
            this._maxPairsQuestionsTextBox.Size = new System.Drawing.Size(33, 20);
            this._maxPairsQuestionsTextBox.TabIndex = 3;
            this._maxPairsQuestionsTextBox.Text = "0";
            this._maxPairsQuestionsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numPairsInEachStageTextBox
            // 
            this._numPairsInEachStageTextBox.Location = new System.Drawing.Point(298, 71);
            this._numPairsInEachStageTextBox.MaxLength = 2;
            this._numPairsInEachStageTextBox.Name = "_numPairsInEachStageTextBox";
            this._numPairsInEachStageTextBox.Size = new System.Drawing.Size(33, 20);
            this._numPairsInEachStageTextBox.TabIndex = 5;
            this._numPairsInEachStageTextBox.Text = "0";
            this._numPairsInEachStageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numAttributesInFirstStageTextBox
            // 
            this._numAttributesInFirstStageTextBox.Location = new System.Drawing.Point(298, 97);
            this._numAttributesInFirstStageTextBox.MaxLength = 1;
            this._numAttributesInFirstStageTextBox.Name = "_numAttributesInFirstStageTextBox";
            this._numAttributesInFirstStageTextBox.Size = new System.Drawing.Size(33, 20);
            this._numAttributesInFirstStageTextBox.TabIndex = 7;
            this._numAttributesInFirstStageTextBox.Text = "0";
            this._numAttributesInFirstStageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numAttributesInLastStageTextBox
            // 
            this._numAttributesInLastStageTextBox.Location = new System.Drawing.Point(298, 123);
            this._numAttributesInLastStageTextBox.MaxLength = 1;
            this._numAttributesInLastStageTextBox.Name = "_numAttributesInLastStageTextBox";
            this._numAttributesInLastStageTextBox.Size = new System.Drawing.Size(33, 20);
            this._numAttributesInLastStageTextBox.TabIndex = 9;
            this._numAttributesInLastStageTextBox.Text = "0";
            this._numAttributesInLastStageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _maxAttributesInPairsLabel
            // 
            this._maxAttributesInPairsLabel.AutoSize = true;
            this._maxAttributesInPairsLabel.Location = new System.Drawing.Point(6, 22);
            this._maxAttributesInPairsLabel.Name = "_maxAttributesInPairsLabel";
            this._maxAttributesInPairsLabel.Size = new System.Drawing.Size(178, 13);
            this._maxAttributesInPairsLabel.TabIndex = 0;
            this._maxAttributesInPairsLabel.Text = "Maximum Attributes for Pairs Section";
            // 
            // _maxPairQuestionsLabel
            // 
            this._maxPairQuestionsLabel.AutoSize = true;
            this._maxPairQuestionsLabel.Location = new System.Drawing.Point(6, 48);
            this._maxPairQuestionsLabel.Name = "_maxPairQuestionsLabel";
            this._maxPairQuestionsLabel.Size = new System.Drawing.Size(168, 13);
            this._maxPairQuestionsLabel.TabIndex = 2;
            this._maxPairQuestionsLabel.Text = "Number of Pairs Questions (0 - 50)";
            // 
            // _numAttributesInFirstStageLabel
            // 
            this._numAttributesInFirstStageLabel.AutoSize = true;
            this._numAttributesInFirstStageLabel.Location = new System.Drawing.Point(6, 100);
            this._numAttributesInFirstStageLabel.Name = "_numAttributesInFirstStageLabel";
            this._numAttributesInFirstStageLabel.Size = new System.Drawing.Size(273, 13);
            this._numAttributesInFirstStageLabel.TabIndex = 6;
            this._numAttributesInFirstStageLabel.Text = "Attributes in Each Pairs Question in the First Stage (2 - 5)";
            // 
            // _numPairsInEachStageLabel
            // 
            this._numPairsInEachStageLabel.AutoSize = true;
            this._numPairsInEachStageLabel.Location = new System.Drawing.Point(6, 74);
            this._numPairsInEachStageLabel.Name = "_numPairsInEachStageLabel";
            this._numPairsInEachStageLabel.Size = new System.Drawing.Size(203, 13);
            this._numPairsInEachStageLabel.TabIndex = 4;
            this._numPairsInEachStageLabel.Text = "Number of Pairs Questions at Each Stage";
            // 
            // _numAttributesInLastStageLabel
            // 
            this._numAttributesInLastStageLabel.AutoSize = true;
            this._numAttributesInLastStageLabel.Location = new System.Drawing.Point(6, 126);
            this._numAttributesInLastStageLabel.Name = "_numAttributesInLastStageLabel";
            this._numAttributesInLastStageLabel.Size = new System.Drawing.Size(274, 13);
            this._numAttributesInLastStageLabel.TabIndex = 8;
            this._numAttributesInLastStageLabel.Text = "Attributes in Each Pairs Question in the Last Stage (2 - 5)";
            // 
            // _calibrationsGroupBox
            // 
            this._calibrationsGroupBox.AutoSize = true;
            this._calibrationsGroupBox.Controls.Add(this._restoreCalibrationsDefaultsButton);
            this._calibrationsGroupBox.Controls.Add(this._randomizeAttributesInCalibrationsCheckBox);
            this._calibrationsGroupBox.Controls.Add(this._numCalibrationsTextBox);
            this._calibrationsGroupBox.Controls.Add(this._numAttributesInCalibrationsTextBox);
            this._calibrationsGroupBox.Controls.Add(this._numCalibrationsLabel);
            this._calibrationsGroupBox.Controls.Add(this._numAttributesInCalibrationsLabel);
            this._calibrationsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._calibrationsGroupBox.Location = new System.Drawing.Point(3, 488);
            this._calibrationsGroupBox.Name = "_calibrationsGroupBox";
            this._calibrationsGroupBox.Size = new System.Drawing.Size(694, 155);
            this._calibrationsGroupBox.TabIndex = 3;
            this._calibrationsGroupBox.TabStop = false;
            this._calibrationsGroupBox.Text = "Calibration Settings";
            // 
            // _restoreCalibrationsDefaultsButton
            // 
            this._restoreCalibrationsDefaultsButton.Location = new System.Drawing.Point(6, 111);
            this._restoreCalibrationsDefaultsButton.Name = "_restoreCalibrationsDefaultsButton";
            this._restoreCalibrationsDefaultsButton.Size = new System.Drawing.Size(97, 25);
            this._restoreCalibrationsDefaultsButton.TabIndex = 5;
            this._restoreCalibrationsDefaultsButton.Text = "Restore Defaults";
            this._restoreCalibrationsDefaultsButton.UseVisualStyleBackColor = true;
            this._restoreCalibrationsDefaultsButton.Click += new System.EventHandler(this.RestoreCalibrationsDefaultsButton_Click);
            // 
            // _randomizeAttributesInCalibrationsCheckBox
            // 
            this._randomizeAttributesInCalibrationsCheckBox.AutoSize = true;
            this._randomizeAttributesInCalibrationsCheckBox.Location = new System.Drawing.Point(10, 79);
            this._randomizeAttributesInCalibrationsCheckBox.Name = "_randomizeAttributesInCalibrationsCheckBox";
            this._randomizeAttributesInCalibrationsCheckBox.Size = new System.Drawing.Size(150, 17);
            this._randomizeAttributesInCalibrationsCheckBox.TabIndex = 4;
            this._randomizeAttributesInCalibrationsCheckBox.Text = "Randomize Attribute Order";
            this._randomizeAttributesInCalibrationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _numCalibrationsTextBox
            // 
            this._numCalibrationsTextBox.Location = new System.Drawing.Point(298, 20);
            this._numCalibrationsTextBox.MaxLength = 1;
            this._numCalibrationsTextBox.Name = "_numCalibrationsTextBox";
            this._numCalibrationsTextBox.Size = new System.Drawing.Size(33, 20);
            this._numCalibrationsTextBox.TabIndex = 1;
            this._numCalibrationsTextBox.Text = "0";
            this._numCalibrationsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numAttributesInCalibrationsTextBox
            // 
            this._numAttributesInCalibrationsTextBox.Location = new System.Drawing.Point(298, 46);
            this._numAttributesInCalibrationsTextBox.MaxLength = 1;
            this._numAttributesInCalibrationsTextBox.Name = "_numAttributesInCalibrationsTextBox";
            this._numAttributesInCalibrationsTextBox.Size = new System.Drawing.Size(33, 20);
            this._numAttributesInCalibrationsTextBox.TabIndex = 3;
            this._numAttributesInCalibrationsTextBox.Text = "0";
            this._numAttributesInCalibrationsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numCalibrationsLabel
            // 
            this._numCalibrationsLabel.AutoSize = true;
            this._numCalibrationsLabel.Location = new System.Drawing.Point(6, 23);
            this._numCalibrationsLabel.Name = "_numCalibrationsLabel";
            this._numCalibrationsLabel.Size = new System.Drawing.Size(198, 13);
            this._numCalibrationsLabel.TabIndex = 0;
            this._numCalibrationsLabel.Text = "Number of Calibration Concepts (0, 3 - 8)";
            // 
            // _numAttributesInCalibrationsLabel
            // 
            this._numAttributesInCalibrationsLabel.AutoSize = true;
            this._numAttributesInCalibrationsLabel.Location = new System.Drawing.Point(6, 49);
            this._numAttributesInCalibrationsLabel.Name = "_numAttributesInCalibrationsLabel";
            this._numAttributesInCalibrationsLabel.Size = new System.Drawing.Size(215, 13);
            this._numAttributesInCalibrationsLabel.TabIndex = 2;
            this._numAttributesInCalibrationsLabel.Text = "Number of Attributes in Each Concept (2 - 8)";
            // 
            // _importancesGroupBox
            // 
            this._importancesGroupBox.AutoSize = true;
            this._importancesGroupBox.Controls.Add(this._specifyImportancesQuestionButton);
            this._importancesGroupBox.Controls.Add(this._useImportancesFromQuestionRadioButton);
            this._importancesGroupBox.Controls.Add(this._setImportancesEqualRadioButton);
            this._importancesGroupBox.Controls.Add(this._useGroupMeansAsImportancesRadioButton);
            this._importancesGroupBox.Controls.Add(this._useAlternativeImportancesCheckBox);
            this._importancesGroupBox.Controls.Add(this._minimumRespondentsForGroupMeansTextBox);
            this._importancesGroupBox.Controls.Add(this._respondentCountForGroupMeansLabel);
            this._importancesGroupBox.Controls.Add(this._importancesHelpButton);
            this._importancesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._importancesGroupBox.Location = new System.Drawing.Point(3, 87);
            this._importancesGroupBox.Name = "_importancesGroupBox";
            this._importancesGroupBox.Size = new System.Drawing.Size(694, 151);
            this._importancesGroupBox.TabIndex = 1;
            this._importancesGroupBox.TabStop = false;
            this._importancesGroupBox.Text = "Importances Settings";
            // 
            // _specifyImportancesQuestionButton
            // 
            this._specifyImportancesQuestionButton.Location = new System.Drawing.Point(282, 107);
            this._specifyImportancesQuestionButton.Name = "_specifyImportancesQuestionButton";
            this._specifyImportancesQuestionButton.Size = new System.Drawing.Size(112, 25);
            this._specifyImportancesQuestionButton.TabIndex = 8;
            this._specifyImportancesQuestionButton.Text = "Specify Questions...";
            this._specifyImportancesQuestionButton.UseVisualStyleBackColor = true;
            this._specifyImportancesQuestionButton.Click += new System.EventHandler(this.SpecifyImportancesQuestionButton_Click);
            // 
            // _useImportancesFromQuestionRadioButton
            // 
            this._useImportancesFromQuestionRadioButton.AutoSize = true;
            this._useImportancesFromQuestionRadioButton.Location = new System.Drawing.Point(25, 111);
            this._useImportancesFromQuestionRadioButton.Name = "_useImportancesFromQuestionRadioButton";
            this._useImportancesFromQuestionRadioButton.Size = new System.Drawing.Size(251, 17);
            this._useImportancesFromQuestionRadioButton.TabIndex = 7;
            this._useImportancesFromQuestionRadioButton.TabStop = true;
            this._useImportancesFromQuestionRadioButton.Text = "Set Prior Importances Based on other Questions";
            this._useImportancesFromQuestionRadioButton.UseVisualStyleBackColor = true;
            this._useImportancesFromQuestionRadioButton.CheckedChanged += new System.EventHandler(this.UseImportancesFromQuestionRadioButton_CheckedChanged);
            // 
            // _setImportancesEqualRadioButton
            // 
            this._setImportancesEqualRadioButton.AutoSize = true;
            this._setImportancesEqualRadioButton.Location = new System.Drawing.Point(25, 88);
            this._setImportancesEqualRadioButton.Name = "_setImportancesEqualRadioButton";
            this._setImportancesEqualRadioButton.Size = new System.Drawing.Size(232, 17);
            this._setImportancesEqualRadioButton.TabIndex = 6;
            this._setImportancesEqualRadioButton.TabStop = true;
            this._setImportancesEqualRadioButton.Text = "Set Prior Importances Equal for All Attributes";
            this._setImportancesEqualRadioButton.UseVisualStyleBackColor = true;
            this._setImportancesEqualRadioButton.CheckedChanged += new System.EventHandler(this.SetImportancesEqualRadioButton_CheckedChanged);
            // 
            // _useGroupMeansAsImportancesRadioButton
            // 
            this._useGroupMeansAsImportancesRadioButton.AutoSize = true;
            this._useGroupMeansAsImportancesRadioButton.Location = new System.Drawing.Point(25, 46);
            this._useGroupMeansAsImportancesRadioButton.Name = "_useGroupMeansAsImportancesRadioButton";
            this._useGroupMeansAsImportancesRadioButton.Size = new System.Drawing.Size(211, 17);
            this._useGroupMeansAsImportancesRadioButton.TabIndex = 3;
            this._useGroupMeansAsImportancesRadioButton.TabStop = true;
            this._useGroupMeansAsImportancesRadioButton.Text = "Use Group Means for Prior Importances";
            this._useGroupMeansAsImportancesRadioButton.UseVisualStyleBackColor = true;
            this._useGroupMeansAsImportancesRadioButton.CheckedChanged += new System.EventHandler(this.UseGroupMeansAsImportancesRadioButton_CheckedChanged);
            // 
            // _useAlternativeImportancesCheckBox
            // 
            this._useAlternativeImportancesCheckBox.AutoSize = true;
            this._useAlternativeImportancesCheckBox.Location = new System.Drawing.Point(6, 20);
            this._useAlternativeImportancesCheckBox.Name = "_useAlternativeImportancesCheckBox";
            this._useAlternativeImportancesCheckBox.Size = new System.Drawing.Size(211, 17);
            this._useAlternativeImportancesCheckBox.TabIndex = 1;
            this._useAlternativeImportancesCheckBox.Text = "Skip Importance Questions (Advanced)";
            this._useAlternativeImportancesCheckBox.UseVisualStyleBackColor = true;
            this._useAlternativeImportancesCheckBox.CheckedChanged += new System.EventHandler(this.UseAlternativeImportancesCheckBox_CheckedChanged);
            // 
            // _minimumRespondentsForGroupMeansTextBox
            // 
            this._minimumRespondentsForGroupMeansTextBox.Location = new System.Drawing.Point(353, 63);
            this._minimumRespondentsForGroupMeansTextBox.Name = "_minimumRespondentsForGroupMeansTextBox";
            this._minimumRespondentsForGroupMeansTextBox.Size = new System.Drawing.Size(33, 20);
            this._minimumRespondentsForGroupMeansTextBox.TabIndex = 5;
            this._minimumRespondentsForGroupMeansTextBox.Text = "0";
            this._minimumRespondentsForGroupMeansTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _respondentCountForGroupMeansLabel
            // 
            this._respondentCountForGroupMeansLabel.AutoSize = true;
            this._respondentCountForGroupMeansLabel.Location = new System.Drawing.Point(42, 66);
            this._respondentCountForGroupMeansLabel.Name = "_respondentCountForGroupMeansLabel";
            this._respondentCountForGroupMeansLabel.Size = new System.Drawing.Size(305, 13);
            this._respondentCountForGroupMeansLabel.TabIndex = 4;
            this._respondentCountForGroupMeansLabel.Text = "Number of Preliminary Respondents before Using Group Means";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 1;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._priorsGroupBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._calibrationsGroupBox, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._pairsGroupBox, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._importancesGroupBox, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(700, 670);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _parentScrollPanel
            // 
            this._parentScrollPanel.AutoScroll = true;
            this._parentScrollPanel.AutoSize = false;
            this._parentScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._parentScrollPanel.Controls.Add(this._tableLayoutPanel);
            // 
            // AcaExerciseSettingsView
            // 
            this.AutoScroll = true;
            this.Controls.Add(this._parentScrollPanel);
            this.Name = "AcaExerciseSettingsView";
            this.Size = new System.Drawing.Size(700, 670);
            this._priorsGroupBox.ResumeLayout(false);
            this._priorsGroupBox.PerformLayout();
            this._pairsGroupBox.ResumeLayout(false);
            this._pairsGroupBox.PerformLayout();
            this._calibrationsGroupBox.ResumeLayout(false);
            this._calibrationsGroupBox.PerformLayout();
            this._importancesGroupBox.ResumeLayout(false);
            this._importancesGroupBox.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._parentScrollPanel.ResumeLayout(false);
            this._parentScrollPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.CheckBox _randomizeLevelsInRatingsCheckBox;
        private System.Windows.Forms.CheckBox _randomizeAttributesInRatingsAndPairsCheckBox;
        private System.Windows.Forms.GroupBox _priorsGroupBox;
        private System.Windows.Forms.Button _restorePairsDefaultsButton;
        private System.Windows.Forms.CheckBox _randomizeAttributesInPairsCheckBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _maxAttributeInPairsTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _maxPairsQuestionsTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numPairsInEachStageTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numAttributesInFirstStageTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numAttributesInLastStageTextBox;
        private System.Windows.Forms.Label _maxAttributesInPairsLabel;
        private System.Windows.Forms.Label _maxPairQuestionsLabel;
        private System.Windows.Forms.Label _numAttributesInFirstStageLabel;
        private System.Windows.Forms.Label _numPairsInEachStageLabel;
        private System.Windows.Forms.Label _numAttributesInLastStageLabel;
        private System.Windows.Forms.GroupBox _pairsGroupBox;
        private System.Windows.Forms.Button _restoreCalibrationsDefaultsButton;
        private System.Windows.Forms.CheckBox _randomizeAttributesInCalibrationsCheckBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numCalibrationsTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numAttributesInCalibrationsTextBox;
        private System.Windows.Forms.Label _numCalibrationsLabel;
        private System.Windows.Forms.Label _numAttributesInCalibrationsLabel;
        private System.Windows.Forms.GroupBox _calibrationsGroupBox;
        private System.Windows.Forms.CheckBox _useAlternativeImportancesCheckBox;
        private System.Windows.Forms.RadioButton _useGroupMeansAsImportancesRadioButton;
        private System.Windows.Forms.RadioButton _setImportancesEqualRadioButton;
        private System.Windows.Forms.RadioButton _useImportancesFromQuestionRadioButton;
        private System.Windows.Forms.Button _specifyImportancesQuestionButton;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _minimumRespondentsForGroupMeansTextBox;
        private System.Windows.Forms.Label _respondentCountForGroupMeansLabel;
        private System.Windows.Forms.Button _importancesHelpButton;
        private System.Windows.Forms.GroupBox _importancesGroupBox;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Panel _parentScrollPanel;
    }
}
