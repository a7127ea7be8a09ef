namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class AnchorTextForm
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolTip _toolTip;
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
        private System.Windows.Forms.Label _anchorCountLabel;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.NumericUpDown _anchorCountNumericUpDown;
        private System.Windows.Forms.Label _instructionsLabel;
        private System.Windows.Forms.TableLayoutPanel _anchorsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _headerFlowLayoutPanel;

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support.</summary>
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
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._cmdEditText_8 = new System.Windows.Forms.Button();
            this._cmdEditText_7 = new System.Windows.Forms.Button();
            this._cmdEditText_6 = new System.Windows.Forms.Button();
            this._cmdEditText_5 = new System.Windows.Forms.Button();
            this._cmdEditText_4 = new System.Windows.Forms.Button();
            this._cmdEditText_3 = new System.Windows.Forms.Button();
            this._cmdEditText_2 = new System.Windows.Forms.Button();
            this._cmdEditText_1 = new System.Windows.Forms.Button();
            this._cmdEditText_0 = new System.Windows.Forms.Button();
            this._instructionsLabel = new System.Windows.Forms.Label();
            this._anchorCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._anchorCountLabel = new System.Windows.Forms.Label();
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
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._anchorsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._headerFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)this._anchorCountNumericUpDown).BeginInit();
            this._anchorsTableLayoutPanel.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._headerFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cmdEditText_8
            // 
            this._cmdEditText_8.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_8.Location = new System.Drawing.Point(542, 315);
            this._cmdEditText_8.Name = "_cmdEditText_8";
            this._cmdEditText_8.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_8.TabIndex = 35;
            this._toolTip.SetToolTip(this._cmdEditText_8, "Edit Text");
            this._cmdEditText_8.UseVisualStyleBackColor = true;
            this._cmdEditText_8.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_7
            // 
            this._cmdEditText_7.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_7.Location = new System.Drawing.Point(542, 276);
            this._cmdEditText_7.Name = "_cmdEditText_7";
            this._cmdEditText_7.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_7.TabIndex = 31;
            this._toolTip.SetToolTip(this._cmdEditText_7, "Edit Text");
            this._cmdEditText_7.UseVisualStyleBackColor = true;
            this._cmdEditText_7.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_6
            // 
            this._cmdEditText_6.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_6.Location = new System.Drawing.Point(542, 237);
            this._cmdEditText_6.Name = "_cmdEditText_6";
            this._cmdEditText_6.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_6.TabIndex = 27;
            this._toolTip.SetToolTip(this._cmdEditText_6, "Edit Text");
            this._cmdEditText_6.UseVisualStyleBackColor = true;
            this._cmdEditText_6.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_5
            // 
            this._cmdEditText_5.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_5.Location = new System.Drawing.Point(542, 198);
            this._cmdEditText_5.Name = "_cmdEditText_5";
            this._cmdEditText_5.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_5.TabIndex = 23;
            this._toolTip.SetToolTip(this._cmdEditText_5, "Edit Text");
            this._cmdEditText_5.UseVisualStyleBackColor = true;
            this._cmdEditText_5.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_4
            // 
            this._cmdEditText_4.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_4.Location = new System.Drawing.Point(542, 159);
            this._cmdEditText_4.Name = "_cmdEditText_4";
            this._cmdEditText_4.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_4.TabIndex = 19;
            this._toolTip.SetToolTip(this._cmdEditText_4, "Edit Text");
            this._cmdEditText_4.UseVisualStyleBackColor = true;
            this._cmdEditText_4.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_3
            // 
            this._cmdEditText_3.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_3.Location = new System.Drawing.Point(542, 120);
            this._cmdEditText_3.Name = "_cmdEditText_3";
            this._cmdEditText_3.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_3.TabIndex = 15;
            this._toolTip.SetToolTip(this._cmdEditText_3, "Edit Text");
            this._cmdEditText_3.UseVisualStyleBackColor = true;
            this._cmdEditText_3.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_2
            // 
            this._cmdEditText_2.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_2.Location = new System.Drawing.Point(542, 81);
            this._cmdEditText_2.Name = "_cmdEditText_2";
            this._cmdEditText_2.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_2.TabIndex = 11;
            this._toolTip.SetToolTip(this._cmdEditText_2, "Edit Text");
            this._cmdEditText_2.UseVisualStyleBackColor = true;
            this._cmdEditText_2.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_1
            // 
            this._cmdEditText_1.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_1.Location = new System.Drawing.Point(542, 42);
            this._cmdEditText_1.Name = "_cmdEditText_1";
            this._cmdEditText_1.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_1.TabIndex = 7;
            this._toolTip.SetToolTip(this._cmdEditText_1, "Edit Text");
            this._cmdEditText_1.UseVisualStyleBackColor = true;
            this._cmdEditText_1.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _cmdEditText_0
            // 
            this._cmdEditText_0.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._cmdEditText_0.Location = new System.Drawing.Point(542, 3);
            this._cmdEditText_0.Name = "_cmdEditText_0";
            this._cmdEditText_0.Size = new System.Drawing.Size(33, 33);
            this._cmdEditText_0.TabIndex = 3;
            this._toolTip.SetToolTip(this._cmdEditText_0, "Edit Text");
            this._cmdEditText_0.UseVisualStyleBackColor = true;
            this._cmdEditText_0.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // _instructionsLabel
            // 
            this._instructionsLabel.AutoSize = true;
            this._instructionsLabel.Location = new System.Drawing.Point(165, 6);
            this._instructionsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._instructionsLabel.Name = "_instructionsLabel";
            this._instructionsLabel.Size = new System.Drawing.Size(61, 13);
            this._instructionsLabel.TabIndex = 2;
            this._instructionsLabel.Text = "Instructions";
            // 
            // _anchorCountNumericUpDown
            // 
            this._anchorCountNumericUpDown.Location = new System.Drawing.Point(127, 3);
            this._anchorCountNumericUpDown.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this._anchorCountNumericUpDown.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this._anchorCountNumericUpDown.Name = "_anchorCountNumericUpDown";
            this._anchorCountNumericUpDown.Size = new System.Drawing.Size(32, 20);
            this._anchorCountNumericUpDown.TabIndex = 1;
            this._anchorCountNumericUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this._anchorCountNumericUpDown.ValueChanged += new System.EventHandler(this.AnchorCountNumericUpDown_ValueChanged);
            // 
            // _anchorCountLabel
            // 
            this._anchorCountLabel.AutoSize = true;
            this._anchorCountLabel.Location = new System.Drawing.Point(3, 6);
            this._anchorCountLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._anchorCountLabel.Name = "_anchorCountLabel";
            this._anchorCountLabel.Size = new System.Drawing.Size(118, 13);
            this._anchorCountLabel.TabIndex = 0;
            this._anchorCountLabel.Text = "Number of Scale Points";
            this._anchorCountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _cboAlign_0
            // 
            this._cboAlign_0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_0.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_0.Location = new System.Drawing.Point(51, 9);
            this._cboAlign_0.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_0.Name = "_cboAlign_0";
            this._cboAlign_0.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_0.TabIndex = 1;
            // 
            // _cboAlign_1
            // 
            this._cboAlign_1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_1.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_1.Location = new System.Drawing.Point(51, 48);
            this._cboAlign_1.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_1.Name = "_cboAlign_1";
            this._cboAlign_1.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_1.TabIndex = 5;
            // 
            // _cboAlign_2
            // 
            this._cboAlign_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_2.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_2.Location = new System.Drawing.Point(51, 87);
            this._cboAlign_2.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_2.Name = "_cboAlign_2";
            this._cboAlign_2.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_2.TabIndex = 9;
            // 
            // _cboAlign_3
            // 
            this._cboAlign_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_3.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_3.Location = new System.Drawing.Point(51, 126);
            this._cboAlign_3.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_3.Name = "_cboAlign_3";
            this._cboAlign_3.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_3.TabIndex = 13;
            // 
            // _cboAlign_4
            // 
            this._cboAlign_4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_4.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_4.Location = new System.Drawing.Point(51, 165);
            this._cboAlign_4.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_4.Name = "_cboAlign_4";
            this._cboAlign_4.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_4.TabIndex = 17;
            // 
            // _cboAlign_5
            // 
            this._cboAlign_5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_5.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_5.Location = new System.Drawing.Point(51, 204);
            this._cboAlign_5.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_5.Name = "_cboAlign_5";
            this._cboAlign_5.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_5.TabIndex = 21;
            // 
            // _cboAlign_6
            // 
            this._cboAlign_6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_6.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_6.Location = new System.Drawing.Point(51, 243);
            this._cboAlign_6.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_6.Name = "_cboAlign_6";
            this._cboAlign_6.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_6.TabIndex = 25;
            // 
            // _cboAlign_7
            // 
            this._cboAlign_7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_7.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_7.Location = new System.Drawing.Point(51, 282);
            this._cboAlign_7.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_7.Name = "_cboAlign_7";
            this._cboAlign_7.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_7.TabIndex = 29;
            // 
            // _cboAlign_8
            // 
            this._cboAlign_8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAlign_8.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this._cboAlign_8.Location = new System.Drawing.Point(51, 321);
            this._cboAlign_8.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._cboAlign_8.Name = "_cboAlign_8";
            this._cboAlign_8.Size = new System.Drawing.Size(65, 21);
            this._cboAlign_8.TabIndex = 33;
            // 
            // _txtAnchor_0
            // 
            this._txtAnchor_0.AcceptsTab = false;
            this._txtAnchor_0.BracketHighlightingInclusive = true;
            this._txtAnchor_0.BracketHighlightingVisible = true;
            this._txtAnchor_0.Dock = System.Windows.Forms.DockStyle.Fill;
            document1.Multiline = false;
            this._txtAnchor_0.Document = document1;
            this._txtAnchor_0.HideSelection = true;
            this._txtAnchor_0.IndicatorMarginVisible = false;
            this._txtAnchor_0.Location = new System.Drawing.Point(122, 9);
            this._txtAnchor_0.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_0.Name = "_txtAnchor_0";
            this._txtAnchor_0.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_0.SelectionMarginWidth = 5;
            this._txtAnchor_0.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_0.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_0.TabIndex = 2;
            // 
            // _txtAnchor_1
            // 
            this._txtAnchor_1.AcceptsTab = false;
            this._txtAnchor_1.BracketHighlightingInclusive = true;
            this._txtAnchor_1.BracketHighlightingVisible = true;
            this._txtAnchor_1.Dock = System.Windows.Forms.DockStyle.Fill;
            document2.Multiline = false;
            this._txtAnchor_1.Document = document2;
            this._txtAnchor_1.HideSelection = true;
            this._txtAnchor_1.IndicatorMarginVisible = false;
            this._txtAnchor_1.Location = new System.Drawing.Point(122, 48);
            this._txtAnchor_1.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_1.Name = "_txtAnchor_1";
            this._txtAnchor_1.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_1.SelectionMarginWidth = 5;
            this._txtAnchor_1.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_1.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_1.TabIndex = 6;
            // 
            // _txtAnchor_2
            // 
            this._txtAnchor_2.AcceptsTab = false;
            this._txtAnchor_2.BracketHighlightingInclusive = true;
            this._txtAnchor_2.BracketHighlightingVisible = true;
            this._txtAnchor_2.Dock = System.Windows.Forms.DockStyle.Fill;
            document3.Multiline = false;
            this._txtAnchor_2.Document = document3;
            this._txtAnchor_2.HideSelection = true;
            this._txtAnchor_2.IndicatorMarginVisible = false;
            this._txtAnchor_2.Location = new System.Drawing.Point(122, 87);
            this._txtAnchor_2.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_2.Name = "_txtAnchor_2";
            this._txtAnchor_2.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_2.SelectionMarginWidth = 5;
            this._txtAnchor_2.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_2.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_2.TabIndex = 10;
            // 
            // _txtAnchor_3
            // 
            this._txtAnchor_3.AcceptsTab = false;
            this._txtAnchor_3.BracketHighlightingInclusive = true;
            this._txtAnchor_3.BracketHighlightingVisible = true;
            this._txtAnchor_3.Dock = System.Windows.Forms.DockStyle.Fill;
            document4.Multiline = false;
            this._txtAnchor_3.Document = document4;
            this._txtAnchor_3.HideSelection = true;
            this._txtAnchor_3.IndicatorMarginVisible = false;
            this._txtAnchor_3.Location = new System.Drawing.Point(122, 126);
            this._txtAnchor_3.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_3.Name = "_txtAnchor_3";
            this._txtAnchor_3.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_3.SelectionMarginWidth = 5;
            this._txtAnchor_3.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_3.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_3.TabIndex = 14;
            // 
            // _txtAnchor_4
            // 
            this._txtAnchor_4.AcceptsTab = false;
            this._txtAnchor_4.BracketHighlightingInclusive = true;
            this._txtAnchor_4.BracketHighlightingVisible = true;
            this._txtAnchor_4.Dock = System.Windows.Forms.DockStyle.Fill;
            document5.Multiline = false;
            this._txtAnchor_4.Document = document5;
            this._txtAnchor_4.HideSelection = true;
            this._txtAnchor_4.IndicatorMarginVisible = false;
            this._txtAnchor_4.Location = new System.Drawing.Point(122, 165);
            this._txtAnchor_4.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_4.Name = "_txtAnchor_4";
            this._txtAnchor_4.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_4.SelectionMarginWidth = 5;
            this._txtAnchor_4.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_4.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_4.TabIndex = 18;
            // 
            // _txtAnchor_5
            // 
            this._txtAnchor_5.AcceptsTab = false;
            this._txtAnchor_5.BracketHighlightingInclusive = true;
            this._txtAnchor_5.BracketHighlightingVisible = true;
            this._txtAnchor_5.Dock = System.Windows.Forms.DockStyle.Fill;
            document6.Multiline = false;
            this._txtAnchor_5.Document = document6;
            this._txtAnchor_5.HideSelection = true;
            this._txtAnchor_5.IndicatorMarginVisible = false;
            this._txtAnchor_5.Location = new System.Drawing.Point(122, 204);
            this._txtAnchor_5.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_5.Name = "_txtAnchor_5";
            this._txtAnchor_5.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_5.SelectionMarginWidth = 5;
            this._txtAnchor_5.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_5.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_5.TabIndex = 22;
            // 
            // _txtAnchor_6
            // 
            this._txtAnchor_6.AcceptsTab = false;
            this._txtAnchor_6.BracketHighlightingInclusive = true;
            this._txtAnchor_6.BracketHighlightingVisible = true;
            this._txtAnchor_6.Dock = System.Windows.Forms.DockStyle.Fill;
            document7.Multiline = false;
            this._txtAnchor_6.Document = document7;
            this._txtAnchor_6.HideSelection = true;
            this._txtAnchor_6.IndicatorMarginVisible = false;
            this._txtAnchor_6.Location = new System.Drawing.Point(122, 243);
            this._txtAnchor_6.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_6.Name = "_txtAnchor_6";
            this._txtAnchor_6.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_6.SelectionMarginWidth = 5;
            this._txtAnchor_6.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_6.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_6.TabIndex = 26;
            // 
            // _txtAnchor_7
            // 
            this._txtAnchor_7.AcceptsTab = false;
            this._txtAnchor_7.BracketHighlightingInclusive = true;
            this._txtAnchor_7.BracketHighlightingVisible = true;
            this._txtAnchor_7.Dock = System.Windows.Forms.DockStyle.Fill;
            document8.Multiline = false;
            this._txtAnchor_7.Document = document8;
            this._txtAnchor_7.HideSelection = true;
            this._txtAnchor_7.IndicatorMarginVisible = false;
            this._txtAnchor_7.Location = new System.Drawing.Point(122, 282);
            this._txtAnchor_7.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_7.Name = "_txtAnchor_7";
            this._txtAnchor_7.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_7.SelectionMarginWidth = 5;
            this._txtAnchor_7.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_7.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_7.TabIndex = 30;
            // 
            // _txtAnchor_8
            // 
            this._txtAnchor_8.AcceptsTab = false;
            this._txtAnchor_8.BracketHighlightingInclusive = true;
            this._txtAnchor_8.BracketHighlightingVisible = true;
            this._txtAnchor_8.Dock = System.Windows.Forms.DockStyle.Fill;
            document9.Multiline = false;
            this._txtAnchor_8.Document = document9;
            this._txtAnchor_8.HideSelection = true;
            this._txtAnchor_8.IndicatorMarginVisible = false;
            this._txtAnchor_8.Location = new System.Drawing.Point(122, 321);
            this._txtAnchor_8.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this._txtAnchor_8.Name = "_txtAnchor_8";
            this._txtAnchor_8.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._txtAnchor_8.SelectionMarginWidth = 5;
            this._txtAnchor_8.Size = new System.Drawing.Size(414, 22);
            this._txtAnchor_8.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._txtAnchor_8.TabIndex = 34;
            // 
            // _lblAnchor_0
            // 
            this._lblAnchor_0.AutoSize = true;
            this._lblAnchor_0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_0.Location = new System.Drawing.Point(3, 0);
            this._lblAnchor_0.Name = "_lblAnchor_0";
            this._lblAnchor_0.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_0.TabIndex = 0;
            this._lblAnchor_0.Text = "Label 1";
            this._lblAnchor_0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_1
            // 
            this._lblAnchor_1.AutoSize = true;
            this._lblAnchor_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_1.Location = new System.Drawing.Point(3, 39);
            this._lblAnchor_1.Name = "_lblAnchor_1";
            this._lblAnchor_1.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_1.TabIndex = 4;
            this._lblAnchor_1.Text = "Label 2";
            this._lblAnchor_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_2
            // 
            this._lblAnchor_2.AutoSize = true;
            this._lblAnchor_2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_2.Location = new System.Drawing.Point(3, 78);
            this._lblAnchor_2.Name = "_lblAnchor_2";
            this._lblAnchor_2.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_2.TabIndex = 8;
            this._lblAnchor_2.Text = "Label 3";
            this._lblAnchor_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_3
            // 
            this._lblAnchor_3.AutoSize = true;
            this._lblAnchor_3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_3.Location = new System.Drawing.Point(3, 117);
            this._lblAnchor_3.Name = "_lblAnchor_3";
            this._lblAnchor_3.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_3.TabIndex = 12;
            this._lblAnchor_3.Text = "Label 4";
            this._lblAnchor_3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_4
            // 
            this._lblAnchor_4.AutoSize = true;
            this._lblAnchor_4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_4.Location = new System.Drawing.Point(3, 156);
            this._lblAnchor_4.Name = "_lblAnchor_4";
            this._lblAnchor_4.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_4.TabIndex = 16;
            this._lblAnchor_4.Text = "Label 5";
            this._lblAnchor_4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_5
            // 
            this._lblAnchor_5.AutoSize = true;
            this._lblAnchor_5.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_5.Location = new System.Drawing.Point(3, 195);
            this._lblAnchor_5.Name = "_lblAnchor_5";
            this._lblAnchor_5.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_5.TabIndex = 20;
            this._lblAnchor_5.Text = "Label 6";
            this._lblAnchor_5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_6
            // 
            this._lblAnchor_6.AutoSize = true;
            this._lblAnchor_6.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_6.Location = new System.Drawing.Point(3, 234);
            this._lblAnchor_6.Name = "_lblAnchor_6";
            this._lblAnchor_6.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_6.TabIndex = 24;
            this._lblAnchor_6.Text = "Label 7";
            this._lblAnchor_6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_7
            // 
            this._lblAnchor_7.AutoSize = true;
            this._lblAnchor_7.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_7.Location = new System.Drawing.Point(3, 273);
            this._lblAnchor_7.Name = "_lblAnchor_7";
            this._lblAnchor_7.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_7.TabIndex = 28;
            this._lblAnchor_7.Text = "Label 8";
            this._lblAnchor_7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblAnchor_8
            // 
            this._lblAnchor_8.AutoSize = true;
            this._lblAnchor_8.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblAnchor_8.Location = new System.Drawing.Point(3, 312);
            this._lblAnchor_8.Name = "_lblAnchor_8";
            this._lblAnchor_8.Size = new System.Drawing.Size(42, 39);
            this._lblAnchor_8.TabIndex = 32;
            this._lblAnchor_8.Text = "Label 9";
            this._lblAnchor_8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(485, 416);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(390, 416);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _anchorsTableLayoutPanel
            // 
            this._anchorsTableLayoutPanel.AutoScroll = true;
            this._anchorsTableLayoutPanel.ColumnCount = 4;
            this._mainTableLayoutPanel.SetColumnSpan(this._anchorsTableLayoutPanel, 3);
            this._anchorsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._anchorsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._anchorsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._anchorsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_0, 0, 0);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_0, 1, 0);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_8, 3, 8);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_0, 2, 0);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_8, 2, 8);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_8, 1, 8);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_7, 3, 7);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_0, 3, 0);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_8, 0, 8);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_7, 1, 7);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_7, 2, 7);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_6, 3, 6);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_1, 0, 1);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_6, 1, 6);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_5, 3, 5);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_7, 0, 7);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_6, 2, 6);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_1, 1, 1);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_5, 1, 5);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_4, 3, 4);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_1, 2, 1);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_5, 2, 5);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_6, 0, 6);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_4, 1, 4);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_3, 3, 3);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_1, 3, 1);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_3, 1, 3);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_4, 2, 4);
            this._anchorsTableLayoutPanel.Controls.Add(this._cmdEditText_2, 3, 2);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_5, 0, 5);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_2, 0, 2);
            this._anchorsTableLayoutPanel.Controls.Add(this._cboAlign_2, 1, 2);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_2, 2, 2);
            this._anchorsTableLayoutPanel.Controls.Add(this._txtAnchor_3, 2, 3);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_3, 0, 3);
            this._anchorsTableLayoutPanel.Controls.Add(this._lblAnchor_4, 0, 4);
            this._anchorsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._anchorsTableLayoutPanel.Location = new System.Drawing.Point(3, 35);
            this._anchorsTableLayoutPanel.Name = "_anchorsTableLayoutPanel";
            this._anchorsTableLayoutPanel.RowCount = 10;
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._anchorsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._anchorsTableLayoutPanel.Size = new System.Drawing.Size(578, 375);
            this._anchorsTableLayoutPanel.TabIndex = 1;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._anchorsTableLayoutPanel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 2);
            this._mainTableLayoutPanel.Controls.Add(this._headerFlowLayoutPanel, 0, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(584, 444);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _headerFlowLayoutPanel
            // 
            this._headerFlowLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._headerFlowLayoutPanel, 3);
            this._headerFlowLayoutPanel.Controls.Add(this._anchorCountLabel);
            this._headerFlowLayoutPanel.Controls.Add(this._anchorCountNumericUpDown);
            this._headerFlowLayoutPanel.Controls.Add(this._instructionsLabel);
            this._headerFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._headerFlowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._headerFlowLayoutPanel.Name = "_headerFlowLayoutPanel";
            this._headerFlowLayoutPanel.Size = new System.Drawing.Size(578, 26);
            this._headerFlowLayoutPanel.TabIndex = 0;
            // 
            // AnchorTextForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(584, 444);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(600, 460);
            this.Name = "AnchorTextForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Scale Text";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AnchorTextForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)this._anchorCountNumericUpDown).EndInit();
            this._anchorsTableLayoutPanel.ResumeLayout(false);
            this._anchorsTableLayoutPanel.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._headerFlowLayoutPanel.ResumeLayout(false);
            this._headerFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
