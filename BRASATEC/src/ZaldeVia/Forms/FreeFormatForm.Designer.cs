using ActiproSoftware.SyntaxEditor;
using LighthouseStudio.Core.Properties;
using BRASATEC.ZaldeVia.Controls;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class FreeFormatForm : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button cmdHelp;
		private System.Windows.Forms.Button cmdAdvanced;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdRename;
		private SkipEditor ctrlSkipLogic;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabControl tabSettings;
		private FormattedTextEditor ctrlHeader1;
		private FormattedTextEditor ctrlHeader2;
		private FormattedTextEditor ctrlFooter;
		private System.Windows.Forms.Label _linOpn_0;
		private System.Windows.Forms.Button cmdEditText;
		private System.Windows.Forms.Button cmdAddVariable;
		private System.Windows.Forms.Button cmdEditVariable;
		private System.Windows.Forms.Button cmdDeleteVariable;
		private System.Windows.Forms.GroupBox fraSelectedVariable;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Button cmdDuplicateVariable;
		private System.Windows.Forms.Button cmdVarDown;
		private System.Windows.Forms.Button cmdVarUp;
		private System.Windows.Forms.ListBox lbVariables;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtTitle;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.Label lblVariables;
		private System.Windows.Forms.Label lblHTML;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdEditText = new System.Windows.Forms.Button();
            this.cmdVarDown = new System.Windows.Forms.Button();
            this.cmdVarUp = new System.Windows.Forms.Button();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctrlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this._linOpn_0 = new System.Windows.Forms.Label();
            this.cmdAddVariable = new System.Windows.Forms.Button();
            this.cmdEditVariable = new System.Windows.Forms.Button();
            this.cmdDeleteVariable = new System.Windows.Forms.Button();
            this.fraSelectedVariable = new System.Windows.Forms.GroupBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cmdDuplicateVariable = new System.Windows.Forms.Button();
            this.lbVariables = new System.Windows.Forms.ListBox();
            this.txtTitle = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblVariables = new System.Windows.Forms.Label();
            this.lblHTML = new System.Windows.Forms.Label();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraSelectedVariable.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(8, 544);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdEditText
            // 
            this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new System.Drawing.Point(716, 353);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditText.Size = new System.Drawing.Size(33, 33);
            this.cmdEditText.TabIndex = 8;
            this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
            // 
            // cmdVarDown
            // 
            this.cmdVarDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVarDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVarDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVarDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVarDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdVarDown.Location = new System.Drawing.Point(460, 193);
            this.cmdVarDown.Name = "cmdVarDown";
            this.cmdVarDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVarDown.Size = new System.Drawing.Size(33, 33);
            this.cmdVarDown.TabIndex = 2;
            this.cmdVarDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdVarDown, "Change question order by moving highlighted question down.");
            this.cmdVarDown.UseVisualStyleBackColor = true;
            this.cmdVarDown.Click += new System.EventHandler(this.cmdVarDown_Click);
            // 
            // cmdVarUp
            // 
            this.cmdVarUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVarUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVarUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVarUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVarUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdVarUp.Location = new System.Drawing.Point(460, 153);
            this.cmdVarUp.Name = "cmdVarUp";
            this.cmdVarUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVarUp.Size = new System.Drawing.Size(33, 33);
            this.cmdVarUp.TabIndex = 1;
            this.cmdVarUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdVarUp, "Change question order by moving highlighted question up.");
            this.cmdVarUp.UseVisualStyleBackColor = true;
            this.cmdVarUp.Click += new System.EventHandler(this.cmdVarUp_Click);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(136, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 3;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 4;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(40, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 2;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctrlHeader1);
            this._tabSettings_Tab1.Controls.Add(this.ctrlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctrlFooter);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // ctrlHeader1
            // 
            this.ctrlHeader1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlHeader1.Label = "Header 1";
            this.ctrlHeader1.Location = new System.Drawing.Point(4, 19);
            this.ctrlHeader1.Name = "ctrlHeader1";
            this.ctrlHeader1.PreviewableForm = null;
            this.ctrlHeader1.SaveValFunc = null;
            this.ctrlHeader1.Size = new System.Drawing.Size(760, 145);
            this.ctrlHeader1.TabIndex = 0;
            // 
            // ctrlHeader2
            // 
            this.ctrlHeader2.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlHeader2.Label = "Header 2";
            this.ctrlHeader2.Location = new System.Drawing.Point(4, 179);
            this.ctrlHeader2.Name = "ctrlHeader2";
            this.ctrlHeader2.PreviewableForm = null;
            this.ctrlHeader2.SaveValFunc = null;
            this.ctrlHeader2.Size = new System.Drawing.Size(760, 145);
            this.ctrlHeader2.TabIndex = 1;
            // 
            // ctrlFooter
            // 
            this.ctrlFooter.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlFooter.Label = "Footer";
            this.ctrlFooter.Location = new System.Drawing.Point(4, 339);
            this.ctrlFooter.Name = "ctrlFooter";
            this.ctrlFooter.PreviewableForm = null;
            this.ctrlFooter.SaveValFunc = null;
            this.ctrlFooter.Size = new System.Drawing.Size(760, 145);
            this.ctrlFooter.TabIndex = 2;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this._linOpn_0);
            this._tabSettings_Tab2.Controls.Add(this.cmdEditText);
            this._tabSettings_Tab2.Controls.Add(this.cmdAddVariable);
            this._tabSettings_Tab2.Controls.Add(this.cmdEditVariable);
            this._tabSettings_Tab2.Controls.Add(this.cmdDeleteVariable);
            this._tabSettings_Tab2.Controls.Add(this.fraSelectedVariable);
            this._tabSettings_Tab2.Controls.Add(this.cmdDuplicateVariable);
            this._tabSettings_Tab2.Controls.Add(this.cmdVarDown);
            this._tabSettings_Tab2.Controls.Add(this.cmdVarUp);
            this._tabSettings_Tab2.Controls.Add(this.lbVariables);
            this._tabSettings_Tab2.Controls.Add(this.txtTitle);
            this._tabSettings_Tab2.Controls.Add(this.lblNote);
            this._tabSettings_Tab2.Controls.Add(this.lblVariables);
            this._tabSettings_Tab2.Controls.Add(this.lblHTML);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Variables / Question HTML";
            // 
            // _linOpn_0
            // 
            this._linOpn_0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._linOpn_0.BackColor = System.Drawing.SystemColors.WindowText;
            this._linOpn_0.Enabled = false;
            this._linOpn_0.Location = new System.Drawing.Point(0, 239);
            this._linOpn_0.Name = "_linOpn_0";
            this._linOpn_0.Size = new System.Drawing.Size(769, 1);
            this._linOpn_0.TabIndex = 9;
            // 
            // cmdAddVariable
            // 
            this.cmdAddVariable.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddVariable.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddVariable.Location = new System.Drawing.Point(508, 137);
            this.cmdAddVariable.Name = "cmdAddVariable";
            this.cmdAddVariable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddVariable.Size = new System.Drawing.Size(89, 25);
            this.cmdAddVariable.TabIndex = 3;
            this.cmdAddVariable.Text = "Add";
            this.cmdAddVariable.UseVisualStyleBackColor = true;
            this.cmdAddVariable.Click += new System.EventHandler(this.cmdAddVariable_Click);
            // 
            // cmdEditVariable
            // 
            this.cmdEditVariable.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditVariable.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditVariable.Location = new System.Drawing.Point(508, 201);
            this.cmdEditVariable.Name = "cmdEditVariable";
            this.cmdEditVariable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditVariable.Size = new System.Drawing.Size(89, 25);
            this.cmdEditVariable.TabIndex = 5;
            this.cmdEditVariable.Text = "Edit";
            this.cmdEditVariable.UseVisualStyleBackColor = true;
            this.cmdEditVariable.Click += new System.EventHandler(this.cmdEditVariable_Click);
            // 
            // cmdDeleteVariable
            // 
            this.cmdDeleteVariable.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteVariable.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteVariable.Location = new System.Drawing.Point(612, 137);
            this.cmdDeleteVariable.Name = "cmdDeleteVariable";
            this.cmdDeleteVariable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteVariable.Size = new System.Drawing.Size(89, 25);
            this.cmdDeleteVariable.TabIndex = 6;
            this.cmdDeleteVariable.Text = "Delete";
            this.cmdDeleteVariable.UseVisualStyleBackColor = true;
            this.cmdDeleteVariable.Click += new System.EventHandler(this.cmdDeleteVariable_Click);
            // 
            // fraSelectedVariable
            // 
            this.fraSelectedVariable.Controls.Add(this.lblType);
            this.fraSelectedVariable.Location = new System.Drawing.Point(468, 17);
            this.fraSelectedVariable.Name = "fraSelectedVariable";
            this.fraSelectedVariable.Size = new System.Drawing.Size(289, 42);
            this.fraSelectedVariable.TabIndex = 2;
            this.fraSelectedVariable.TabStop = false;
            this.fraSelectedVariable.Text = "Variable Type";
            // 
            // lblType
            // 
            this.lblType.BackColor = System.Drawing.SystemColors.Control;
            this.lblType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblType.Location = new System.Drawing.Point(8, 16);
            this.lblType.Name = "lblType";
            this.lblType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblType.Size = new System.Drawing.Size(273, 17);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Type";
            // 
            // cmdDuplicateVariable
            // 
            this.cmdDuplicateVariable.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDuplicateVariable.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDuplicateVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDuplicateVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDuplicateVariable.Location = new System.Drawing.Point(508, 169);
            this.cmdDuplicateVariable.Name = "cmdDuplicateVariable";
            this.cmdDuplicateVariable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDuplicateVariable.Size = new System.Drawing.Size(89, 25);
            this.cmdDuplicateVariable.TabIndex = 4;
            this.cmdDuplicateVariable.Text = "Duplicate";
            this.cmdDuplicateVariable.UseVisualStyleBackColor = true;
            this.cmdDuplicateVariable.Click += new System.EventHandler(this.cmdDuplicateVariable_Click);
            // 
            // lbVariables
            // 
            this.lbVariables.Location = new System.Drawing.Point(4, 25);
            this.lbVariables.Name = "lbVariables";
            this.lbVariables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbVariables.Size = new System.Drawing.Size(449, 199);
            this.lbVariables.TabIndex = 0;
            this.lbVariables.Click += new System.EventHandler(this.lstVariables_Click);
            this.lbVariables.DoubleClick += new System.EventHandler(this.lstVariables_DblClick);
            this.lbVariables.KeyDown += lstVariables_KeyDown;
            // 
            // txtTitle
            // 
            this.txtTitle.BracketHighlightingInclusive = true;
            this.txtTitle.BracketHighlightingVisible = true;
            this.txtTitle.Document = document1;
            this.txtTitle.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTitle.HideSelection = true;
            this.txtTitle.IndicatorMarginVisible = false;
            this.txtTitle.Location = new System.Drawing.Point(4, 265);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.VerticalOnly;
            this.txtTitle.SelectionMarginWidth = 5;
            this.txtTitle.Size = new System.Drawing.Size(705, 235);
            this.txtTitle.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtTitle.TabIndex = 7;
            this.txtTitle.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.WordWithOverflow;
            // 
            // lblNote
            // 
            this.lblNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNote.Location = new System.Drawing.Point(116, 249);
            this.lblNote.Name = "lblNote";
            this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNote.Size = new System.Drawing.Size(593, 17);
            this.lblNote.TabIndex = 11;
            this.lblNote.Text = "Note: Please test this question carefully to ensure that it functions properly an" +
    "d that the data are being saved correctly.";
            this.lblNote.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblVariables
            // 
            this.lblVariables.BackColor = System.Drawing.SystemColors.Control;
            this.lblVariables.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVariables.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblVariables.Location = new System.Drawing.Point(4, 9);
            this.lblVariables.Name = "lblVariables";
            this.lblVariables.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblVariables.Size = new System.Drawing.Size(209, 17);
            this.lblVariables.TabIndex = 0;
            this.lblVariables.Text = "Variable Names";
            // 
            // lblHTML
            // 
            this.lblHTML.BackColor = System.Drawing.SystemColors.Control;
            this.lblHTML.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHTML.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHTML.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHTML.Location = new System.Drawing.Point(4, 249);
            this.lblHTML.Name = "lblHTML";
            this.lblHTML.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblHTML.Size = new System.Drawing.Size(113, 17);
            this.lblHTML.TabIndex = 10;
            this.lblHTML.Text = "HTML";
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.ctrlSkipLogic);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(4, 9);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
            // 
            // FreeFormatForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(793, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FreeFormatForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Free Format Question";
            this.Load += new System.EventHandler(this.frmFREEFORMForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmFREEFORMForm_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this.fraSelectedVariable.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
	}
}
