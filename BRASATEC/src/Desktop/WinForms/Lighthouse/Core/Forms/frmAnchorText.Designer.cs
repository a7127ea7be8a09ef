#nullable disable
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class frmAnchorText
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button _cmdEditText_8;
		private System.Windows.Forms.Button _cmdEditText_7;
		private System.Windows.Forms.Button _cmdEditText_6;
		private System.Windows.Forms.Button _cmdEditText_5;
		private System.Windows.Forms.Button _cmdEditText_4;
		private System.Windows.Forms.Button _cmdEditText_3;
		private System.Windows.Forms.Button _cmdEditText_2;
		private System.Windows.Forms.Button _cmdEditText_1;
		private System.Windows.Forms.Button _cmdEditText_0;
		private System.Windows.Forms.ComboBox _cboAlign_0;
		private System.Windows.Forms.ComboBox _cboAlign_1;
		private System.Windows.Forms.ComboBox _cboAlign_2;
		private System.Windows.Forms.ComboBox _cboAlign_3;
		private System.Windows.Forms.ComboBox _cboAlign_4;
		private System.Windows.Forms.ComboBox _cboAlign_5;
		private System.Windows.Forms.ComboBox _cboAlign_6;
		private System.Windows.Forms.ComboBox _cboAlign_7;
		private System.Windows.Forms.ComboBox _cboAlign_8;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_0;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_1;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_2;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_3;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_4;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_5;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_6;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_7;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _txtAnchor_8;
		private System.Windows.Forms.Label _lblAnchor_0;
		private System.Windows.Forms.Label _lblAnchor_1;
		private System.Windows.Forms.Label _lblAnchor_2;
		private System.Windows.Forms.Label _lblAnchor_3;
		private System.Windows.Forms.Label _lblAnchor_4;
		private System.Windows.Forms.Label _lblAnchor_5;
		private System.Windows.Forms.Label _lblAnchor_6;
		private System.Windows.Forms.Label _lblAnchor_7;
		private System.Windows.Forms.Label _lblAnchor_8;
		private System.Windows.Forms.Label lblNumAnchors;
		private System.Windows.Forms.GroupBox fraAnchors;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.NumericUpDown updNumAnchors;
		private System.Windows.Forms.Label lblInstructions;

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document2 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document3 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document4 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document5 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document6 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document7 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document8 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document9 = new ActiproSoftware.SyntaxEditor.Document();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this._cmdEditText_8 = new System.Windows.Forms.Button();
			this._cmdEditText_7 = new System.Windows.Forms.Button();
			this._cmdEditText_6 = new System.Windows.Forms.Button();
			this._cmdEditText_5 = new System.Windows.Forms.Button();
			this._cmdEditText_4 = new System.Windows.Forms.Button();
			this._cmdEditText_3 = new System.Windows.Forms.Button();
			this._cmdEditText_2 = new System.Windows.Forms.Button();
			this._cmdEditText_1 = new System.Windows.Forms.Button();
			this._cmdEditText_0 = new System.Windows.Forms.Button();
			this.fraAnchors = new System.Windows.Forms.GroupBox();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.updNumAnchors = new System.Windows.Forms.NumericUpDown();
			this._cboAlign_0 = new System.Windows.Forms.ComboBox();
			this._cboAlign_1 = new System.Windows.Forms.ComboBox();
			this._cboAlign_2 = new System.Windows.Forms.ComboBox();
			this._cboAlign_3 = new System.Windows.Forms.ComboBox();
			this._cboAlign_4 = new System.Windows.Forms.ComboBox();
			this._cboAlign_5 = new System.Windows.Forms.ComboBox();
			this._cboAlign_6 = new System.Windows.Forms.ComboBox();
			this._cboAlign_7 = new System.Windows.Forms.ComboBox();
			this._cboAlign_8 = new System.Windows.Forms.ComboBox();
			this._txtAnchor_0 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_1 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_2 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_3 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_4 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_5 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_6 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_7 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._txtAnchor_8 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._lblAnchor_0 = new System.Windows.Forms.Label();
			this._lblAnchor_1 = new System.Windows.Forms.Label();
			this._lblAnchor_2 = new System.Windows.Forms.Label();
			this._lblAnchor_3 = new System.Windows.Forms.Label();
			this._lblAnchor_4 = new System.Windows.Forms.Label();
			this._lblAnchor_5 = new System.Windows.Forms.Label();
			this._lblAnchor_6 = new System.Windows.Forms.Label();
			this._lblAnchor_7 = new System.Windows.Forms.Label();
			this._lblAnchor_8 = new System.Windows.Forms.Label();
			this.lblNumAnchors = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.fraAnchors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updNumAnchors)).BeginInit();
			this.SuspendLayout();
			//
			// _cmdEditText_8
			//
			this._cmdEditText_8.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_8.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_8.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_8.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_8.Location = new System.Drawing.Point(560, 201);
			this._cmdEditText_8.Name = "_cmdEditText_8";
			this._cmdEditText_8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_8.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_8.TabIndex = 27;
			this._cmdEditText_8.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_8.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_8, "Edit Text");
			this._cmdEditText_8.UseVisualStyleBackColor = true;
			this._cmdEditText_8.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_7
			//
			this._cmdEditText_7.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_7.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_7.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_7.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_7.Location = new System.Drawing.Point(560, 153);
			this._cmdEditText_7.Name = "_cmdEditText_7";
			this._cmdEditText_7.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_7.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_7.TabIndex = 24;
			this._cmdEditText_7.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_7.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_7, "Edit Text");
			this._cmdEditText_7.UseVisualStyleBackColor = true;
			this._cmdEditText_7.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_6
			//
			this._cmdEditText_6.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_6.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_6.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_6.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_6.Location = new System.Drawing.Point(560, 105);
			this._cmdEditText_6.Name = "_cmdEditText_6";
			this._cmdEditText_6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_6.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_6.TabIndex = 21;
			this._cmdEditText_6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_6.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_6, "Edit Text");
			this._cmdEditText_6.UseVisualStyleBackColor = true;
			this._cmdEditText_6.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_5
			//
			this._cmdEditText_5.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_5.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_5.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_5.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_5.Location = new System.Drawing.Point(560, 57);
			this._cmdEditText_5.Name = "_cmdEditText_5";
			this._cmdEditText_5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_5.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_5.TabIndex = 18;
			this._cmdEditText_5.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_5, "Edit Text");
			this._cmdEditText_5.UseVisualStyleBackColor = true;
			this._cmdEditText_5.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_4
			//
			this._cmdEditText_4.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_4.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_4.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_4.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_4.Location = new System.Drawing.Point(256, 249);
			this._cmdEditText_4.Name = "_cmdEditText_4";
			this._cmdEditText_4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_4.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_4.TabIndex = 15;
			this._cmdEditText_4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_4, "Edit Text");
			this._cmdEditText_4.UseVisualStyleBackColor = true;
			this._cmdEditText_4.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_3
			//
			this._cmdEditText_3.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_3.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_3.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_3.Location = new System.Drawing.Point(256, 201);
			this._cmdEditText_3.Name = "_cmdEditText_3";
			this._cmdEditText_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_3.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_3.TabIndex = 12;
			this._cmdEditText_3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_3, "Edit Text");
			this._cmdEditText_3.UseVisualStyleBackColor = true;
			this._cmdEditText_3.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_2
			//
			this._cmdEditText_2.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_2.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_2.Location = new System.Drawing.Point(256, 153);
			this._cmdEditText_2.Name = "_cmdEditText_2";
			this._cmdEditText_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_2.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_2.TabIndex = 9;
			this._cmdEditText_2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_2, "Edit Text");
			this._cmdEditText_2.UseVisualStyleBackColor = true;
			this._cmdEditText_2.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_1
			//
			this._cmdEditText_1.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_1.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_1.Location = new System.Drawing.Point(256, 105);
			this._cmdEditText_1.Name = "_cmdEditText_1";
			this._cmdEditText_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_1.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_1.TabIndex = 6;
			this._cmdEditText_1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_1, "Edit Text");
			this._cmdEditText_1.UseVisualStyleBackColor = true;
			this._cmdEditText_1.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// _cmdEditText_0
			//
			this._cmdEditText_0.BackColor = System.Drawing.SystemColors.Control;
			this._cmdEditText_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._cmdEditText_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cmdEditText_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._cmdEditText_0.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this._cmdEditText_0.Location = new System.Drawing.Point(256, 58);
			this._cmdEditText_0.Name = "_cmdEditText_0";
			this._cmdEditText_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cmdEditText_0.Size = new System.Drawing.Size(33, 33);
			this._cmdEditText_0.TabIndex = 3;
			this._cmdEditText_0.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._cmdEditText_0.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this._cmdEditText_0, "Edit Text");
			this._cmdEditText_0.UseVisualStyleBackColor = true;
			this._cmdEditText_0.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// fraAnchors
			//
			this.fraAnchors.Controls.Add(this.lblInstructions);
			this.fraAnchors.Controls.Add(this.updNumAnchors);
			this.fraAnchors.Controls.Add(this._cmdEditText_8);
			this.fraAnchors.Controls.Add(this._cmdEditText_7);
			this.fraAnchors.Controls.Add(this._cmdEditText_6);
			this.fraAnchors.Controls.Add(this._cmdEditText_5);
			this.fraAnchors.Controls.Add(this._cmdEditText_4);
			this.fraAnchors.Controls.Add(this._cmdEditText_3);
			this.fraAnchors.Controls.Add(this._cmdEditText_2);
			this.fraAnchors.Controls.Add(this._cmdEditText_1);
			this.fraAnchors.Controls.Add(this._cmdEditText_0);
			this.fraAnchors.Controls.Add(this._cboAlign_0);
			this.fraAnchors.Controls.Add(this._cboAlign_1);
			this.fraAnchors.Controls.Add(this._cboAlign_2);
			this.fraAnchors.Controls.Add(this._cboAlign_3);
			this.fraAnchors.Controls.Add(this._cboAlign_4);
			this.fraAnchors.Controls.Add(this._cboAlign_5);
			this.fraAnchors.Controls.Add(this._cboAlign_6);
			this.fraAnchors.Controls.Add(this._cboAlign_7);
			this.fraAnchors.Controls.Add(this._cboAlign_8);
			this.fraAnchors.Controls.Add(this._txtAnchor_0);
			this.fraAnchors.Controls.Add(this._txtAnchor_1);
			this.fraAnchors.Controls.Add(this._txtAnchor_2);
			this.fraAnchors.Controls.Add(this._txtAnchor_3);
			this.fraAnchors.Controls.Add(this._txtAnchor_4);
			this.fraAnchors.Controls.Add(this._txtAnchor_5);
			this.fraAnchors.Controls.Add(this._txtAnchor_6);
			this.fraAnchors.Controls.Add(this._txtAnchor_7);
			this.fraAnchors.Controls.Add(this._txtAnchor_8);
			this.fraAnchors.Controls.Add(this._lblAnchor_0);
			this.fraAnchors.Controls.Add(this._lblAnchor_1);
			this.fraAnchors.Controls.Add(this._lblAnchor_2);
			this.fraAnchors.Controls.Add(this._lblAnchor_3);
			this.fraAnchors.Controls.Add(this._lblAnchor_4);
			this.fraAnchors.Controls.Add(this._lblAnchor_5);
			this.fraAnchors.Controls.Add(this._lblAnchor_6);
			this.fraAnchors.Controls.Add(this._lblAnchor_7);
			this.fraAnchors.Controls.Add(this._lblAnchor_8);
			this.fraAnchors.Controls.Add(this.lblNumAnchors);
			this.fraAnchors.Location = new System.Drawing.Point(8, 8);
			this.fraAnchors.Name = "fraAnchors";
			this.fraAnchors.Size = new System.Drawing.Size(601, 305);
			this.fraAnchors.TabIndex = 0;
			this.fraAnchors.TabStop = false;
			this.fraAnchors.Text = "Scale Settings";
			//
			// lblInstructions
			//
			this.lblInstructions.AutoSize = true;
			this.lblInstructions.Location = new System.Drawing.Point(178, 27);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(61, 13);
			this.lblInstructions.TabIndex = 2;
			this.lblInstructions.Text = "Instructions";
			//
			// updNumAnchors
			//
			this.updNumAnchors.Location = new System.Drawing.Point(140, 25);
			this.updNumAnchors.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
			this.updNumAnchors.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
			this.updNumAnchors.Name = "updNumAnchors";
			this.updNumAnchors.Size = new System.Drawing.Size(32, 20);
			this.updNumAnchors.TabIndex = 0;
			this.updNumAnchors.Value = new decimal(new int[] { 2, 0, 0, 0 });
			this.updNumAnchors.ValueChanged += new System.EventHandler(this.updNumAnchors_ValueChanged);
			//
			// _cboAlign_0
			//
			this._cboAlign_0.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_0.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_0.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_0.Location = new System.Drawing.Point(48, 64);
			this._cboAlign_0.Name = "_cboAlign_0";
			this._cboAlign_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_0.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_0.TabIndex = 1;
			//
			// _cboAlign_1
			//
			this._cboAlign_1.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_1.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_1.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_1.Location = new System.Drawing.Point(48, 111);
			this._cboAlign_1.Name = "_cboAlign_1";
			this._cboAlign_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_1.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_1.TabIndex = 4;
			//
			// _cboAlign_2
			//
			this._cboAlign_2.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_2.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_2.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_2.Location = new System.Drawing.Point(48, 159);
			this._cboAlign_2.Name = "_cboAlign_2";
			this._cboAlign_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_2.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_2.TabIndex = 7;
			//
			// _cboAlign_3
			//
			this._cboAlign_3.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_3.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_3.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_3.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_3.Location = new System.Drawing.Point(48, 207);
			this._cboAlign_3.Name = "_cboAlign_3";
			this._cboAlign_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_3.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_3.TabIndex = 10;
			//
			// _cboAlign_4
			//
			this._cboAlign_4.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_4.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_4.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_4.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_4.Location = new System.Drawing.Point(48, 255);
			this._cboAlign_4.Name = "_cboAlign_4";
			this._cboAlign_4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_4.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_4.TabIndex = 13;
			//
			// _cboAlign_5
			//
			this._cboAlign_5.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_5.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_5.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_5.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_5.Location = new System.Drawing.Point(352, 63);
			this._cboAlign_5.Name = "_cboAlign_5";
			this._cboAlign_5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_5.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_5.TabIndex = 16;
			//
			// _cboAlign_6
			//
			this._cboAlign_6.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_6.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_6.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_6.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_6.Location = new System.Drawing.Point(352, 111);
			this._cboAlign_6.Name = "_cboAlign_6";
			this._cboAlign_6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_6.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_6.TabIndex = 19;
			//
			// _cboAlign_7
			//
			this._cboAlign_7.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_7.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_7.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_7.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_7.Location = new System.Drawing.Point(352, 159);
			this._cboAlign_7.Name = "_cboAlign_7";
			this._cboAlign_7.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_7.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_7.TabIndex = 22;
			//
			// _cboAlign_8
			//
			this._cboAlign_8.BackColor = System.Drawing.SystemColors.Window;
			this._cboAlign_8.Cursor = System.Windows.Forms.Cursors.Default;
			this._cboAlign_8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboAlign_8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cboAlign_8.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cboAlign_8.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			this._cboAlign_8.Location = new System.Drawing.Point(352, 207);
			this._cboAlign_8.Name = "_cboAlign_8";
			this._cboAlign_8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cboAlign_8.Size = new System.Drawing.Size(65, 21);
			this._cboAlign_8.TabIndex = 25;
			//
			// _txtAnchor_0
			//
			this._txtAnchor_0.AcceptsTab = false;
			this._txtAnchor_0.BracketHighlightingInclusive = true;
			this._txtAnchor_0.BracketHighlightingVisible = true;
			document1.Multiline = false;
			this._txtAnchor_0.Document = document1;
			this._txtAnchor_0.HideSelection = true;
			this._txtAnchor_0.IndicatorMarginVisible = false;
			this._txtAnchor_0.Location = new System.Drawing.Point(120, 64);
			this._txtAnchor_0.Name = "_txtAnchor_0";
			this._txtAnchor_0.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_0.SelectionMarginWidth = 5;
			this._txtAnchor_0.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_0.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_0.TabIndex = 2;
			//
			// _txtAnchor_1
			//
			this._txtAnchor_1.AcceptsTab = false;
			this._txtAnchor_1.BracketHighlightingInclusive = true;
			this._txtAnchor_1.BracketHighlightingVisible = true;
			document2.Multiline = false;
			this._txtAnchor_1.Document = document2;
			this._txtAnchor_1.HideSelection = true;
			this._txtAnchor_1.IndicatorMarginVisible = false;
			this._txtAnchor_1.Location = new System.Drawing.Point(120, 112);
			this._txtAnchor_1.Name = "_txtAnchor_1";
			this._txtAnchor_1.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_1.SelectionMarginWidth = 5;
			this._txtAnchor_1.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_1.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_1.TabIndex = 5;
			//
			// _txtAnchor_2
			//
			this._txtAnchor_2.AcceptsTab = false;
			this._txtAnchor_2.BracketHighlightingInclusive = true;
			this._txtAnchor_2.BracketHighlightingVisible = true;
			document3.Multiline = false;
			this._txtAnchor_2.Document = document3;
			this._txtAnchor_2.HideSelection = true;
			this._txtAnchor_2.IndicatorMarginVisible = false;
			this._txtAnchor_2.Location = new System.Drawing.Point(120, 160);
			this._txtAnchor_2.Name = "_txtAnchor_2";
			this._txtAnchor_2.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_2.SelectionMarginWidth = 5;
			this._txtAnchor_2.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_2.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_2.TabIndex = 8;
			//
			// _txtAnchor_3
			//
			this._txtAnchor_3.AcceptsTab = false;
			this._txtAnchor_3.BracketHighlightingInclusive = true;
			this._txtAnchor_3.BracketHighlightingVisible = true;
			document4.Multiline = false;
			this._txtAnchor_3.Document = document4;
			this._txtAnchor_3.HideSelection = true;
			this._txtAnchor_3.IndicatorMarginVisible = false;
			this._txtAnchor_3.Location = new System.Drawing.Point(120, 208);
			this._txtAnchor_3.Name = "_txtAnchor_3";
			this._txtAnchor_3.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_3.SelectionMarginWidth = 5;
			this._txtAnchor_3.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_3.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_3.TabIndex = 11;
			//
			// _txtAnchor_4
			//
			this._txtAnchor_4.AcceptsTab = false;
			this._txtAnchor_4.BracketHighlightingInclusive = true;
			this._txtAnchor_4.BracketHighlightingVisible = true;
			document5.Multiline = false;
			this._txtAnchor_4.Document = document5;
			this._txtAnchor_4.HideSelection = true;
			this._txtAnchor_4.IndicatorMarginVisible = false;
			this._txtAnchor_4.Location = new System.Drawing.Point(120, 256);
			this._txtAnchor_4.Name = "_txtAnchor_4";
			this._txtAnchor_4.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_4.SelectionMarginWidth = 5;
			this._txtAnchor_4.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_4.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_4.TabIndex = 14;
			//
			// _txtAnchor_5
			//
			this._txtAnchor_5.AcceptsTab = false;
			this._txtAnchor_5.BracketHighlightingInclusive = true;
			this._txtAnchor_5.BracketHighlightingVisible = true;
			document6.Multiline = false;
			this._txtAnchor_5.Document = document6;
			this._txtAnchor_5.HideSelection = true;
			this._txtAnchor_5.IndicatorMarginVisible = false;
			this._txtAnchor_5.Location = new System.Drawing.Point(424, 64);
			this._txtAnchor_5.Name = "_txtAnchor_5";
			this._txtAnchor_5.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_5.SelectionMarginWidth = 5;
			this._txtAnchor_5.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_5.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_5.TabIndex = 17;
			//
			// _txtAnchor_6
			//
			this._txtAnchor_6.AcceptsTab = false;
			this._txtAnchor_6.BracketHighlightingInclusive = true;
			this._txtAnchor_6.BracketHighlightingVisible = true;
			document7.Multiline = false;
			this._txtAnchor_6.Document = document7;
			this._txtAnchor_6.HideSelection = true;
			this._txtAnchor_6.IndicatorMarginVisible = false;
			this._txtAnchor_6.Location = new System.Drawing.Point(424, 112);
			this._txtAnchor_6.Name = "_txtAnchor_6";
			this._txtAnchor_6.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_6.SelectionMarginWidth = 5;
			this._txtAnchor_6.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_6.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_6.TabIndex = 20;
			//
			// _txtAnchor_7
			//
			this._txtAnchor_7.AcceptsTab = false;
			this._txtAnchor_7.BracketHighlightingInclusive = true;
			this._txtAnchor_7.BracketHighlightingVisible = true;
			document8.Multiline = false;
			this._txtAnchor_7.Document = document8;
			this._txtAnchor_7.HideSelection = true;
			this._txtAnchor_7.IndicatorMarginVisible = false;
			this._txtAnchor_7.Location = new System.Drawing.Point(424, 160);
			this._txtAnchor_7.Name = "_txtAnchor_7";
			this._txtAnchor_7.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_7.SelectionMarginWidth = 5;
			this._txtAnchor_7.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_7.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_7.TabIndex = 23;
			//
			// _txtAnchor_8
			//
			this._txtAnchor_8.AcceptsTab = false;
			this._txtAnchor_8.BracketHighlightingInclusive = true;
			this._txtAnchor_8.BracketHighlightingVisible = true;
			document9.Multiline = false;
			this._txtAnchor_8.Document = document9;
			this._txtAnchor_8.HideSelection = true;
			this._txtAnchor_8.IndicatorMarginVisible = false;
			this._txtAnchor_8.Location = new System.Drawing.Point(424, 208);
			this._txtAnchor_8.Name = "_txtAnchor_8";
			this._txtAnchor_8.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.ForcedVertical;
			this._txtAnchor_8.SelectionMarginWidth = 5;
			this._txtAnchor_8.Size = new System.Drawing.Size(129, 22);
			this._txtAnchor_8.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._txtAnchor_8.TabIndex = 26;
			//
			// _lblAnchor_0
			//
			this._lblAnchor_0.AutoSize = true;
			this._lblAnchor_0.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_0.Location = new System.Drawing.Point(7, 68);
			this._lblAnchor_0.Name = "_lblAnchor_0";
			this._lblAnchor_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_0.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_0.TabIndex = 3;
			this._lblAnchor_0.Text = "Label 1";
			//
			// _lblAnchor_1
			//
			this._lblAnchor_1.AutoSize = true;
			this._lblAnchor_1.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_1.Location = new System.Drawing.Point(7, 115);
			this._lblAnchor_1.Name = "_lblAnchor_1";
			this._lblAnchor_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_1.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_1.TabIndex = 7;
			this._lblAnchor_1.Text = "Label 2";
			//
			// _lblAnchor_2
			//
			this._lblAnchor_2.AutoSize = true;
			this._lblAnchor_2.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_2.Location = new System.Drawing.Point(7, 163);
			this._lblAnchor_2.Name = "_lblAnchor_2";
			this._lblAnchor_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_2.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_2.TabIndex = 11;
			this._lblAnchor_2.Text = "Label 3";
			//
			// _lblAnchor_3
			//
			this._lblAnchor_3.AutoSize = true;
			this._lblAnchor_3.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_3.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_3.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_3.Location = new System.Drawing.Point(7, 211);
			this._lblAnchor_3.Name = "_lblAnchor_3";
			this._lblAnchor_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_3.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_3.TabIndex = 15;
			this._lblAnchor_3.Text = "Label 4";
			//
			// _lblAnchor_4
			//
			this._lblAnchor_4.AutoSize = true;
			this._lblAnchor_4.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_4.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_4.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_4.Location = new System.Drawing.Point(7, 259);
			this._lblAnchor_4.Name = "_lblAnchor_4";
			this._lblAnchor_4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_4.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_4.TabIndex = 19;
			this._lblAnchor_4.Text = "Label 5";
			//
			// _lblAnchor_5
			//
			this._lblAnchor_5.AutoSize = true;
			this._lblAnchor_5.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_5.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_5.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_5.Location = new System.Drawing.Point(311, 67);
			this._lblAnchor_5.Name = "_lblAnchor_5";
			this._lblAnchor_5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_5.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_5.TabIndex = 23;
			this._lblAnchor_5.Text = "Label 6";
			//
			// _lblAnchor_6
			//
			this._lblAnchor_6.AutoSize = true;
			this._lblAnchor_6.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_6.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_6.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_6.Location = new System.Drawing.Point(311, 115);
			this._lblAnchor_6.Name = "_lblAnchor_6";
			this._lblAnchor_6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_6.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_6.TabIndex = 27;
			this._lblAnchor_6.Text = "Label 7";
			//
			// _lblAnchor_7
			//
			this._lblAnchor_7.AutoSize = true;
			this._lblAnchor_7.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_7.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_7.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_7.Location = new System.Drawing.Point(311, 163);
			this._lblAnchor_7.Name = "_lblAnchor_7";
			this._lblAnchor_7.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_7.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_7.TabIndex = 31;
			this._lblAnchor_7.Text = "Label 8";
			//
			// _lblAnchor_8
			//
			this._lblAnchor_8.AutoSize = true;
			this._lblAnchor_8.BackColor = System.Drawing.SystemColors.Control;
			this._lblAnchor_8.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblAnchor_8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblAnchor_8.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblAnchor_8.Location = new System.Drawing.Point(311, 211);
			this._lblAnchor_8.Name = "_lblAnchor_8";
			this._lblAnchor_8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblAnchor_8.Size = new System.Drawing.Size(42, 13);
			this._lblAnchor_8.TabIndex = 35;
			this._lblAnchor_8.Text = "Label 9";
			//
			// lblNumAnchors
			//
			this.lblNumAnchors.AutoSize = true;
			this.lblNumAnchors.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumAnchors.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumAnchors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumAnchors.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumAnchors.Location = new System.Drawing.Point(16, 27);
			this.lblNumAnchors.Name = "lblNumAnchors";
			this.lblNumAnchors.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumAnchors.Size = new System.Drawing.Size(118, 13);
			this.lblNumAnchors.TabIndex = 0;
			this.lblNumAnchors.Text = "Number of Scale Points";
			this.lblNumAnchors.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// cmdCancel
			//
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(520, 328);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			// cmdOK
			//
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(416, 328);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "&OK";
			this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			// frmAnchorText
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(618, 368);
			this.ControlBox = false;
			this.Controls.Add(this.fraAnchors);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmAnchorText";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scale Text";
			this.Load += new System.EventHandler(this.frmAnchorText_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmAnchorText_HelpRequested);
			this.fraAnchors.ResumeLayout(false);
			this.fraAnchors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updNumAnchors)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
