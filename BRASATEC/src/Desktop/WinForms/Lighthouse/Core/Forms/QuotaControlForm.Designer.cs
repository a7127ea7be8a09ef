namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class QuotaControlForm : System.Windows.Forms.Form
	{

	//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

	// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;

		internal	System.Windows.Forms.ToolTip ToolTipMain;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView ctrlSkipLogic;
		internal	System.Windows.Forms.TabPage _tabQuotaControl_Tab1;
		internal	System.Windows.Forms.TabPage _tabQuotaControl_Tab3;
		internal	System.Windows.Forms.TabPage _tabQuotaControl_Tab4;
		internal System.Windows.Forms.Button cmdRename;
		internal System.Windows.Forms.Button cmdCancel;
		internal System.Windows.Forms.Button cmdOK;
		internal System.Windows.Forms.TabControl tabQuotaControl;
		internal System.Windows.Forms.GroupBox fraCellSettings;
		internal System.Windows.Forms.Button cmdEditText;
		internal System.Windows.Forms.TextBox txtComment;
		internal ActiproSoftware.SyntaxEditor.SyntaxEditor txtLogic;
		internal System.Windows.Forms.RadioButton optAlwaysQualify;
		internal System.Windows.Forms.RadioButton optQualifyIfTrue;
		internal System.Windows.Forms.Button cmdVerify;
		internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NameMaskEdit ctrlNameMaskEdit;
		internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctrlValueNumTextBox;
		internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctrlLimitNumTextBox;
		internal System.Windows.Forms.Label lblCellLimitExceed;
		internal System.Windows.Forms.Label lblComment;
		internal System.Windows.Forms.Label lblCellLimit;
		internal System.Windows.Forms.Label lblCellName;
		internal System.Windows.Forms.Label lblCellValue;
		internal System.Windows.Forms.GroupBox fraQuotaCells;
		internal System.Windows.Forms.ListView lvQuotaCells;
		internal System.Windows.Forms.Button cmdQuickPrint;
		internal System.Windows.Forms.Button cmdCut;
		internal System.Windows.Forms.Button cmdCopy;
		internal System.Windows.Forms.Button cmdPaste;
		internal System.Windows.Forms.Button cmdMoveDown;
		internal System.Windows.Forms.Button cmdMoveUp;
		internal System.Windows.Forms.Button cmdDelete;
		internal System.Windows.Forms.Button cmdAdd;
		internal System.Windows.Forms.GroupBox fraAllowContinue;
		internal System.Windows.Forms.CheckBox chkCompletionRate;
		internal System.Windows.Forms.CheckBox chkTimeLimit;
		internal System.Windows.Forms.RadioButton optInProcess;
		internal System.Windows.Forms.RadioButton optCompletes;
		internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctrlTimeLimitNumTextBox;
		internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctrlCompletionRateNumTextBox;
		internal System.Windows.Forms.Label lblCompletionRatePost;
		internal System.Windows.Forms.Label lblCompletionRatePre;
		internal System.Windows.Forms.Label lblTimeLimitPost;
		internal System.Windows.Forms.Label lblTimeLimitPre;
		internal System.Windows.Forms.Label lblInProcess;
		internal System.Windows.Forms.Label lblCompletes;
		internal System.Windows.Forms.Button cmdImport;
		internal System.Windows.Forms.Button cmdExport;
		private System.Windows.Forms.ComboBox cellOrderMethodCombobox;
		private System.Windows.Forms.Label cellOrderMethodLabel;
		private System.Windows.Forms.ComboBox cboRandRangeEnd;
		private System.Windows.Forms.ComboBox cboRandRangeBegin;
		private System.Windows.Forms.Label lblRandRangeEnd;
		private System.Windows.Forms.Label lblRandRangeBegin;
		private System.Windows.Forms.ComboBox cboDisqualifiedQuestion;
		private System.Windows.Forms.Label lblDisqualifiedQuestion;
		private System.Windows.Forms.Panel randomizeSubsetPanel;
		private System.Windows.Forms.GroupBox quotaSettingsGroupBox;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document Document1 = new ActiproSoftware.SyntaxEditor.Document();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotaControlForm));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditText = new System.Windows.Forms.Button();
			this.cmdVerify = new System.Windows.Forms.Button();
			this.cmdQuickPrint = new System.Windows.Forms.Button();
			this.cmdCut = new System.Windows.Forms.Button();
			this.cmdCopy = new System.Windows.Forms.Button();
			this.cmdPaste = new System.Windows.Forms.Button();
			this.cmdMoveDown = new System.Windows.Forms.Button();
			this.cmdMoveUp = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdRename = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.tabQuotaControl = new System.Windows.Forms.TabControl();
			this._tabQuotaControl_Tab1 = new System.Windows.Forms.TabPage();
			this.fraCellSettings = new System.Windows.Forms.GroupBox();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.txtLogic = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.optAlwaysQualify = new System.Windows.Forms.RadioButton();
			this.optQualifyIfTrue = new System.Windows.Forms.RadioButton();
			this.ctrlNameMaskEdit = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NameMaskEdit();
			this.ctrlValueNumTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.ctrlLimitNumTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.lblCellLimitExceed = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblCellLimit = new System.Windows.Forms.Label();
			this.lblCellName = new System.Windows.Forms.Label();
			this.lblCellValue = new System.Windows.Forms.Label();
			this.fraQuotaCells = new System.Windows.Forms.GroupBox();
			this.cmdImport = new System.Windows.Forms.Button();
			this.cmdExport = new System.Windows.Forms.Button();
			this.lvQuotaCells = new System.Windows.Forms.ListView();
			this.quotaSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.cellOrderMethodLabel = new System.Windows.Forms.Label();
			this.cellOrderMethodCombobox = new System.Windows.Forms.ComboBox();
			this.randomizeSubsetPanel = new System.Windows.Forms.Panel();
			this.lblRandRangeBegin = new System.Windows.Forms.Label();
			this.cboRandRangeBegin = new System.Windows.Forms.ComboBox();
			this.lblRandRangeEnd = new System.Windows.Forms.Label();
			this.cboRandRangeEnd = new System.Windows.Forms.ComboBox();
			this.lblDisqualifiedQuestion = new System.Windows.Forms.Label();
			this.cboDisqualifiedQuestion = new System.Windows.Forms.ComboBox();
			this._tabQuotaControl_Tab3 = new System.Windows.Forms.TabPage();
			this.fraAllowContinue = new System.Windows.Forms.GroupBox();
			this.chkCompletionRate = new System.Windows.Forms.CheckBox();
			this.chkTimeLimit = new System.Windows.Forms.CheckBox();
			this.optInProcess = new System.Windows.Forms.RadioButton();
			this.optCompletes = new System.Windows.Forms.RadioButton();
			this.ctrlTimeLimitNumTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.ctrlCompletionRateNumTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.lblCompletionRatePost = new System.Windows.Forms.Label();
			this.lblCompletionRatePre = new System.Windows.Forms.Label();
			this.lblTimeLimitPost = new System.Windows.Forms.Label();
			this.lblTimeLimitPre = new System.Windows.Forms.Label();
			this.lblInProcess = new System.Windows.Forms.Label();
			this.lblCompletes = new System.Windows.Forms.Label();
			this._tabQuotaControl_Tab4 = new System.Windows.Forms.TabPage();
			this.ctrlSkipLogic = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
			this.tabQuotaControl.SuspendLayout();
			this._tabQuotaControl_Tab1.SuspendLayout();
			this.fraCellSettings.SuspendLayout();
			this.fraQuotaCells.SuspendLayout();
			this.quotaSettingsGroupBox.SuspendLayout();
			this.randomizeSubsetPanel.SuspendLayout();
			this._tabQuotaControl_Tab3.SuspendLayout();
			this.fraAllowContinue.SuspendLayout();
			this._tabQuotaControl_Tab4.SuspendLayout();
			this.SuspendLayout();
			//
			//cmdEditText
			//
			this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this.cmdEditText.Location = new System.Drawing.Point(720, 56);
			this.cmdEditText.Name = "cmdEditText";
			this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditText.Size = new System.Drawing.Size(33, 33);
			this.cmdEditText.TabIndex = 11;
			this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit the Quota Logic");
			this.cmdEditText.UseVisualStyleBackColor = true;
			this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			//cmdVerify
			//
			this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
			this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
			this.cmdVerify.Location = new System.Drawing.Point(680, 56);
			this.cmdVerify.Name = "cmdVerify";
			this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdVerify.Size = new System.Drawing.Size(33, 33);
			this.cmdVerify.TabIndex = 10;
			this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdVerify, "Check for Errors in the Quota Logic");
			this.cmdVerify.UseVisualStyleBackColor = true;
			this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
			//
			//cmdQuickPrint
			//
			this.cmdQuickPrint.BackColor = System.Drawing.SystemColors.Control;
			this.cmdQuickPrint.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdQuickPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdQuickPrint.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
			this.cmdQuickPrint.Location = new System.Drawing.Point(720, 136);
			this.cmdQuickPrint.Name = "cmdQuickPrint";
			this.cmdQuickPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdQuickPrint.Size = new System.Drawing.Size(33, 33);
			this.cmdQuickPrint.TabIndex = 6;
			this.cmdQuickPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdQuickPrint, "Print Quotas to File");
			this.cmdQuickPrint.UseVisualStyleBackColor = true;
			this.cmdQuickPrint.Click += new System.EventHandler(this.cmdQuickPrint_Click);
			//
			//cmdCut
			//
			this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
			this.cmdCut.Location = new System.Drawing.Point(720, 16);
			this.cmdCut.Name = "cmdCut";
			this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCut.Size = new System.Drawing.Size(33, 33);
			this.cmdCut.TabIndex = 3;
			this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdCut, "Cut the selected quota cell(s)");
			this.cmdCut.UseVisualStyleBackColor = true;
			this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
			//
			//cmdCopy
			//
			this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
			this.cmdCopy.Location = new System.Drawing.Point(720, 56);
			this.cmdCopy.Name = "cmdCopy";
			this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCopy.Size = new System.Drawing.Size(33, 33);
			this.cmdCopy.TabIndex = 4;
			this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy the selected quota cell(s)");
			this.cmdCopy.UseVisualStyleBackColor = true;
			this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
			//
			//cmdPaste
			//
			this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
			this.cmdPaste.Location = new System.Drawing.Point(720, 96);
			this.cmdPaste.Name = "cmdPaste";
			this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPaste.Size = new System.Drawing.Size(33, 33);
			this.cmdPaste.TabIndex = 5;
			this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste quota cell(s) from the clipboard");
			this.cmdPaste.UseVisualStyleBackColor = true;
			this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
			//
			//cmdMoveDown
			//
			this.cmdMoveDown.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveDown.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdMoveDown.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			this.cmdMoveDown.Location = new System.Drawing.Point(720, 216);
			this.cmdMoveDown.Name = "cmdMoveDown";
			this.cmdMoveDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveDown.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveDown.TabIndex = 8;
			this.cmdMoveDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdMoveDown, "Move the selected quota cell(s) down");
			this.cmdMoveDown.UseVisualStyleBackColor = true;
			this.cmdMoveDown.Click += new System.EventHandler(this.cmdMoveDown_Click);
			//
			//cmdMoveUp
			//
			this.cmdMoveUp.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveUp.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdMoveUp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			this.cmdMoveUp.Location = new System.Drawing.Point(720, 176);
			this.cmdMoveUp.Name = "cmdMoveUp";
			this.cmdMoveUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveUp.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveUp.TabIndex = 7;
			this.cmdMoveUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdMoveUp, "Move the selected quota cell(s) up");
			this.cmdMoveUp.UseVisualStyleBackColor = true;
			this.cmdMoveUp.Click += new System.EventHandler(this.cmdMoveUp_Click);
			//
			//cmdDelete
			//
			this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDelete.Location = new System.Drawing.Point(104, 256);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdDelete.Size = new System.Drawing.Size(81, 25);
			this.cmdDelete.TabIndex = 2;
			this.cmdDelete.Text = "Delete";
			this.ToolTipMain.SetToolTip(this.cmdDelete, "Delete the selected quota cell(s)");
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			//
			//cmdAdd
			//
			this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAdd.Location = new System.Drawing.Point(8, 256);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAdd.Size = new System.Drawing.Size(81, 25);
			this.cmdAdd.TabIndex = 1;
			this.cmdAdd.Text = "Add";
			this.ToolTipMain.SetToolTip(this.cmdAdd, "Add a new quota cell");
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			//
			//cmdRename
			//
			this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRename.Location = new System.Drawing.Point(8, 603);
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRename.Size = new System.Drawing.Size(89, 25);
			this.cmdRename.TabIndex = 1;
			this.cmdRename.Text = "&Rename";
			this.cmdRename.UseVisualStyleBackColor = true;
			this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
			//
			//cmdCancel
			//
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(696, 603);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//cmdOK
			//
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(595, 603);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			//tabQuotaControl
			//
			this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab1);
			this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab3);
			this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab4);
			this.tabQuotaControl.Location = new System.Drawing.Point(8, 8);
			this.tabQuotaControl.Name = "tabQuotaControl";
			this.tabQuotaControl.SelectedIndex = 0;
			this.tabQuotaControl.Size = new System.Drawing.Size(777, 587);
			this.tabQuotaControl.TabIndex = 0;
			this.tabQuotaControl.Click += new System.EventHandler(this.tabQuotaControl_Click);
			//
			//_tabQuotaControl_Tab1
			//
			this._tabQuotaControl_Tab1.Controls.Add(this.fraCellSettings);
			this._tabQuotaControl_Tab1.Controls.Add(this.fraQuotaCells);
			this._tabQuotaControl_Tab1.Controls.Add(this.quotaSettingsGroupBox);
			this._tabQuotaControl_Tab1.Location = new System.Drawing.Point(4, 22);
			this._tabQuotaControl_Tab1.Name = "_tabQuotaControl_Tab1";
			this._tabQuotaControl_Tab1.Size = new System.Drawing.Size(769, 561);
			this._tabQuotaControl_Tab1.TabIndex = 0;
			this._tabQuotaControl_Tab1.Text = "Cells";
			//
			//fraCellSettings
			//
			this.fraCellSettings.Controls.Add(this.cmdEditText);
			this.fraCellSettings.Controls.Add(this.txtComment);
			this.fraCellSettings.Controls.Add(this.txtLogic);
			this.fraCellSettings.Controls.Add(this.optAlwaysQualify);
			this.fraCellSettings.Controls.Add(this.optQualifyIfTrue);
			this.fraCellSettings.Controls.Add(this.cmdVerify);
			this.fraCellSettings.Controls.Add(this.ctrlNameMaskEdit);
			this.fraCellSettings.Controls.Add(this.ctrlValueNumTextBox);
			this.fraCellSettings.Controls.Add(this.ctrlLimitNumTextBox);
			this.fraCellSettings.Controls.Add(this.lblCellLimitExceed);
			this.fraCellSettings.Controls.Add(this.lblComment);
			this.fraCellSettings.Controls.Add(this.lblCellLimit);
			this.fraCellSettings.Controls.Add(this.lblCellName);
			this.fraCellSettings.Controls.Add(this.lblCellValue);
			this.fraCellSettings.Location = new System.Drawing.Point(4, 299);
			this.fraCellSettings.Name = "fraCellSettings";
			this.fraCellSettings.Size = new System.Drawing.Size(761, 161);
			this.fraCellSettings.TabIndex = 1;
			this.fraCellSettings.TabStop = false;
			this.fraCellSettings.Text = "Cell Settings";
			//
			//txtComment
			//
			this.txtComment.Location = new System.Drawing.Point(80, 128);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(673, 20);
			this.txtComment.TabIndex = 13;
			this.txtComment.TextChanged += new System.EventHandler(this.txtComment_Change);
			//
			//txtLogic
			//
			this.txtLogic.AcceptsTab = false;
			this.txtLogic.BracketHighlightingInclusive = true;
			this.txtLogic.BracketHighlightingVisible = true;
			Document1.Multiline = false;
			this.txtLogic.Document = Document1;
			this.txtLogic.HideSelection = true;
			this.txtLogic.IndentationGuidesVisible = false;
			this.txtLogic.IndicatorMarginVisible = false;
			this.txtLogic.Location = new System.Drawing.Point(80, 96);
			this.txtLogic.Name = "txtLogic";
			this.txtLogic.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
			this.txtLogic.SelectionMarginWidth = 5;
			this.txtLogic.Size = new System.Drawing.Size(673, 22);
			this.txtLogic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtLogic.TabIndex = 9;
			this.txtLogic.TextChanged += new System.EventHandler(this.txtLogic_Change);
			//
			//optAlwaysQualify
			//
			this.optAlwaysQualify.BackColor = System.Drawing.SystemColors.Control;
			this.optAlwaysQualify.Cursor = System.Windows.Forms.Cursors.Default;
			this.optAlwaysQualify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.optAlwaysQualify.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optAlwaysQualify.Location = new System.Drawing.Point(64, 54);
			this.optAlwaysQualify.Name = "optAlwaysQualify";
			this.optAlwaysQualify.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optAlwaysQualify.Size = new System.Drawing.Size(121, 17);
			this.optAlwaysQualify.TabIndex = 7;
			this.optAlwaysQualify.TabStop = true;
			this.optAlwaysQualify.Text = "Always qualify";
			this.optAlwaysQualify.UseVisualStyleBackColor = true;
			this.optAlwaysQualify.CheckedChanged += new System.EventHandler(this.optAlwaysQualify_CheckedChanged);
			//
			//optQualifyIfTrue
			//
			this.optQualifyIfTrue.BackColor = System.Drawing.SystemColors.Control;
			this.optQualifyIfTrue.Cursor = System.Windows.Forms.Cursors.Default;
			this.optQualifyIfTrue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.optQualifyIfTrue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optQualifyIfTrue.Location = new System.Drawing.Point(64, 72);
			this.optQualifyIfTrue.Name = "optQualifyIfTrue";
			this.optQualifyIfTrue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optQualifyIfTrue.Size = new System.Drawing.Size(257, 17);
			this.optQualifyIfTrue.TabIndex = 8;
			this.optQualifyIfTrue.TabStop = true;
			this.optQualifyIfTrue.Text = "Qualify if the following logic evaluates to true:";
			this.optQualifyIfTrue.UseVisualStyleBackColor = true;
			this.optQualifyIfTrue.CheckedChanged += new System.EventHandler(this.optQualifyIfTrue_CheckedChanged);
			//
			//ctrlNameMaskEdit
			//
			this.ctrlNameMaskEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.ctrlNameMaskEdit.Location = new System.Drawing.Point(240, 24);
			this.ctrlNameMaskEdit.Name = "ctrlNameMaskEdit";
			this.ctrlNameMaskEdit.Size = new System.Drawing.Size(177, 20);
			this.ctrlNameMaskEdit.TabIndex = 3;
			this.ctrlNameMaskEdit.Change += new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NameMaskEdit.ChangeHandler(this.ctrlNameMaskEdit_Change);
			//
			//ctrlValueNumTextBox
			//
			this.ctrlValueNumTextBox.Location = new System.Drawing.Point(80, 24);
			this.ctrlValueNumTextBox.MaxLength = 9;
			this.ctrlValueNumTextBox.Name = "ctrlValueNumTextBox";
			this.ctrlValueNumTextBox.Size = new System.Drawing.Size(73, 20);
			this.ctrlValueNumTextBox.TabIndex = 1;
			this.ctrlValueNumTextBox.Text = "0";
			this.ctrlValueNumTextBox.Change += new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox.ChangeHandler(this.ctrlValueNumTextBox_Change);
			//
			//ctrlLimitNumTextBox
			//
			this.ctrlLimitNumTextBox.Location = new System.Drawing.Point(496, 24);
			this.ctrlLimitNumTextBox.MaxLength = 9;
			this.ctrlLimitNumTextBox.Name = "ctrlLimitNumTextBox";
			this.ctrlLimitNumTextBox.Size = new System.Drawing.Size(73, 20);
			this.ctrlLimitNumTextBox.TabIndex = 5;
			this.ctrlLimitNumTextBox.Text = "0";
			this.ctrlLimitNumTextBox.Change += new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox.ChangeHandler(this.ctrlLimitNumTextBox_Change);
			//
			//lblCellLimitExceed
			//
			this.lblCellLimitExceed.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellLimitExceed.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellLimitExceed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCellLimitExceed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellLimitExceed.Location = new System.Drawing.Point(576, 25);
			this.lblCellLimitExceed.Name = "lblCellLimitExceed";
			this.lblCellLimitExceed.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellLimitExceed.Size = new System.Drawing.Size(125, 17);
			this.lblCellLimitExceed.TabIndex = 6;
			this.lblCellLimitExceed.Text = "(may be exceeded)";
			//
			//lblComment
			//
			this.lblComment.BackColor = System.Drawing.SystemColors.Control;
			this.lblComment.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(8, 131);
			this.lblComment.Name = "lblComment";
			this.lblComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblComment.Size = new System.Drawing.Size(72, 17);
			this.lblComment.TabIndex = 12;
			this.lblComment.Text = "Comment";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblCellLimit
			//
			this.lblCellLimit.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellLimit.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCellLimit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellLimit.Location = new System.Drawing.Point(423, 25);
			this.lblCellLimit.Name = "lblCellLimit";
			this.lblCellLimit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellLimit.Size = new System.Drawing.Size(66, 17);
			this.lblCellLimit.TabIndex = 4;
			this.lblCellLimit.Text = "Cell Limit";
			this.lblCellLimit.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblCellName
			//
			this.lblCellName.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCellName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellName.Location = new System.Drawing.Point(172, 25);
			this.lblCellName.Name = "lblCellName";
			this.lblCellName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellName.Size = new System.Drawing.Size(61, 17);
			this.lblCellName.TabIndex = 2;
			this.lblCellName.Text = "Cell Name";
			this.lblCellName.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblCellValue
			//
			this.lblCellValue.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCellValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellValue.Location = new System.Drawing.Point(4, 25);
			this.lblCellValue.Name = "lblCellValue";
			this.lblCellValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellValue.Size = new System.Drawing.Size(76, 17);
			this.lblCellValue.TabIndex = 0;
			this.lblCellValue.Text = "Value (Code)";
			this.lblCellValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//fraQuotaCells
			//
			this.fraQuotaCells.Controls.Add(this.cmdImport);
			this.fraQuotaCells.Controls.Add(this.cmdExport);
			this.fraQuotaCells.Controls.Add(this.lvQuotaCells);
			this.fraQuotaCells.Controls.Add(this.cmdQuickPrint);
			this.fraQuotaCells.Controls.Add(this.cmdCut);
			this.fraQuotaCells.Controls.Add(this.cmdCopy);
			this.fraQuotaCells.Controls.Add(this.cmdPaste);
			this.fraQuotaCells.Controls.Add(this.cmdMoveDown);
			this.fraQuotaCells.Controls.Add(this.cmdMoveUp);
			this.fraQuotaCells.Controls.Add(this.cmdDelete);
			this.fraQuotaCells.Controls.Add(this.cmdAdd);
			this.fraQuotaCells.Location = new System.Drawing.Point(4, 3);
			this.fraQuotaCells.Name = "fraQuotaCells";
			this.fraQuotaCells.Size = new System.Drawing.Size(761, 289);
			this.fraQuotaCells.TabIndex = 0;
			this.fraQuotaCells.TabStop = false;
			this.fraQuotaCells.Text = "Quota Cells";
			//
			//cmdImport
			//
			this.cmdImport.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdImport.BackColor = System.Drawing.SystemColors.Control;
			this.cmdImport.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdImport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdImport.Location = new System.Drawing.Point(536, 256);
			this.cmdImport.Name = "cmdImport";
			this.cmdImport.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdImport.Size = new System.Drawing.Size(81, 25);
			this.cmdImport.TabIndex = 11;
			this.cmdImport.Text = "Import...";
			this.cmdImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdImport.UseVisualStyleBackColor = true;
			this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
			//
			//cmdExport
			//
			this.cmdExport.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdExport.BackColor = System.Drawing.SystemColors.Control;
			this.cmdExport.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdExport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdExport.Location = new System.Drawing.Point(632, 256);
			this.cmdExport.Name = "cmdExport";
			this.cmdExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdExport.Size = new System.Drawing.Size(81, 25);
			this.cmdExport.TabIndex = 12;
			this.cmdExport.Text = "Export...";
			this.cmdExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdExport.UseVisualStyleBackColor = true;
			this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
			//
			//lvQuotaCells
			//
			this.lvQuotaCells.HideSelection = false;
			this.lvQuotaCells.Location = new System.Drawing.Point(8, 16);
			this.lvQuotaCells.Name = "lvQuotaCells";
			this.lvQuotaCells.Size = new System.Drawing.Size(705, 233);
			this.lvQuotaCells.TabIndex = 0;
			this.lvQuotaCells.UseCompatibleStateImageBehavior = false;
			this.lvQuotaCells.Click += new System.EventHandler(this.lvQuotaCells_Click);
			this.lvQuotaCells.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvQuotaCells_KeyDown);
			this.lvQuotaCells.Leave += new System.EventHandler(this.lvQuotaCells_LostFocus);
			this.lvQuotaCells.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvQuotaCells_MouseUp);
			//
			//quotaSettingsGroupBox
			//
			this.quotaSettingsGroupBox.Controls.Add(this.cellOrderMethodLabel);
			this.quotaSettingsGroupBox.Controls.Add(this.cellOrderMethodCombobox);
			this.quotaSettingsGroupBox.Controls.Add(this.randomizeSubsetPanel);
			this.quotaSettingsGroupBox.Controls.Add(this.lblDisqualifiedQuestion);
			this.quotaSettingsGroupBox.Controls.Add(this.cboDisqualifiedQuestion);
			this.quotaSettingsGroupBox.Location = new System.Drawing.Point(4, 470);
			this.quotaSettingsGroupBox.Name = "quotaSettingsGroupBox";
			this.quotaSettingsGroupBox.Size = new System.Drawing.Size(761, 91);
			this.quotaSettingsGroupBox.TabIndex = 2;
			this.quotaSettingsGroupBox.TabStop = false;
			this.quotaSettingsGroupBox.Text = "Quota Settings";
			//
			//cellOrderMethodLabel
			//
			this.cellOrderMethodLabel.AutoSize = true;
			this.cellOrderMethodLabel.Location = new System.Drawing.Point(77, 23);
			this.cellOrderMethodLabel.Name = "cellOrderMethodLabel";
			this.cellOrderMethodLabel.Size = new System.Drawing.Size(169, 13);
			this.cellOrderMethodLabel.TabIndex = 5;
			this.cellOrderMethodLabel.Text = "Check for cell membership method";
			//
			//cellOrderMethodCombobox
			//
			this.cellOrderMethodCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cellOrderMethodCombobox.FormattingEnabled = true;
			this.cellOrderMethodCombobox.Items.AddRange(new object[] {"Sequentially", "Least Fill (Percentage)", "Least Fill (Counts)", "Randomize All", "Randomize Subset"});
			this.cellOrderMethodCombobox.Location = new System.Drawing.Point(253, 19);
			this.cellOrderMethodCombobox.Name = "cellOrderMethodCombobox";
			this.cellOrderMethodCombobox.Size = new System.Drawing.Size(150, 21);
			this.cellOrderMethodCombobox.TabIndex = 1;
			this.cellOrderMethodCombobox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			//
			//randomizeSubsetPanel
			//
			this.randomizeSubsetPanel.Controls.Add(this.lblRandRangeBegin);
			this.randomizeSubsetPanel.Controls.Add(this.cboRandRangeBegin);
			this.randomizeSubsetPanel.Controls.Add(this.lblRandRangeEnd);
			this.randomizeSubsetPanel.Controls.Add(this.cboRandRangeEnd);
			this.randomizeSubsetPanel.Location = new System.Drawing.Point(415, 19);
			this.randomizeSubsetPanel.Name = "randomizeSubsetPanel";
			this.randomizeSubsetPanel.Size = new System.Drawing.Size(342, 34);
			this.randomizeSubsetPanel.TabIndex = 2;
			//
			//lblRandRangeBegin
			//
			this.lblRandRangeBegin.BackColor = System.Drawing.SystemColors.Control;
			this.lblRandRangeBegin.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRandRangeBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblRandRangeBegin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRandRangeBegin.Location = new System.Drawing.Point(2, 4);
			this.lblRandRangeBegin.Name = "lblRandRangeBegin";
			this.lblRandRangeBegin.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRandRangeBegin.Size = new System.Drawing.Size(38, 17);
			this.lblRandRangeBegin.TabIndex = 7;
			this.lblRandRangeBegin.Text = "Begin";
			this.lblRandRangeBegin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//cboRandRangeBegin
			//
			this.cboRandRangeBegin.BackColor = System.Drawing.SystemColors.Window;
			this.cboRandRangeBegin.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboRandRangeBegin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRandRangeBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cboRandRangeBegin.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboRandRangeBegin.Location = new System.Drawing.Point(42, 0);
			this.cboRandRangeBegin.Name = "cboRandRangeBegin";
			this.cboRandRangeBegin.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboRandRangeBegin.Size = new System.Drawing.Size(129, 21);
			this.cboRandRangeBegin.TabIndex = 8;
			this.cboRandRangeBegin.SelectedIndexChanged += new System.EventHandler(this.cboRandRangeBegin_SelectedIndexChanged);
			//
			//lblRandRangeEnd
			//
			this.lblRandRangeEnd.BackColor = System.Drawing.SystemColors.Control;
			this.lblRandRangeEnd.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRandRangeEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblRandRangeEnd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRandRangeEnd.Location = new System.Drawing.Point(178, 4);
			this.lblRandRangeEnd.Name = "lblRandRangeEnd";
			this.lblRandRangeEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRandRangeEnd.Size = new System.Drawing.Size(30, 17);
			this.lblRandRangeEnd.TabIndex = 9;
			this.lblRandRangeEnd.Text = "End";
			this.lblRandRangeEnd.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//cboRandRangeEnd
			//
			this.cboRandRangeEnd.BackColor = System.Drawing.SystemColors.Window;
			this.cboRandRangeEnd.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboRandRangeEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRandRangeEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cboRandRangeEnd.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboRandRangeEnd.Location = new System.Drawing.Point(210, 0);
			this.cboRandRangeEnd.Name = "cboRandRangeEnd";
			this.cboRandRangeEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboRandRangeEnd.Size = new System.Drawing.Size(129, 21);
			this.cboRandRangeEnd.TabIndex = 10;
			this.cboRandRangeEnd.SelectedIndexChanged += new System.EventHandler(this.cboRandRangeEnd_SelectedIndexChanged);
			//
			//lblDisqualifiedQuestion
			//
			this.lblDisqualifiedQuestion.BackColor = System.Drawing.SystemColors.Control;
			this.lblDisqualifiedQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblDisqualifiedQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblDisqualifiedQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDisqualifiedQuestion.Location = new System.Drawing.Point(9, 59);
			this.lblDisqualifiedQuestion.Name = "lblDisqualifiedQuestion";
			this.lblDisqualifiedQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblDisqualifiedQuestion.Size = new System.Drawing.Size(237, 13);
			this.lblDisqualifiedQuestion.TabIndex = 11;
			this.lblDisqualifiedQuestion.Text = "Respondents that do not qualify skip to question";
			this.lblDisqualifiedQuestion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//cboDisqualifiedQuestion
			//
			this.cboDisqualifiedQuestion.BackColor = System.Drawing.SystemColors.Window;
			this.cboDisqualifiedQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboDisqualifiedQuestion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDisqualifiedQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cboDisqualifiedQuestion.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboDisqualifiedQuestion.Location = new System.Drawing.Point(253, 57);
			this.cboDisqualifiedQuestion.Name = "cboDisqualifiedQuestion";
			this.cboDisqualifiedQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboDisqualifiedQuestion.Size = new System.Drawing.Size(150, 21);
			this.cboDisqualifiedQuestion.TabIndex = 3;
			this.cboDisqualifiedQuestion.SelectedIndexChanged += new System.EventHandler(this.cboDisqualifiedQuestion_SelectedIndexChanged);
			//
			//_tabQuotaControl_Tab3
			//
			this._tabQuotaControl_Tab3.Controls.Add(this.fraAllowContinue);
			this._tabQuotaControl_Tab3.Location = new System.Drawing.Point(4, 22);
			this._tabQuotaControl_Tab3.Name = "_tabQuotaControl_Tab3";
			this._tabQuotaControl_Tab3.Size = new System.Drawing.Size(769, 561);
			this._tabQuotaControl_Tab3.TabIndex = 2;
			this._tabQuotaControl_Tab3.Text = "Advanced";
			//
			//fraAllowContinue
			//
			this.fraAllowContinue.Controls.Add(this.chkCompletionRate);
			this.fraAllowContinue.Controls.Add(this.chkTimeLimit);
			this.fraAllowContinue.Controls.Add(this.optInProcess);
			this.fraAllowContinue.Controls.Add(this.optCompletes);
			this.fraAllowContinue.Controls.Add(this.ctrlTimeLimitNumTextBox);
			this.fraAllowContinue.Controls.Add(this.ctrlCompletionRateNumTextBox);
			this.fraAllowContinue.Controls.Add(this.lblCompletionRatePost);
			this.fraAllowContinue.Controls.Add(this.lblCompletionRatePre);
			this.fraAllowContinue.Controls.Add(this.lblTimeLimitPost);
			this.fraAllowContinue.Controls.Add(this.lblTimeLimitPre);
			this.fraAllowContinue.Controls.Add(this.lblInProcess);
			this.fraAllowContinue.Controls.Add(this.lblCompletes);
			this.fraAllowContinue.Location = new System.Drawing.Point(3, 3);
			this.fraAllowContinue.Name = "fraAllowContinue";
			this.fraAllowContinue.Size = new System.Drawing.Size(761, 233);
			this.fraAllowContinue.TabIndex = 0;
			this.fraAllowContinue.TabStop = false;
			this.fraAllowContinue.Text = "Predictive Quota Control";
			//
			//chkCompletionRate
			//
			this.chkCompletionRate.BackColor = System.Drawing.SystemColors.Control;
			this.chkCompletionRate.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkCompletionRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.chkCompletionRate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkCompletionRate.Location = new System.Drawing.Point(56, 176);
			this.chkCompletionRate.Name = "chkCompletionRate";
			this.chkCompletionRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkCompletionRate.Size = new System.Drawing.Size(175, 17);
			this.chkCompletionRate.TabIndex = 8;
			this.chkCompletionRate.Text = "Use projected completion rate";
			this.chkCompletionRate.UseVisualStyleBackColor = true;
			this.chkCompletionRate.CheckStateChanged += new System.EventHandler(this.chkCompletionRate_CheckStateChanged);
			//
			//chkTimeLimit
			//
			this.chkTimeLimit.BackColor = System.Drawing.SystemColors.Control;
			this.chkTimeLimit.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkTimeLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.chkTimeLimit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkTimeLimit.Location = new System.Drawing.Point(56, 128);
			this.chkTimeLimit.Name = "chkTimeLimit";
			this.chkTimeLimit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkTimeLimit.Size = new System.Drawing.Size(114, 17);
			this.chkTimeLimit.TabIndex = 4;
			this.chkTimeLimit.Text = "Use time limit";
			this.chkTimeLimit.UseVisualStyleBackColor = true;
			this.chkTimeLimit.CheckStateChanged += new System.EventHandler(this.chkTimeLimit_CheckStateChanged);
			//
			//optInProcess
			//
			this.optInProcess.BackColor = System.Drawing.SystemColors.Control;
			this.optInProcess.Cursor = System.Windows.Forms.Cursors.Default;
			this.optInProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.optInProcess.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optInProcess.Location = new System.Drawing.Point(16, 80);
			this.optInProcess.Name = "optInProcess";
			this.optInProcess.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optInProcess.Size = new System.Drawing.Size(180, 17);
			this.optInProcess.TabIndex = 2;
			this.optInProcess.TabStop = true;
			this.optInProcess.Text = "Use Predictive Quota Control";
			this.optInProcess.UseVisualStyleBackColor = true;
			this.optInProcess.CheckedChanged += new System.EventHandler(this.optPredictQuota_CheckedChanged);
			//
			//optCompletes
			//
			this.optCompletes.BackColor = System.Drawing.SystemColors.Control;
			this.optCompletes.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCompletes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.optCompletes.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCompletes.Location = new System.Drawing.Point(16, 24);
			this.optCompletes.Name = "optCompletes";
			this.optCompletes.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCompletes.Size = new System.Drawing.Size(721, 17);
			this.optCompletes.TabIndex = 0;
			this.optCompletes.TabStop = true;
			this.optCompletes.Text = "Do not use Predictive Quota Control";
			this.optCompletes.UseVisualStyleBackColor = true;
			this.optCompletes.CheckedChanged += new System.EventHandler(this.optPredictQuota_CheckedChanged);
			//
			//ctrlTimeLimitNumTextBox
			//
			this.ctrlTimeLimitNumTextBox.Location = new System.Drawing.Point(283, 152);
			this.ctrlTimeLimitNumTextBox.MaxLength = 6;
			this.ctrlTimeLimitNumTextBox.Name = "ctrlTimeLimitNumTextBox";
			this.ctrlTimeLimitNumTextBox.Size = new System.Drawing.Size(54, 20);
			this.ctrlTimeLimitNumTextBox.TabIndex = 6;
			this.ctrlTimeLimitNumTextBox.Text = "0";
			//
			//ctrlCompletionRateNumTextBox
			//
			this.ctrlCompletionRateNumTextBox.Location = new System.Drawing.Point(144, 197);
			this.ctrlCompletionRateNumTextBox.MaxLength = 3;
			this.ctrlCompletionRateNumTextBox.Name = "ctrlCompletionRateNumTextBox";
			this.ctrlCompletionRateNumTextBox.Size = new System.Drawing.Size(41, 20);
			this.ctrlCompletionRateNumTextBox.TabIndex = 10;
			this.ctrlCompletionRateNumTextBox.Text = "0";
			//
			//lblCompletionRatePost
			//
			this.lblCompletionRatePost.BackColor = System.Drawing.SystemColors.Control;
			this.lblCompletionRatePost.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCompletionRatePost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCompletionRatePost.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCompletionRatePost.Location = new System.Drawing.Point(188, 200);
			this.lblCompletionRatePost.Name = "lblCompletionRatePost";
			this.lblCompletionRatePost.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCompletionRatePost.Size = new System.Drawing.Size(384, 17);
			this.lblCompletionRatePost.TabIndex = 11;
			this.lblCompletionRatePost.Text = "percent of \"in progress\" respondents will complete the survey";
			//
			//lblCompletionRatePre
			//
			this.lblCompletionRatePre.BackColor = System.Drawing.SystemColors.Control;
			this.lblCompletionRatePre.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCompletionRatePre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCompletionRatePre.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCompletionRatePre.Location = new System.Drawing.Point(56, 200);
			this.lblCompletionRatePre.Name = "lblCompletionRatePre";
			this.lblCompletionRatePre.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCompletionRatePre.Size = new System.Drawing.Size(88, 17);
			this.lblCompletionRatePre.TabIndex = 9;
			this.lblCompletionRatePre.Text = "Assume that";
			this.lblCompletionRatePre.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblTimeLimitPost
			//
			this.lblTimeLimitPost.BackColor = System.Drawing.SystemColors.Control;
			this.lblTimeLimitPost.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTimeLimitPost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblTimeLimitPost.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTimeLimitPost.Location = new System.Drawing.Point(339, 154);
			this.lblTimeLimitPost.Name = "lblTimeLimitPost";
			this.lblTimeLimitPost.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTimeLimitPost.Size = new System.Drawing.Size(311, 17);
			this.lblTimeLimitPost.TabIndex = 7;
			this.lblTimeLimitPost.Text = "minutes have transpired since entering the quota cell";
			//
			//lblTimeLimitPre
			//
			this.lblTimeLimitPre.BackColor = System.Drawing.SystemColors.Control;
			this.lblTimeLimitPre.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTimeLimitPre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblTimeLimitPre.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTimeLimitPre.Location = new System.Drawing.Point(39, 154);
			this.lblTimeLimitPre.Name = "lblTimeLimitPre";
			this.lblTimeLimitPre.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTimeLimitPre.Size = new System.Drawing.Size(242, 17);
			this.lblTimeLimitPre.TabIndex = 5;
			this.lblTimeLimitPre.Text = "Count a respondent as \"in progress\" until";
			this.lblTimeLimitPre.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblInProcess
			//
			this.lblInProcess.BackColor = System.Drawing.SystemColors.Control;
			this.lblInProcess.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblInProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblInProcess.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblInProcess.Location = new System.Drawing.Point(32, 96);
			this.lblInProcess.Name = "lblInProcess";
			this.lblInProcess.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblInProcess.Size = new System.Drawing.Size(721, 33);
			this.lblInProcess.TabIndex = 3;
			this.lblInProcess.Text = resources.GetString("lblInProcess.Text");
			//
			//lblCompletes
			//
			this.lblCompletes.BackColor = System.Drawing.SystemColors.Control;
			this.lblCompletes.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCompletes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCompletes.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCompletes.Location = new System.Drawing.Point(32, 40);
			this.lblCompletes.Name = "lblCompletes";
			this.lblCompletes.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCompletes.Size = new System.Drawing.Size(721, 33);
			this.lblCompletes.TabIndex = 1;
			this.lblCompletes.Text = resources.GetString("lblCompletes.Text");
			//
			//_tabQuotaControl_Tab4
			//
			this._tabQuotaControl_Tab4.Controls.Add(this.ctrlSkipLogic);
			this._tabQuotaControl_Tab4.Location = new System.Drawing.Point(4, 22);
			this._tabQuotaControl_Tab4.Name = "_tabQuotaControl_Tab4";
			this._tabQuotaControl_Tab4.Size = new System.Drawing.Size(769, 561);
			this._tabQuotaControl_Tab4.TabIndex = 3;
			this._tabQuotaControl_Tab4.Text = "Skip Logic";
			//
			//ctrlSkipLogic
			//
			this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.ctrlSkipLogic.Location = new System.Drawing.Point(3, 3);
			this.ctrlSkipLogic.Name = "ctrlSkipLogic";
			this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
			this.ctrlSkipLogic.TabIndex = 0;
			//
			//QuotaControlForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(792, 640);
			this.ControlBox = false;
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.tabQuotaControl);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "QuotaControlForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Quota Control";
			this.Load += new System.EventHandler(this.dlgQuotaControl_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.QuotaControlForm_HelpRequested);
			this.tabQuotaControl.ResumeLayout(false);
			this._tabQuotaControl_Tab1.ResumeLayout(false);
			this.fraCellSettings.ResumeLayout(false);
			this.fraCellSettings.PerformLayout();
			this.fraQuotaCells.ResumeLayout(false);
			this.quotaSettingsGroupBox.ResumeLayout(false);
			this.quotaSettingsGroupBox.PerformLayout();
			this.randomizeSubsetPanel.ResumeLayout(false);
			this._tabQuotaControl_Tab3.ResumeLayout(false);
			this.fraAllowContinue.ResumeLayout(false);
			this.fraAllowContinue.PerformLayout();
			this._tabQuotaControl_Tab4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

}
