using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;

namespace BRASATEC.ZaldeVia.Forms
{
	partial class TextForm
	{
		private IContainer components;
		public ToolTip ToolTipMain;
		public Button cmdAdvanced;
		public Button cmdRename;
		public Button cmdOK;
		public Button cmdCancel;
		public Button cmdPreview;
		private TabPage _tabSettings_Tab1;
		private TabPage _tabSettings_Tab2;
		private TabPage _tabSettings_Tab3;
		public TabControl tabSettings;
		public PictureBox picSettings;
		private GroupBox _fraQuestWidth_1;
		public Label lblQuestWidth;
		private SkipEditor ctrlSkipLogic;
		private FormattedTextEditor ctlFooterText;
		private FormattedTextEditor ctlBodyText;
		private FormattedTextEditor ctlHeader2Text;
		private FormattedTextEditor ctlHeader1Text;
		private NumericTextBox ctlQuestWidth;
		public GroupBox[] fraQuestWidth = new GroupBox[2];

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ToolTipMain = new ToolTip(this.components);
			this.cmdAdvanced = new Button();
			this.cmdRename = new Button();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.cmdPreview = new Button();
			this.tabSettings = new TabControl();
			this._tabSettings_Tab1 = new TabPage();
			this._tabSettings_Tab2 = new TabPage();
			this.picSettings = new PictureBox();
			this._fraQuestWidth_1 = new GroupBox();
			this.lblQuestWidth = new Label();
			this._tabSettings_Tab3 = new TabPage();
			this.ctlFooterText = new FormattedTextEditor();
			this.ctlBodyText = new FormattedTextEditor();
			this.ctlHeader2Text = new FormattedTextEditor();
			this.ctlHeader1Text = new FormattedTextEditor();
			this.ctlQuestWidth = new NumericTextBox();
			this.ctrlSkipLogic = new SkipEditor();
			this.tabSettings.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			((ISupportInitialize)this.picSettings).BeginInit();
			this.picSettings.SuspendLayout();
			this._fraQuestWidth_1.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdAdvanced
			// 
			this.cmdAdvanced.BackColor = SystemColors.Control;
			this.cmdAdvanced.Cursor = Cursors.Default;
			this.cmdAdvanced.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdvanced.ForeColor = SystemColors.ControlText;
			this.cmdAdvanced.Location = new Point(112, 544);
			this.cmdAdvanced.Name = "cmdAdvanced";
			this.cmdAdvanced.RightToLeft = RightToLeft.No;
			this.cmdAdvanced.Size = new Size(89, 25);
			this.cmdAdvanced.TabIndex = 2;
			this.cmdAdvanced.Text = "&Advanced...";
			this.cmdAdvanced.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdAdvanced.UseVisualStyleBackColor = true;
			this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
			// 
			// cmdRename
			// 
			this.cmdRename.BackColor = SystemColors.Control;
			this.cmdRename.Cursor = Cursors.Default;
			this.cmdRename.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdRename.ForeColor = SystemColors.ControlText;
			this.cmdRename.Location = new Point(8, 544);
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.RightToLeft = RightToLeft.No;
			this.cmdRename.Size = new Size(89, 25);
			this.cmdRename.TabIndex = 1;
			this.cmdRename.Text = "&Rename";
			this.cmdRename.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdRename.UseVisualStyleBackColor = true;
			this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = SystemColors.Control;
			this.cmdOK.Cursor = Cursors.Default;
			this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Location = new Point(592, 544);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = RightToLeft.No;
			this.cmdOK.Size = new Size(89, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "&OK";
			this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = SystemColors.Control;
			this.cmdCancel.Cursor = Cursors.Default;
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Location = new Point(696, 544);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new Size(89, 25);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdPreview
			// 
			this.cmdPreview.BackColor = SystemColors.Control;
			this.cmdPreview.Cursor = Cursors.Default;
			this.cmdPreview.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdPreview.ForeColor = SystemColors.ControlText;
			this.cmdPreview.Location = new Point(488, 544);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.RightToLeft = RightToLeft.No;
			this.cmdPreview.Size = new Size(89, 25);
			this.cmdPreview.TabIndex = 3;
			this.cmdPreview.Text = "&Preview";
			this.cmdPreview.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
			// 
			// tabSettings
			// 
			this.tabSettings.Controls.Add(this._tabSettings_Tab1);
			this.tabSettings.Controls.Add(this._tabSettings_Tab2);
			this.tabSettings.Controls.Add(this._tabSettings_Tab3);
			this.tabSettings.Location = new Point(8, 8);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new Size(777, 529);
			this.tabSettings.TabIndex = 0;
			this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
			// 
			// _tabSettings_Tab1
			// 
			this._tabSettings_Tab1.Location = new Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new Size(769, 503);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Question Text";
			this._tabSettings_Tab1.Controls.Add(this.ctlFooterText);
			this._tabSettings_Tab1.Controls.Add(this.ctlBodyText);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader2Text);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader1Text);
			// 
			// _tabSettings_Tab2
			// 
			this._tabSettings_Tab2.Controls.Add(this.picSettings);
			this._tabSettings_Tab2.Location = new Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new Size(769, 503);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Settings";
			// 
			// picSettings
			// 
			this.picSettings.BackColor = SystemColors.Control;
			this.picSettings.Controls.Add(this._fraQuestWidth_1);
			this.picSettings.Cursor = Cursors.Default;
			this.picSettings.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.picSettings.Location = new Point(4, 3);
			this.picSettings.Name = "picSettings";
			this.picSettings.Size = new Size(761, 497);
			this.picSettings.TabIndex = 6;
			this.picSettings.TabStop = false;
			// 
			// _fraQuestWidth_1
			// 
			this._fraQuestWidth_1.Controls.Add(this.ctlQuestWidth);
			this._fraQuestWidth_1.Controls.Add(this.lblQuestWidth);
			this._fraQuestWidth_1.Location = new Point(8, 8);
			this._fraQuestWidth_1.Name = "_fraQuestWidth_1";
			this._fraQuestWidth_1.RightToLeft = RightToLeft.No;
			this._fraQuestWidth_1.Size = new Size(321, 65);
			this._fraQuestWidth_1.TabIndex = 0;
			this._fraQuestWidth_1.TabStop = false;
			this._fraQuestWidth_1.Text = "Question Width";
			// 
			// lblQuestWidth
			// 
			this.lblQuestWidth.BackColor = SystemColors.Control;
			this.lblQuestWidth.Cursor = Cursors.Default;
			this.lblQuestWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestWidth.ForeColor = SystemColors.ControlText;
			this.lblQuestWidth.Location = new Point(8, 27);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.RightToLeft = RightToLeft.No;
			this.lblQuestWidth.Size = new Size(121, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = ContentAlignment.TopRight;
			// 
			// _tabSettings_Tab3
			// 
			this._tabSettings_Tab3.Controls.Add(this.ctrlSkipLogic);
			this._tabSettings_Tab3.Location = new Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new Size(769, 503);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Skip Logic";
			// 
			// ctlFooterText
			// 
			this.ctlFooterText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlFooterText.Label = "Footer";
			this.ctlFooterText.Location = new Point(1, 376);
			this.ctlFooterText.Name = "ctlFooterText";
			this.ctlFooterText.Size = new Size(759, 105);
			this.ctlFooterText.TabIndex = 3;
			// 
			// ctlBodyText
			// 
			this.ctlBodyText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlBodyText.Label = "Body";
			this.ctlBodyText.Location = new Point(1, 256);
			this.ctlBodyText.Name = "ctlBodyText";
			this.ctlBodyText.Size = new Size(759, 105);
			this.ctlBodyText.TabIndex = 2;
			// 
			// ctlHeader2Text
			// 
			this.ctlHeader2Text.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader2Text.Label = "Header 2";
			this.ctlHeader2Text.Location = new Point(1, 136);
			this.ctlHeader2Text.Name = "ctlHeader2Text";
			this.ctlHeader2Text.Size = new Size(759, 105);
			this.ctlHeader2Text.TabIndex = 1;
			// 
			// ctlHeader1Text
			// 
			this.ctlHeader1Text.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader1Text.Label = "Header 1";
			this.ctlHeader1Text.Location = new Point(1, 16);
			this.ctlHeader1Text.Name = "ctlHeader1Text";
			this.ctlHeader1Text.Padding = new Padding(2, 0, 0, 0);
			this.ctlHeader1Text.Size = new Size(759, 105);
			this.ctlHeader1Text.TabIndex = 0;
			// 
			// ctlQuestWidth
			// 
			this.ctlQuestWidth.Location = new Point(136, 26);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new Size(41, 20);
			this.ctlQuestWidth.TabIndex = 1;
			this.ctlQuestWidth.Text = "0";
			// 
			// ctrlSkipLogic
			// 
			this.ctrlSkipLogic.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctrlSkipLogic.HelpContextId = null;
			this.ctrlSkipLogic.Location = new Point(0, 0);
			this.ctrlSkipLogic.Name = "ctrlSkipLogic";
			this.ctrlSkipLogic.Size = new Size(769, 503);
			this.ctrlSkipLogic.TabIndex = 0;
			// 
			// TextForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new Size(794, 575);
			this.ControlBox = false;
			this.Controls.Add(this.cmdAdvanced);
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.tabSettings);
			this.Cursor = Cursors.Default;
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "TextForm";
			this.RightToLeft = RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Text";
			this.Load += new System.EventHandler(this.frmTEXTForm_Load);
			this.HelpRequested += new HelpEventHandler(this.frmTEXTForm_HelpRequested);
			this.tabSettings.ResumeLayout(false);
			this._tabSettings_Tab1.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			((ISupportInitialize)this.picSettings).EndInit();
			this.picSettings.ResumeLayout(false);
			this._fraQuestWidth_1.ResumeLayout(false);
			this._fraQuestWidth_1.PerformLayout();
			this._tabSettings_Tab3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializefraQuestWidth()
		{
			this.fraQuestWidth[1] = this._fraQuestWidth_1;
		}
	}
}
