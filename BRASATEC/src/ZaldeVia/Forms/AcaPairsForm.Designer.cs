using System;
using BRASATEC.LighthouseStudio.Interfaces;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.GlobalUtilities;
using BRASATEC.LighthouseStudio.DataStore.Classes;
using BRASATEC.LighthouseStudio.Modules;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using ZalmeRex.Core;
using ApplicationSettings = BRASATEC.LighthouseStudio.AppSettings.Properties.Settings;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class AcaPairsForm : Form, IJintControlProviderForm, IPreviewableForm
	{
		readonly IDialogService _dialogService;
		readonly ILicenseManager _licenseManager;

		public AcaPairsForm(IDialogService dialogService, ILicenseManager licenseManager)
		{
			this._dialogService = dialogService;
			this._licenseManager = licenseManager;

			//This call is required by the Windows Form Designer.
			InitializeComponent();
        }

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
        {
            if(Disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.ToolTip ToolTipMain;

		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabPage _tabSettings_Tab4;
		private System.Windows.Forms.TabPage _tabSettings_Tab5;
		public System.Windows.Forms.TabControl tabSettings;
		public BRASATEC.ZaldeVia.Controls.Attributes ctlAttributes;
		public BRASATEC.ZaldeVia.Controls.FormatEditor ctlAnchorText;
		public System.Windows.Forms.Button cmdAnchorText;
		public System.Windows.Forms.GroupBox fraAcaParFormat;
		public BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
		public BRASATEC.ZaldeVia.Components.NumericTextBox ctlLevelBorder;
		public BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellPadding;
		public BRASATEC.ZaldeVia.Controls.ColorPicker ctrlColor1;
		public BRASATEC.ZaldeVia.Controls.ColorPicker ctrlColor2;
		public System.Windows.Forms.Label lblCellPadding;
		public System.Windows.Forms.Label lblQuestBorder;
		public System.Windows.Forms.Label lblQuestWidth;
		public System.Windows.Forms.GroupBox fraQuestFormat;
		public System.Windows.Forms.PictureBox picFormat;
		public BRASATEC.ZaldeVia.Controls.AcaDesign ctlAcaDesign;
		public System.Windows.Forms.Button cmdRename;
		public System.Windows.Forms.Button cmdAdvanced;
		public System.Windows.Forms.Button cmdPreview;
		public System.Windows.Forms.Button cmdOK;
		public System.Windows.Forms.Button cmdCancel;
		public System.Windows.Forms.Label lblSkipLogic;
		public System.Windows.Forms.PictureBox picSkipLogic;
		public System.Windows.Forms.Label lblNote;
		

		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader1;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader2;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlOrText;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlFooter;
		private BRASATEC.ZaldeVia.Controls.FormatEditor ctlLevelText;

        public BRASATEC.ZaldeVia.Classes.AcaExercise Exercise
        {
            get { return m_oExercise; }
            set { m_oExercise = value; }
        }

        public int PreferredQIdx
        {
            set { m_lPreferredQIdx = value; }
        }

        public String HelpContextId { get; set; }

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaPairsForm));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlOrText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
			this.picFormat = new System.Windows.Forms.PictureBox();
			this.fraAcaParFormat = new System.Windows.Forms.GroupBox();
			this.ctlAnchorText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
			this.cmdAnchorText = new System.Windows.Forms.Button();
			this.ctlLevelText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
			this.fraQuestFormat = new System.Windows.Forms.GroupBox();
			this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlLevelBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctrlColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
			this.ctrlColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
			this.lblCellPadding = new System.Windows.Forms.Label();
			this.lblQuestBorder = new System.Windows.Forms.Label();
			this.lblQuestWidth = new System.Windows.Forms.Label();
			this.ctlAcaDesign = new BRASATEC.ZaldeVia.Controls.AcaDesign();
			this.cmdRename = new System.Windows.Forms.Button();
			this.cmdAdvanced = new System.Windows.Forms.Button();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.picSkipLogic = new System.Windows.Forms.PictureBox();
			this.lblSkipLogic = new System.Windows.Forms.Label();
			this.tabSettings = new System.Windows.Forms.TabControl();
			this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
			this.lblNote = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picFormat)).BeginInit();
			this.picFormat.SuspendLayout();
			this.fraAcaParFormat.SuspendLayout();
			this.fraQuestFormat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSkipLogic)).BeginInit();
			this.picSkipLogic.SuspendLayout();
			this.tabSettings.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this._tabSettings_Tab4.SuspendLayout();
			this._tabSettings_Tab5.SuspendLayout();
			this.SuspendLayout();
			//
			//ctlHeader1
			//
			this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader1.Label = "Header1";
			this.ctlHeader1.Location = new System.Drawing.Point(3, 16);
			this.ctlHeader1.Name = "ctlHeader1";
			this.ctlHeader1.Size = new System.Drawing.Size(757, 105);
			this.ctlHeader1.TabIndex = 0;
			//
			//ctlHeader2
			//
			this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader2.Label = "Header 2";
			this.ctlHeader2.Location = new System.Drawing.Point(3, 136);
			this.ctlHeader2.Name = "ctlHeader2";
			this.ctlHeader2.Size = new System.Drawing.Size(757, 105);
			this.ctlHeader2.TabIndex = 1;
			//
			//ctlOrText
			//
			this.ctlOrText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlOrText.Label = "Or Text";
			this.ctlOrText.Location = new System.Drawing.Point(3, 256);
			this.ctlOrText.Name = "ctlOrText";
			this.ctlOrText.Size = new System.Drawing.Size(757, 105);
			this.ctlOrText.TabIndex = 2;
			//
			//ctlFooter
			//
			this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlFooter.Label = "Footer";
			this.ctlFooter.Location = new System.Drawing.Point(3, 376);
			this.ctlFooter.Name = "ctlFooter";
			this.ctlFooter.Size = new System.Drawing.Size(757, 105);
			this.ctlFooter.TabIndex = 3;
			//
			//ctlAttributes
			//
			this.ctlAttributes.AllowLevelRanking = false;
			this.ctlAttributes.AttributeManager = null;
			this.ctlAttributes.AttributesUIUser = null;
			this.ctlAttributes.CondRelUIUser = null;
			this.ctlAttributes.ExerciseKey = null;
			this.ctlAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlAttributes.Location = new System.Drawing.Point(0, 0);
			this.ctlAttributes.Name = "ctlAttributes";
			this.ctlAttributes.ProhibitionsUIUser = null;
			this.ctlAttributes.Size = new System.Drawing.Size(761, 497);
			this.ctlAttributes.TabIndex = 0;
			//
			//picFormat
			//
			this.picFormat.BackColor = System.Drawing.SystemColors.Control;
			this.picFormat.Controls.Add(this.fraAcaParFormat);
			this.picFormat.Controls.Add(this.fraQuestFormat);
			this.picFormat.Cursor = System.Windows.Forms.Cursors.Default;
			this.picFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.picFormat.Location = new System.Drawing.Point(0, 0);
			this.picFormat.Name = "picFormat";
			this.picFormat.Size = new System.Drawing.Size(761, 497);
			this.picFormat.TabIndex = 5;
			this.picFormat.TabStop = false;
			//
			//fraAcaParFormat
			//
			this.fraAcaParFormat.Controls.Add(this.ctlAnchorText);
			this.fraAcaParFormat.Controls.Add(this.cmdAnchorText);
			this.fraAcaParFormat.Controls.Add(this.ctlLevelText);
			this.fraAcaParFormat.Location = new System.Drawing.Point(0, 168);
			this.fraAcaParFormat.Name = "fraAcaParFormat";
			this.fraAcaParFormat.Size = new System.Drawing.Size(761, 137);
			this.fraAcaParFormat.TabIndex = 1;
			this.fraAcaParFormat.TabStop = false;
			this.fraAcaParFormat.Text = "ACA Pairs Format";
			//
			//ctlAnchorText
			//
			this.ctlAnchorText.AutoSize = true;
			this.ctlAnchorText.Label = "Anchor Text";
			this.ctlAnchorText.Location = new System.Drawing.Point(264, 32);
			this.ctlAnchorText.Name = "ctlAnchorText";
			this.ctlAnchorText.ShowAlign = false;
			this.ctlAnchorText.ShowLabel = false;
			this.ctlAnchorText.Size = new System.Drawing.Size(33, 33);
			this.ctlAnchorText.TabIndex = 1;
			//
			//cmdAnchorText
			//
			this.cmdAnchorText.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAnchorText.Location = new System.Drawing.Point(112, 36);
			this.cmdAnchorText.Name = "cmdAnchorText";
			this.cmdAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAnchorText.Size = new System.Drawing.Size(145, 25);
			this.cmdAnchorText.TabIndex = 0;
			this.cmdAnchorText.Text = "Specify Anchor Text...";
			this.cmdAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdAnchorText.UseVisualStyleBackColor = true;
			this.cmdAnchorText.Click += new System.EventHandler(this.cmdAnchorText_Click);
			//
			//ctlLevelText
			//
			this.ctlLevelText.AutoSize = true;
			this.ctlLevelText.Label = "Level Text";
			this.ctlLevelText.Location = new System.Drawing.Point(51, 80);
			this.ctlLevelText.Name = "ctlLevelText";
			this.ctlLevelText.Size = new System.Drawing.Size(246, 38);
			this.ctlLevelText.TabIndex = 2;
			//
			//fraQuestFormat
			//
			this.fraQuestFormat.Controls.Add(this.ctlQuestWidth);
			this.fraQuestFormat.Controls.Add(this.ctlLevelBorder);
			this.fraQuestFormat.Controls.Add(this.ctlCellPadding);
			this.fraQuestFormat.Controls.Add(this.ctrlColor1);
			this.fraQuestFormat.Controls.Add(this.ctrlColor2);
			this.fraQuestFormat.Controls.Add(this.lblCellPadding);
			this.fraQuestFormat.Controls.Add(this.lblQuestBorder);
			this.fraQuestFormat.Controls.Add(this.lblQuestWidth);
			this.fraQuestFormat.Location = new System.Drawing.Point(0, 8);
			this.fraQuestFormat.Name = "fraQuestFormat";
			this.fraQuestFormat.Size = new System.Drawing.Size(761, 145);
			this.fraQuestFormat.TabIndex = 0;
			this.fraQuestFormat.TabStop = false;
			this.fraQuestFormat.Text = "Question Format";
			//
			//ctlQuestWidth
			//
			this.ctlQuestWidth.Location = new System.Drawing.Point(264, 32);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlQuestWidth.TabIndex = 0;
			this.ctlQuestWidth.Text = "0";
			//
			//ctlLevelBorder
			//
			this.ctlLevelBorder.Location = new System.Drawing.Point(264, 64);
			this.ctlLevelBorder.MaxLength = 2;
			this.ctlLevelBorder.Name = "ctlLevelBorder";
			this.ctlLevelBorder.Size = new System.Drawing.Size(41, 20);
			this.ctlLevelBorder.TabIndex = 1;
			this.ctlLevelBorder.Text = "0";
			//
			//ctlCellPadding
			//
			this.ctlCellPadding.Location = new System.Drawing.Point(264, 96);
			this.ctlCellPadding.MaxLength = 2;
			this.ctlCellPadding.Name = "ctlCellPadding";
			this.ctlCellPadding.Size = new System.Drawing.Size(41, 20);
			this.ctlCellPadding.TabIndex = 2;
			this.ctlCellPadding.Text = "0";
			//
			//ctrlColor1
			//
			this.ctrlColor1.AutoSize = true;
			this.ctrlColor1.Caption = "Alternating Concept Color 1";
			this.ctrlColor1.Color = "";
			this.ctrlColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlColor1.Location = new System.Drawing.Point(328, 40);
			this.ctrlColor1.Name = "ctrlColor1";
			this.ctrlColor1.Size = new System.Drawing.Size(257, 29);
			this.ctrlColor1.TabIndex = 3;
			//
			//ctrlColor2
			//
			this.ctrlColor2.AutoSize = true;
			this.ctrlColor2.Caption = "Alternating Concept Color 2";
			this.ctrlColor2.Color = "";
			this.ctrlColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlColor2.Location = new System.Drawing.Point(328, 80);
			this.ctrlColor2.Name = "ctrlColor2";
			this.ctrlColor2.Size = new System.Drawing.Size(257, 29);
			this.ctrlColor2.TabIndex = 4;
			//
			//lblCellPadding
			//
			this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellPadding.Location = new System.Drawing.Point(120, 99);
			this.lblCellPadding.Name = "lblCellPadding";
			this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellPadding.Size = new System.Drawing.Size(137, 17);
			this.lblCellPadding.TabIndex = 4;
			this.lblCellPadding.Text = "Cell Padding (pixels)";
			this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblQuestBorder
			//
			this.lblQuestBorder.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestBorder.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestBorder.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestBorder.Location = new System.Drawing.Point(120, 67);
			this.lblQuestBorder.Name = "lblQuestBorder";
			this.lblQuestBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestBorder.Size = new System.Drawing.Size(137, 17);
			this.lblQuestBorder.TabIndex = 2;
			this.lblQuestBorder.Text = "Level Border (pixels)";
			this.lblQuestBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblQuestWidth
			//
			this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestWidth.Location = new System.Drawing.Point(112, 35);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestWidth.Size = new System.Drawing.Size(145, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//ctlAcaDesign
			//
			this.ctlAcaDesign.AcaExercise = null;
			this.ctlAcaDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlAcaDesign.Location = new System.Drawing.Point(0, 0);
			this.ctlAcaDesign.Name = "ctlAcaDesign";
			this.ctlAcaDesign.Size = new System.Drawing.Size(761, 497);
			this.ctlAcaDesign.TabIndex = 0;
			//
			//cmdRename
			//
			this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRename.Location = new System.Drawing.Point(8, 544);
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRename.Size = new System.Drawing.Size(89, 25);
			this.cmdRename.TabIndex = 1;
			this.cmdRename.Text = "&Rename";
			this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdRename.UseVisualStyleBackColor = true;
			this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
			//
			//cmdAdvanced
			//
			this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAdvanced.Location = new System.Drawing.Point(104, 544);
			this.cmdAdvanced.Name = "cmdAdvanced";
			this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
			this.cmdAdvanced.TabIndex = 2;
			this.cmdAdvanced.Text = "&Advanced...";
			this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdAdvanced.UseVisualStyleBackColor = true;
			this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
			//
			//cmdPreview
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
			this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
			//
			//cmdOK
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
			this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			//cmdCancel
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
			this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//picSkipLogic
			//
			this.picSkipLogic.BackColor = System.Drawing.SystemColors.Control;
			this.picSkipLogic.Controls.Add(this.lblSkipLogic);
			this.picSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
			this.picSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.picSkipLogic.Location = new System.Drawing.Point(0, 0);
			this.picSkipLogic.Name = "picSkipLogic";
			this.picSkipLogic.Size = new System.Drawing.Size(761, 497);
			this.picSkipLogic.TabIndex = 21;
			this.picSkipLogic.TabStop = false;
			//
			//lblSkipLogic
			//
			this.lblSkipLogic.BackColor = System.Drawing.SystemColors.Control;
			this.lblSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSkipLogic.Location = new System.Drawing.Point(8, 8);
			this.lblSkipLogic.Name = "lblSkipLogic";
			this.lblSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSkipLogic.Size = new System.Drawing.Size(737, 50);
			this.lblSkipLogic.TabIndex = 0;
			this.lblSkipLogic.Text = resources.GetString("lblSkipLogic.Text");
			//
			//tabSettings
			//
			this.tabSettings.Controls.Add(this._tabSettings_Tab1);
			this.tabSettings.Controls.Add(this._tabSettings_Tab2);
			this.tabSettings.Controls.Add(this._tabSettings_Tab3);
			this.tabSettings.Controls.Add(this._tabSettings_Tab4);
			this.tabSettings.Controls.Add(this._tabSettings_Tab5);
			this.tabSettings.Location = new System.Drawing.Point(8, 8);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new System.Drawing.Size(777, 529);
			this.tabSettings.TabIndex = 0;
			this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
			//
			//_tabSettings_Tab1
			//
			this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Question Text";
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
			this._tabSettings_Tab1.Controls.Add(this.ctlOrText);
			this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
			//
			//_tabSettings_Tab2
			//
			this._tabSettings_Tab2.Controls.Add(this.ctlAttributes);
			this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Attributes";
			//
			//_tabSettings_Tab3
			//
			this._tabSettings_Tab3.Controls.Add(this.picFormat);
			this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Format";
			//
			//_tabSettings_Tab4
			//
			this._tabSettings_Tab4.Controls.Add(this.ctlAcaDesign);
			this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
			this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab4.TabIndex = 3;
			this._tabSettings_Tab4.Text = "Design";
			//
			//_tabSettings_Tab5
			//
			this._tabSettings_Tab5.Controls.Add(this.picSkipLogic);
			this._tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
			this._tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab5.TabIndex = 4;
			this._tabSettings_Tab5.Text = "Skip Logic";
			//
			//lblNote
			//
			this.lblNote.BackColor = System.Drawing.SystemColors.Control;
			this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNote.Location = new System.Drawing.Point(200, 548);
			this.lblNote.Name = "lblNote";
			this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNote.Size = new System.Drawing.Size(281, 17);
			this.lblNote.TabIndex = 3;
			this.lblNote.Text = "Note:  Every ACA Pairs question uses this same format.";
			this.lblNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			//AcaPairsForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.ControlBox = false;
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.cmdAdvanced);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.tabSettings);
			this.Controls.Add(this.lblNote);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AcaPairsForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ACA Pairs Questions";
			this.Load += new System.EventHandler(this.frmAcaPairs_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmAcaPairs_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.picFormat)).EndInit();
			this.picFormat.ResumeLayout(false);
			this.fraAcaParFormat.ResumeLayout(false);
			this.fraAcaParFormat.PerformLayout();
			this.fraQuestFormat.ResumeLayout(false);
			this.fraQuestFormat.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSkipLogic)).EndInit();
			this.picSkipLogic.ResumeLayout(false);
			this.tabSettings.ResumeLayout(false);
			this._tabSettings_Tab1.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			this._tabSettings_Tab3.ResumeLayout(false);
			this._tabSettings_Tab4.ResumeLayout(false);
			this._tabSettings_Tab5.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
