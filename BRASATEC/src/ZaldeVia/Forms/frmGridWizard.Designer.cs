using BRASATEC.ZaldeVia.Components;

namespace BRASATEC.ZaldeVia.Forms
{
	partial class frmGridWizard
	{
		//NOTE: The following procedure is required by the Win Form Designer
		//It can be modified using the Win Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager gridFormResources = new System.ComponentModel.ComponentResourceManager(typeof(frmGRIDForm));
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGridWizard));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdFinish = new System.Windows.Forms.Button();
			this.cmdNext = new System.Windows.Forms.Button();
			this.cmdBack = new System.Windows.Forms.Button();
			this.fraWizard = new System.Windows.Forms.GroupBox();
			this._lblWizardStep_0 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this._lblWizardStep_1 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this._lblWizardStep_2 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this._lblWizardStep_3 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this._lblWizardStep_4 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this._lblWizardStep_5 = new BRASATEC.ZaldeVia.Components.TransparentLabel(this.components);
			this.imgWizardSteps = new System.Windows.Forms.PictureBox();
			this._fraWizardStep_4 = new System.Windows.Forms.GroupBox();
			this.fpColLabels = new System.Windows.Forms.DataGridView();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fpRowLabels = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.txtQuestionHeader = new System.Windows.Forms.TextBox();
			this.lblRowLabels = new System.Windows.Forms.Label();
			this.lblQuestionHeader = new System.Windows.Forms.Label();
			this.lblColLabels = new System.Windows.Forms.Label();
			this._lblWizardInstructions_4 = new System.Windows.Forms.Label();
			this._fraWizardStep_3 = new System.Windows.Forms.GroupBox();
			this.cboGridType = new System.Windows.Forms.ComboBox();
			this.lblGridType = new System.Windows.Forms.Label();
			this._lblWizardInstructions_3 = new System.Windows.Forms.Label();
			this._fraWizardStep_1 = new System.Windows.Forms.GroupBox();
			this.picRowDirection = new System.Windows.Forms.PictureBox();
			this.picColDirection = new System.Windows.Forms.PictureBox();
			this.cboQuestDirection = new System.Windows.Forms.ComboBox();
			this._lblWizardInstructions_1 = new System.Windows.Forms.Label();
			this._fraWizardStep_2 = new System.Windows.Forms.GroupBox();
			this.ctrlNumCols = new System.Windows.Forms.NumericUpDown();
			this.ctrlNumRows = new System.Windows.Forms.NumericUpDown();
			this.lblNumCols = new System.Windows.Forms.Label();
			this.lblNumRows = new System.Windows.Forms.Label();
			this._lblWizardInstructions_2 = new System.Windows.Forms.Label();
			this._fraWizardStep_0 = new System.Windows.Forms.GroupBox();
			this._lblWizardInstructions_0 = new System.Windows.Forms.Label();
			this._fraWizardStep_5 = new System.Windows.Forms.GroupBox();
			this._lblWizardInstructions_5 = new System.Windows.Forms.Label();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fraWizard.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgWizardSteps)).BeginInit();
			this._fraWizardStep_4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpColLabels)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpRowLabels)).BeginInit();
			this._fraWizardStep_3.SuspendLayout();
			this._fraWizardStep_1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRowDirection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picColDirection)).BeginInit();
			this._fraWizardStep_2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlNumCols)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlNumRows)).BeginInit();
			this._fraWizardStep_0.SuspendLayout();
			this._fraWizardStep_5.SuspendLayout();
			this.SuspendLayout();
			//
			//cmdPreview
			//
			this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPreview.Location = new System.Drawing.Point(112, 352);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPreview.Size = new System.Drawing.Size(89, 25);
			this.cmdPreview.TabIndex = 6;
			this.cmdPreview.Text = "&Preview";
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
			//
			//cmdCancel
			//
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(224, 352);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//cmdFinish
			//
			this.cmdFinish.BackColor = System.Drawing.SystemColors.Control;
			this.cmdFinish.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdFinish.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdFinish.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdFinish.Location = new System.Drawing.Point(544, 352);
			this.cmdFinish.Name = "cmdFinish";
			this.cmdFinish.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdFinish.Size = new System.Drawing.Size(89, 25);
			this.cmdFinish.TabIndex = 10;
			this.cmdFinish.Text = "&Finish";
			this.cmdFinish.UseVisualStyleBackColor = true;
			this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
			//
			//cmdNext
			//
			this.cmdNext.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNext.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdNext.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdNext.Location = new System.Drawing.Point(432, 352);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdNext.Size = new System.Drawing.Size(89, 25);
			this.cmdNext.TabIndex = 9;
			this.cmdNext.Text = "Next >";
			this.cmdNext.UseVisualStyleBackColor = true;
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			//
			//cmdBack
			//
			this.cmdBack.BackColor = System.Drawing.SystemColors.Control;
			this.cmdBack.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdBack.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdBack.Location = new System.Drawing.Point(336, 352);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdBack.Size = new System.Drawing.Size(89, 25);
			this.cmdBack.TabIndex = 8;
			this.cmdBack.Text = "< Back";
			this.cmdBack.UseVisualStyleBackColor = true;
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			//
			//fraWizard
			//
			this.fraWizard.Controls.Add(this._lblWizardStep_0);
			this.fraWizard.Controls.Add(this._lblWizardStep_1);
			this.fraWizard.Controls.Add(this._lblWizardStep_2);
			this.fraWizard.Controls.Add(this._lblWizardStep_3);
			this.fraWizard.Controls.Add(this._lblWizardStep_4);
			this.fraWizard.Controls.Add(this._lblWizardStep_5);
			this.fraWizard.Controls.Add(this.imgWizardSteps);
			this.fraWizard.Controls.Add(this._fraWizardStep_4);
			this.fraWizard.Controls.Add(this._fraWizardStep_3);
			this.fraWizard.Controls.Add(this._fraWizardStep_1);
			this.fraWizard.Controls.Add(this._fraWizardStep_2);
			this.fraWizard.Controls.Add(this._fraWizardStep_0);
			this.fraWizard.Controls.Add(this._fraWizardStep_5);
			this.fraWizard.Location = new System.Drawing.Point(16, 8);
			this.fraWizard.Name = "fraWizard";
			this.fraWizard.Size = new System.Drawing.Size(617, 325);
			this.fraWizard.TabIndex = 0;
			this.fraWizard.TabStop = false;
			//
			//_lblWizardStep_0
			//
			this._lblWizardStep_0.AutoSize = true;
			this._lblWizardStep_0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_0.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_0.Location = new System.Drawing.Point(8, 24);
			this._lblWizardStep_0.Name = "_lblWizardStep_0";
			this._lblWizardStep_0.Size = new System.Drawing.Size(30, 14);
			this._lblWizardStep_0.TabIndex = 0;
			this._lblWizardStep_0.Text = "Start";
			//
			//_lblWizardStep_1
			//
			this._lblWizardStep_1.AutoSize = true;
			this._lblWizardStep_1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_1.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_1.Location = new System.Drawing.Point(16, 48);
			this._lblWizardStep_1.Name = "_lblWizardStep_1";
			this._lblWizardStep_1.Size = new System.Drawing.Size(102, 14);
			this._lblWizardStep_1.TabIndex = 1;
			this._lblWizardStep_1.Text = "- Question Direction";
			//
			//_lblWizardStep_2
			//
			this._lblWizardStep_2.AutoSize = true;
			this._lblWizardStep_2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_2.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_2.Location = new System.Drawing.Point(16, 72);
			this._lblWizardStep_2.Name = "_lblWizardStep_2";
			this._lblWizardStep_2.Size = new System.Drawing.Size(58, 14);
			this._lblWizardStep_2.TabIndex = 2;
			this._lblWizardStep_2.Text = "- Grid Size";
			//
			//_lblWizardStep_3
			//
			this._lblWizardStep_3.AutoSize = true;
			this._lblWizardStep_3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_3.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_3.Location = new System.Drawing.Point(16, 96);
			this._lblWizardStep_3.Name = "_lblWizardStep_3";
			this._lblWizardStep_3.Size = new System.Drawing.Size(60, 14);
			this._lblWizardStep_3.TabIndex = 3;
			this._lblWizardStep_3.Text = "- Grid Type";
			//
			//_lblWizardStep_4
			//
			this._lblWizardStep_4.AutoSize = true;
			this._lblWizardStep_4.BackColor = System.Drawing.Color.Transparent;
			this._lblWizardStep_4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_4.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_4.Location = new System.Drawing.Point(16, 120);
			this._lblWizardStep_4.Name = "_lblWizardStep_4";
			this._lblWizardStep_4.Size = new System.Drawing.Size(69, 14);
			this._lblWizardStep_4.TabIndex = 4;
			this._lblWizardStep_4.Text = "- Grid Labels";
			//
			//_lblWizardStep_5
			//
			this._lblWizardStep_5.AutoSize = true;
			this._lblWizardStep_5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardStep_5.ForeColor = System.Drawing.Color.AliceBlue;
			this._lblWizardStep_5.Location = new System.Drawing.Point(8, 144);
			this._lblWizardStep_5.Name = "_lblWizardStep_5";
			this._lblWizardStep_5.Size = new System.Drawing.Size(35, 14);
			this._lblWizardStep_5.TabIndex = 5;
			this._lblWizardStep_5.Text = "Finish";
			//
			//imgWizardSteps
			//
			this.imgWizardSteps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
			this.imgWizardSteps.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgWizardSteps.Location = new System.Drawing.Point(2, 8);
			this.imgWizardSteps.Name = "imgWizardSteps";
			this.imgWizardSteps.Size = new System.Drawing.Size(165, 315);
			this.imgWizardSteps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgWizardSteps.TabIndex = 33;
			this.imgWizardSteps.TabStop = false;
			//
			//_fraWizardStep_4
			//
			this._fraWizardStep_4.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_4.Controls.Add(this.fpColLabels);
			this._fraWizardStep_4.Controls.Add(this.fpRowLabels);
			this._fraWizardStep_4.Controls.Add(this.txtQuestionHeader);
			this._fraWizardStep_4.Controls.Add(this.lblRowLabels);
			this._fraWizardStep_4.Controls.Add(this.lblQuestionHeader);
			this._fraWizardStep_4.Controls.Add(this.lblColLabels);
			this._fraWizardStep_4.Controls.Add(this._lblWizardInstructions_4);
			this._fraWizardStep_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_4.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_4.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_4.Name = "_fraWizardStep_4";
			this._fraWizardStep_4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_4.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_4.TabIndex = 3;
			this._fraWizardStep_4.TabStop = false;
			this._fraWizardStep_4.Text = "Grid Labels";
			//
			//fpColLabels
			//
			this.fpColLabels.AllowUserToAddRows = false;
			this.fpColLabels.AllowUserToDeleteRows = false;
			this.fpColLabels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.fpColLabels.ColumnHeadersVisible = false;
			this.fpColLabels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
					this.Column2});
			this.fpColLabels.Location = new System.Drawing.Point(224, 137);
			this.fpColLabels.Name = "fpColLabels";
			this.fpColLabels.RowHeadersWidth = 64;
			this.fpColLabels.Size = new System.Drawing.Size(189, 137);
			this.fpColLabels.TabIndex = 6;
			//
			//Column2
			//
			this.Column2.HeaderText = "Column2";
			this.Column2.Name = "Column2";
			this.Column2.Width = 123;
			//
			//fpRowLabels
			//
			this.fpRowLabels.AllowUserToAddRows = false;
			this.fpRowLabels.AllowUserToDeleteRows = false;
			this.fpRowLabels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.fpRowLabels.ColumnHeadersVisible = false;
			this.fpRowLabels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
					this.Column1});
			this.fpRowLabels.Location = new System.Drawing.Point(16, 136);
			this.fpRowLabels.Name = "fpRowLabels";
			this.fpRowLabels.RowHeadersWidth = 64;
			this.fpRowLabels.Size = new System.Drawing.Size(189, 137);
			this.fpRowLabels.TabIndex = 4;
			//
			//Column1
			//
			this.Column1.HeaderText = "Column1";
			this.Column1.Name = "Column1";
			this.Column1.Width = 123;
			//
			//txtQuestionHeader
			//
			this.txtQuestionHeader.Location = new System.Drawing.Point(16, 80);
			this.txtQuestionHeader.Multiline = true;
			this.txtQuestionHeader.Name = "txtQuestionHeader";
			this.txtQuestionHeader.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtQuestionHeader.Size = new System.Drawing.Size(393, 34);
			this.txtQuestionHeader.TabIndex = 2;
			//
			//lblRowLabels
			//
			this.lblRowLabels.BackColor = System.Drawing.SystemColors.Control;
			this.lblRowLabels.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRowLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRowLabels.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRowLabels.Location = new System.Drawing.Point(16, 120);
			this.lblRowLabels.Name = "lblRowLabels";
			this.lblRowLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRowLabels.Size = new System.Drawing.Size(193, 17);
			this.lblRowLabels.TabIndex = 3;
			this.lblRowLabels.Text = "Row Labels";
			this.lblRowLabels.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			//lblQuestionHeader
			//
			this.lblQuestionHeader.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestionHeader.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestionHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestionHeader.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestionHeader.Location = new System.Drawing.Point(16, 64);
			this.lblQuestionHeader.Name = "lblQuestionHeader";
			this.lblQuestionHeader.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestionHeader.Size = new System.Drawing.Size(137, 17);
			this.lblQuestionHeader.TabIndex = 1;
			this.lblQuestionHeader.Text = "Question Header:";
			//
			//lblColLabels
			//
			this.lblColLabels.BackColor = System.Drawing.SystemColors.Control;
			this.lblColLabels.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblColLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblColLabels.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblColLabels.Location = new System.Drawing.Point(220, 120);
			this.lblColLabels.Name = "lblColLabels";
			this.lblColLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblColLabels.Size = new System.Drawing.Size(193, 17);
			this.lblColLabels.TabIndex = 5;
			this.lblColLabels.Text = "Column Labels";
			this.lblColLabels.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			//_lblWizardInstructions_4
			//
			this._lblWizardInstructions_4.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_4.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_4.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_4.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_4.Name = "_lblWizardInstructions_4";
			this._lblWizardInstructions_4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_4.Size = new System.Drawing.Size(393, 29);
			this._lblWizardInstructions_4.TabIndex = 0;
			this._lblWizardInstructions_4.Text = "You may specify row labels, column labels, and a question header here, or you may" +
				" leave the defaults.";
			//
			//_fraWizardStep_3
			//
			this._fraWizardStep_3.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_3.Controls.Add(this.cboGridType);
			this._fraWizardStep_3.Controls.Add(this.lblGridType);
			this._fraWizardStep_3.Controls.Add(this._lblWizardInstructions_3);
			this._fraWizardStep_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_3.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_3.Name = "_fraWizardStep_3";
			this._fraWizardStep_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_3.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_3.TabIndex = 2;
			this._fraWizardStep_3.TabStop = false;
			this._fraWizardStep_3.Text = "Grid Type";
			//
			//cboGridType
			//
			this.cboGridType.BackColor = System.Drawing.SystemColors.Window;
			this.cboGridType.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboGridType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGridType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboGridType.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboGridType.Items.AddRange(new object[] {
					"Radio Buttons",
					"Check Boxes",
					"Dropdowns",
					"Numeric Input Boxes",
					"Open-end Input Boxes (Single Line)",
					"Open-end Input Boxes (Multi-Line)",
					"Constant Sum",
					"Ranking (Numeric Input Boxes)",
					"Ranking (Dropdowns)"});
			this.cboGridType.Location = new System.Drawing.Point(112, 96);
			this.cboGridType.Name = "cboGridType";
			this.cboGridType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboGridType.Size = new System.Drawing.Size(233, 21);
			this.cboGridType.TabIndex = 2;
			//
			//lblGridType
			//
			this.lblGridType.BackColor = System.Drawing.SystemColors.Control;
			this.lblGridType.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblGridType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGridType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblGridType.Location = new System.Drawing.Point(32, 100);
			this.lblGridType.Name = "lblGridType";
			this.lblGridType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblGridType.Size = new System.Drawing.Size(73, 17);
			this.lblGridType.TabIndex = 1;
			this.lblGridType.Text = "Grid Type:";
			this.lblGridType.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//_lblWizardInstructions_3
			//
			this._lblWizardInstructions_3.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_3.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_3.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_3.Name = "_lblWizardInstructions_3";
			this._lblWizardInstructions_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_3.Size = new System.Drawing.Size(393, 33);
			this._lblWizardInstructions_3.TabIndex = 0;
			this._lblWizardInstructions_3.Text = "Now specify the type of Input control you would like to have in each of the cells" +
				" of your grid question.";
			//
			//_fraWizardStep_1
			//
			this._fraWizardStep_1.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_1.Controls.Add(this.picRowDirection);
			this._fraWizardStep_1.Controls.Add(this.picColDirection);
			this._fraWizardStep_1.Controls.Add(this.cboQuestDirection);
			this._fraWizardStep_1.Controls.Add(this._lblWizardInstructions_1);
			this._fraWizardStep_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_1.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_1.Name = "_fraWizardStep_1";
			this._fraWizardStep_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_1.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_1.TabIndex = 5;
			this._fraWizardStep_1.TabStop = false;
			this._fraWizardStep_1.Text = "Question Direction";
			//
			//picRowDirection
			//
			this.picRowDirection.BackColor = System.Drawing.SystemColors.Control;
			this.picRowDirection.Cursor = System.Windows.Forms.Cursors.Default;
			this.picRowDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.picRowDirection.Image = ((System.Drawing.Image)(gridFormResources.GetObject("picRowDirection.Image")));
			this.picRowDirection.Location = new System.Drawing.Point(88, 136);
			this.picRowDirection.Name = "picRowDirection";
			this.picRowDirection.Size = new System.Drawing.Size(244, 105);
			this.picRowDirection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picRowDirection.TabIndex = 12;
			this.picRowDirection.TabStop = false;
			this.picRowDirection.Visible = false;
			//
			//picColDirection
			//
			this.picColDirection.BackColor = System.Drawing.SystemColors.Control;
			this.picColDirection.Cursor = System.Windows.Forms.Cursors.Default;
			this.picColDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.picColDirection.Image = ((System.Drawing.Image)(gridFormResources.GetObject("picColDirection.Image")));
			this.picColDirection.Location = new System.Drawing.Point(88, 136);
			this.picColDirection.Name = "picColDirection";
			this.picColDirection.Size = new System.Drawing.Size(243, 112);
			this.picColDirection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picColDirection.TabIndex = 13;
			this.picColDirection.TabStop = false;
			this.picColDirection.Visible = false;
			//
			//cboQuestDirection
			//
			this.cboQuestDirection.BackColor = System.Drawing.SystemColors.Window;
			this.cboQuestDirection.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboQuestDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboQuestDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboQuestDirection.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboQuestDirection.Items.AddRange(new object[] {
					"Rows",
					"Columns"});
			this.cboQuestDirection.Location = new System.Drawing.Point(153, 96);
			this.cboQuestDirection.Name = "cboQuestDirection";
			this.cboQuestDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboQuestDirection.Size = new System.Drawing.Size(113, 21);
			this.cboQuestDirection.TabIndex = 1;
			this.cboQuestDirection.SelectedIndexChanged += new System.EventHandler(this.cboQuestDirection_SelectedIndexChanged);
			//
			//_lblWizardInstructions_1
			//
			this._lblWizardInstructions_1.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_1.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_1.Name = "_lblWizardInstructions_1";
			this._lblWizardInstructions_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_1.Size = new System.Drawing.Size(393, 81);
			this._lblWizardInstructions_1.TabIndex = 0;
			this._lblWizardInstructions_1.Text = resources.GetString("_lblWizardInstructions_1.Text");
			//
			//_fraWizardStep_2
			//
			this._fraWizardStep_2.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_2.Controls.Add(this.ctrlNumCols);
			this._fraWizardStep_2.Controls.Add(this.ctrlNumRows);
			this._fraWizardStep_2.Controls.Add(this.lblNumCols);
			this._fraWizardStep_2.Controls.Add(this.lblNumRows);
			this._fraWizardStep_2.Controls.Add(this._lblWizardInstructions_2);
			this._fraWizardStep_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_2.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_2.Name = "_fraWizardStep_2";
			this._fraWizardStep_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_2.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_2.TabIndex = 4;
			this._fraWizardStep_2.TabStop = false;
			this._fraWizardStep_2.Text = "Grid Size";
			//
			//ctrlNumCols
			//
			this.ctrlNumCols.Location = new System.Drawing.Point(224, 152);
			this.ctrlNumCols.Maximum = new decimal(new int[] {
					9999,
					0,
					0,
					0});
			this.ctrlNumCols.Minimum = new decimal(new int[] {
					1,
					0,
					0,
					0});
			this.ctrlNumCols.Name = "ctrlNumCols";
			this.ctrlNumCols.Size = new System.Drawing.Size(65, 20);
			this.ctrlNumCols.TabIndex = 4;
			this.ctrlNumCols.Value = new decimal(new int[] {
					1,
					0,
					0,
					0});
			//
			//ctrlNumRows
			//
			this.ctrlNumRows.Location = new System.Drawing.Point(224, 120);
			this.ctrlNumRows.Maximum = new decimal(new int[] {
					9999,
					0,
					0,
					0});
			this.ctrlNumRows.Minimum = new decimal(new int[] {
					1,
					0,
					0,
					0});
			this.ctrlNumRows.Name = "ctrlNumRows";
			this.ctrlNumRows.Size = new System.Drawing.Size(65, 20);
			this.ctrlNumRows.TabIndex = 2;
			this.ctrlNumRows.Value = new decimal(new int[] {
					1,
					0,
					0,
					0});
			//
			//lblNumCols
			//
			this.lblNumCols.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumCols.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumCols.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumCols.Location = new System.Drawing.Point(104, 154);
			this.lblNumCols.Name = "lblNumCols";
			this.lblNumCols.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumCols.Size = new System.Drawing.Size(113, 17);
			this.lblNumCols.TabIndex = 3;
			this.lblNumCols.Text = "Number of Columns:";
			this.lblNumCols.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblNumRows
			//
			this.lblNumRows.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumRows.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumRows.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumRows.Location = new System.Drawing.Point(104, 122);
			this.lblNumRows.Name = "lblNumRows";
			this.lblNumRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumRows.Size = new System.Drawing.Size(113, 17);
			this.lblNumRows.TabIndex = 1;
			this.lblNumRows.Text = "Number of Rows:";
			this.lblNumRows.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//_lblWizardInstructions_2
			//
			this._lblWizardInstructions_2.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_2.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_2.Name = "_lblWizardInstructions_2";
			this._lblWizardInstructions_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_2.Size = new System.Drawing.Size(393, 57);
			this._lblWizardInstructions_2.TabIndex = 0;
			this._lblWizardInstructions_2.Text = "Enter the number of rows and columns you would like to have in this grid question" +
				".  (Do not count the column that will contain the row labels or the row that will" +
				" contain the column labels.)";
			//
			//_fraWizardStep_0
			//
			this._fraWizardStep_0.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_0.Controls.Add(this._lblWizardInstructions_0);
			this._fraWizardStep_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_0.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_0.Name = "_fraWizardStep_0";
			this._fraWizardStep_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_0.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_0.TabIndex = 1;
			this._fraWizardStep_0.TabStop = false;
			this._fraWizardStep_0.Text = "Start";
			//
			//_lblWizardInstructions_0
			//
			this._lblWizardInstructions_0.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_0.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_0.Name = "_lblWizardInstructions_0";
			this._lblWizardInstructions_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_0.Size = new System.Drawing.Size(393, 65);
			this._lblWizardInstructions_0.TabIndex = 0;
			this._lblWizardInstructions_0.Text = resources.GetString("_lblWizardInstructions_0.Text");
			//
			//_fraWizardStep_5
			//
			this._fraWizardStep_5.BackColor = System.Drawing.SystemColors.Control;
			this._fraWizardStep_5.Controls.Add(this._lblWizardInstructions_5);
			this._fraWizardStep_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._fraWizardStep_5.ForeColor = System.Drawing.SystemColors.ControlText;
			this._fraWizardStep_5.Location = new System.Drawing.Point(180, 16);
			this._fraWizardStep_5.Name = "_fraWizardStep_5";
			this._fraWizardStep_5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._fraWizardStep_5.Size = new System.Drawing.Size(425, 289);
			this._fraWizardStep_5.TabIndex = 0;
			this._fraWizardStep_5.TabStop = false;
			this._fraWizardStep_5.Text = "Finish";
			//
			//_lblWizardInstructions_5
			//
			this._lblWizardInstructions_5.BackColor = System.Drawing.SystemColors.Control;
			this._lblWizardInstructions_5.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblWizardInstructions_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblWizardInstructions_5.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWizardInstructions_5.Location = new System.Drawing.Point(16, 24);
			this._lblWizardInstructions_5.Name = "_lblWizardInstructions_5";
			this._lblWizardInstructions_5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblWizardInstructions_5.Size = new System.Drawing.Size(393, 105);
			this._lblWizardInstructions_5.TabIndex = 0;
			this._lblWizardInstructions_5.Text = "Finished";
			//
			//dataGridViewTextBoxColumn1
			//
			this.dataGridViewTextBoxColumn1.HeaderText = "Column2";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.Width = 123;
			//
			//dataGridViewTextBoxColumn2
			//
			this.dataGridViewTextBoxColumn2.HeaderText = "Column1";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.Width = 123;
			//
			//frmGridWizard
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(646, 388);
			this.ControlBox = false;
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdFinish);
			this.Controls.Add(this.cmdNext);
			this.Controls.Add(this.cmdBack);
			this.Controls.Add(this.fraWizard);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmGridWizard";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Grid Wizard";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGridWizard_FormClosed);
			this.Load += new System.EventHandler(this.frmGridWizard_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmGridWizard_HelpRequested);
			this.fraWizard.ResumeLayout(false);
			this.fraWizard.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgWizardSteps)).EndInit();
			this._fraWizardStep_4.ResumeLayout(false);
			this._fraWizardStep_4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpColLabels)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpRowLabels)).EndInit();
			this._fraWizardStep_3.ResumeLayout(false);
			this._fraWizardStep_1.ResumeLayout(false);
			this._fraWizardStep_1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRowDirection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picColDirection)).EndInit();
			this._fraWizardStep_2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctrlNumCols)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlNumRows)).EndInit();
			this._fraWizardStep_0.ResumeLayout(false);
			this._fraWizardStep_5.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
