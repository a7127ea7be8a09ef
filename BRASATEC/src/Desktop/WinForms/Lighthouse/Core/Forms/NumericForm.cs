/*
 * Edits one numeric question in a tabbed dialog. Initialize stores the services and the question
 * and gives the skip editor a callback, and Load then copies the question's fields into the
 * controls. OK, Preview and the skip editor's QueryVerify callback all run Verify and then Save,
 * which writes the controls back into Question. Preview also clones the study and adds a clone of
 * the question. Edits made through the text editors' callbacks, and a confirmed Advanced dialog,
 * write into the question at once, before OK is pressed.
 */
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
    /// <summary>
    /// Question is the object given to Initialize, so Save, the text editor callbacks and the
    /// Advanced dialog all change that object.
    /// </summary>
    public class NumericForm : Form, IPreviewableForm {

        /// <summary>
        /// These values must match the order of the tab pages in tabSettings.
        /// </summary>
        const int m_lQuestionTextTab = 0, m_lSettingsTab = 1, m_lSkipLogicTab = 2;
        /// <summary>
        /// The question-text and settings tabs share one help topic, and the tab handler gives the
        /// skip logic tab its own.
        /// </summary>
        const string m_strQuestionTextTabHelpId = "HID_WEB_COMPNUM", m_strSettingsTabHelpId = "HID_WEB_COMPNUM";

        /// <summary>
        /// These are set only by Initialize and are null until it runs. Load, preview, rename and
        /// the Advanced dialog all read them.
        /// </summary>
        private IPreviewManager _previewManager;
        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        private DataManager _dataManager;
        private IEventManager _eventManager;
        public NumericForm() {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }

        /// <summary>
        /// Call this before the form is shown, because Load reads Question and the services set
        /// here.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager, IList<string> questionNames, IList<EQuestionType.Enum> questionTypes, NumericQuestion numericQuestion) {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;
            Question = numericQuestion;

            // Question must be assigned before this line, because its name and skips are read
            // here. QueryVerify is handed over so the skip editor can validate and save the whole
            // form.
            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);
        }

        /// <summary>
        /// Only Initialize assigns this, so Load and every handler depend on Initialize having run
        /// first.
        /// </summary>
        public NumericQuestion Question { get; private set; }
        
        #region " Windows Form Designer generated code "



        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing) {
            if (Disposing) {
                if ((components != null)) {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private ToolTip ToolTipMain;
        private SkipEditorView ctrlSkipLogic;
        /// <summary>
        /// The tab handler updates this and the HelpRequested handler reads it, so F1 opens the
        /// topic for the visible tab.
        /// </summary>
        public string HelpContextId { get; set; }


        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.


        private TabPage _tabSettings_Tab1;
        private TabPage _tabSettings_Tab2;

        private TabPage _tabSettings_Tab3;

        private TabControl tabSettings;
        private FormattedTextEditor ctlFooter;

        private FormattedTextEditor ctlQuestion;
        private FormattedTextEditor ctlHeader2;
        private FormattedTextEditor ctlHeader1;
        private GroupBox fraFormat;
        private ComboBox cboQuestionPosition;
        private NumericTextBox ctlQuestWidth;

        private Label lblQuestionPositionPost;
        private Label lblQuestionPositionPre;

        private Label lblQuestWidth;
        private GroupBox fraNumericSettings;

        private ScriptTextBox txtMax;

        private ScriptTextBox txtMin;
        private Label lblMax;

        private Label lblMin;

        private CheckBox chkAllowDecimal;
        private CheckBox chkRequire;

        private Button cmdAdvanced;

        private Button cmdRename;
        private Button cmdPreview;

        private Button cmdCancel;

        private Button cmdOK;

        private ScriptTextBox txtNA;

        private Label lblNA;

        /// <summary>
        /// Builds the controls and wires the button clicks, the tab change, Load and HelpRequested.
        /// cmdCancel also gets DialogResult Cancel here.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.ctrlSkipLogic = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctlFooter = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlQuestion = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlHeader2 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlHeader1 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.fraFormat = new System.Windows.Forms.GroupBox();
            this.cboQuestionPosition = new System.Windows.Forms.ComboBox();
            this.ctlQuestWidth = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblQuestionPositionPost = new System.Windows.Forms.Label();
            this.lblQuestionPositionPre = new System.Windows.Forms.Label();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.fraNumericSettings = new System.Windows.Forms.GroupBox();
            this.txtNA = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblNA = new System.Windows.Forms.Label();
            this.txtMax = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.txtMin = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.chkAllowDecimal = new System.Windows.Forms.CheckBox();
            this.chkRequire = new System.Windows.Forms.CheckBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraFormat.SuspendLayout();
            this.fraNumericSettings.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.Location = new System.Drawing.Point(5, 3);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
            this.ctrlSkipLogic.TabIndex = 0;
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
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctlQuestion);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(3, 380);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.Size = new System.Drawing.Size(760, 105);
            this.ctlFooter.TabIndex = 3;
            // 
            // ctlQuestion
            // 
            this.ctlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlQuestion.Label = "Question";
            this.ctlQuestion.Location = new System.Drawing.Point(3, 260);
            this.ctlQuestion.Name = "ctlQuestion";
            this.ctlQuestion.Size = new System.Drawing.Size(760, 105);
            this.ctlQuestion.TabIndex = 2;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(3, 140);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(3, 20);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.fraFormat);
            this._tabSettings_Tab2.Controls.Add(this.fraNumericSettings);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Settings";
            // 
            // fraFormat
            // 
            this.fraFormat.Controls.Add(this.cboQuestionPosition);
            this.fraFormat.Controls.Add(this.ctlQuestWidth);
            this.fraFormat.Controls.Add(this.lblQuestionPositionPost);
            this.fraFormat.Controls.Add(this.lblQuestionPositionPre);
            this.fraFormat.Controls.Add(this.lblQuestWidth);
            this.fraFormat.Location = new System.Drawing.Point(3, 187);
            this.fraFormat.Name = "fraFormat";
            this.fraFormat.Size = new System.Drawing.Size(362, 113);
            this.fraFormat.TabIndex = 1;
            this.fraFormat.TabStop = false;
            this.fraFormat.Text = "Format";
            // 
            // cboQuestionPosition
            // 
            this.cboQuestionPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboQuestionPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboQuestionPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuestionPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboQuestionPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboQuestionPosition.Items.AddRange(new object[] {
            "Left",
            "Right"});
            this.cboQuestionPosition.Location = new System.Drawing.Point(168, 64);
            this.cboQuestionPosition.Name = "cboQuestionPosition";
            this.cboQuestionPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboQuestionPosition.Size = new System.Drawing.Size(81, 21);
            this.cboQuestionPosition.TabIndex = 3;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.AutoSize = true;
            this.ctlQuestWidth.Location = new System.Drawing.Point(168, 31);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 1;
            this.ctlQuestWidth.TextAsDouble = 0;
            // 
            // lblQuestionPositionPost
            // 
            this.lblQuestionPositionPost.AutoSize = true;
            this.lblQuestionPositionPost.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionPositionPost.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionPositionPost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionPositionPost.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionPositionPost.Location = new System.Drawing.Point(256, 66);
            this.lblQuestionPositionPost.Name = "lblQuestionPositionPost";
            this.lblQuestionPositionPost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionPositionPost.Size = new System.Drawing.Size(62, 13);
            this.lblQuestionPositionPost.TabIndex = 4;
            this.lblQuestionPositionPost.Text = "of input box";
            // 
            // lblQuestionPositionPre
            // 
            this.lblQuestionPositionPre.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionPositionPre.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionPositionPre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionPositionPre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionPositionPre.Location = new System.Drawing.Point(12, 66);
            this.lblQuestionPositionPre.Name = "lblQuestionPositionPre";
            this.lblQuestionPositionPre.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionPositionPre.Size = new System.Drawing.Size(149, 17);
            this.lblQuestionPositionPre.TabIndex = 2;
            this.lblQuestionPositionPre.Text = "Position question";
            this.lblQuestionPositionPre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(9, 33);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(153, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraNumericSettings
            // 
            this.fraNumericSettings.Controls.Add(this.txtNA);
            this.fraNumericSettings.Controls.Add(this.lblNA);
            this.fraNumericSettings.Controls.Add(this.txtMax);
            this.fraNumericSettings.Controls.Add(this.txtMin);
            this.fraNumericSettings.Controls.Add(this.chkAllowDecimal);
            this.fraNumericSettings.Controls.Add(this.chkRequire);
            this.fraNumericSettings.Controls.Add(this.lblMax);
            this.fraNumericSettings.Controls.Add(this.lblMin);
            this.fraNumericSettings.Location = new System.Drawing.Point(3, 3);
            this.fraNumericSettings.Name = "fraNumericSettings";
            this.fraNumericSettings.Size = new System.Drawing.Size(362, 178);
            this.fraNumericSettings.TabIndex = 0;
            this.fraNumericSettings.TabStop = false;
            this.fraNumericSettings.Text = "Numeric Settings";
            // 
            // txtNA
            // 
            this.txtNA.AllowDecimal = false;
            this.txtNA.AllowEmpty = false;
            this.txtNA.AllowNegative = true;
            this.txtNA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNA.HtmlToolbar = false;
            this.txtNA.Location = new System.Drawing.Point(166, 134);
            this.txtNA.Name = "txtNA";
            this.txtNA.Numeric = false;
            this.txtNA.Size = new System.Drawing.Size(185, 25);
            this.txtNA.TabIndex = 7;
            // 
            // lblNA
            // 
            this.lblNA.BackColor = System.Drawing.SystemColors.Control;
            this.lblNA.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNA.Location = new System.Drawing.Point(6, 139);
            this.lblNA.Name = "lblNA";
            this.lblNA.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNA.Size = new System.Drawing.Size(153, 17);
            this.lblNA.TabIndex = 6;
            this.lblNA.Text = "Don\'t Know / Refuse";
            this.lblNA.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtMax
            // 
            this.txtMax.AllowDecimal = false;
            this.txtMax.AllowEmpty = false;
            this.txtMax.AllowNegative = true;
            this.txtMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMax.HtmlToolbar = false;
            this.txtMax.Location = new System.Drawing.Point(166, 103);
            this.txtMax.Name = "txtMax";
            this.txtMax.Numeric = false;
            this.txtMax.Size = new System.Drawing.Size(185, 25);
            this.txtMax.TabIndex = 5;
            // 
            // txtMin
            // 
            this.txtMin.AllowDecimal = false;
            this.txtMin.AllowEmpty = false;
            this.txtMin.AllowNegative = true;
            this.txtMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMin.HtmlToolbar = false;
            this.txtMin.Location = new System.Drawing.Point(166, 71);
            this.txtMin.Name = "txtMin";
            this.txtMin.Numeric = false;
            this.txtMin.Size = new System.Drawing.Size(185, 25);
            this.txtMin.TabIndex = 3;
            // 
            // chkAllowDecimal
            // 
            this.chkAllowDecimal.AutoSize = true;
            this.chkAllowDecimal.BackColor = System.Drawing.SystemColors.Control;
            this.chkAllowDecimal.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkAllowDecimal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAllowDecimal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAllowDecimal.Location = new System.Drawing.Point(166, 47);
            this.chkAllowDecimal.Name = "chkAllowDecimal";
            this.chkAllowDecimal.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAllowDecimal.Size = new System.Drawing.Size(135, 17);
            this.chkAllowDecimal.TabIndex = 1;
            this.chkAllowDecimal.Text = "Allow Decimal Answers";
            this.chkAllowDecimal.UseVisualStyleBackColor = true;
            // 
            // chkRequire
            // 
            this.chkRequire.AutoSize = true;
            this.chkRequire.BackColor = System.Drawing.SystemColors.Control;
            this.chkRequire.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRequire.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequire.Location = new System.Drawing.Point(166, 24);
            this.chkRequire.Name = "chkRequire";
            this.chkRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRequire.Size = new System.Drawing.Size(114, 17);
            this.chkRequire.TabIndex = 0;
            this.chkRequire.Text = "Require Response";
            this.chkRequire.UseVisualStyleBackColor = true;
            // 
            // lblMax
            // 
            this.lblMax.BackColor = System.Drawing.SystemColors.Control;
            this.lblMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMax.Location = new System.Drawing.Point(15, 108);
            this.lblMax.Name = "lblMax";
            this.lblMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMax.Size = new System.Drawing.Size(144, 17);
            this.lblMax.TabIndex = 4;
            this.lblMax.Text = "Maximum Value";
            this.lblMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMin
            // 
            this.lblMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMin.BackColor = System.Drawing.SystemColors.Control;
            this.lblMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMin.Location = new System.Drawing.Point(12, 76);
            this.lblMin.Name = "lblMin";
            this.lblMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMin.Size = new System.Drawing.Size(147, 17);
            this.lblMin.TabIndex = 2;
            this.lblMin.Text = "Minimum Value";
            this.lblMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
            // frmNUMForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(796, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NumericForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Numeric Question";
            this.Load += new System.EventHandler(this.frmNUMForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NUMForm_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this.fraFormat.ResumeLayout(false);
            this.fraFormat.PerformLayout();
            this.fraNumericSettings.ResumeLayout(false);
            this.fraNumericSettings.PerformLayout();
            this._tabSettings_Tab3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        
        #region " PageFunctions "

        private void cmdAdvanced_Click(System.Object eventSender, System.EventArgs eventArgs) {
            // Only the numeric settings tab is shown. The call order is cast into the dialog's
            // enum type here and cast back when the values are copied back.
            var frmAdvanced = new BRASATEC.ZaldeVia.Forms.AdvancedCiWSettingsForm
            {
                ConstantSumSettingsTabVisible = false,
                NumericSettingsTabVisible = true,
                ErrorString = this.Question.ErrorString,
                NumInputBoxWidth = this.Question.InputBoxWidth,
                HtmlHead = this.Question.HtmlHead,
                CallJavaScript = this.Question.CallJavaScript,
                JavaScriptCallOrder = (EJavaScriptCallOrder.Enum)this.Question.JavaScriptCallOrder,
                JavaScript = this.Question.JavaScript
            };
            // Show returns a nullable bool. Null and false are both treated as not confirmed.
            bool? showResult = _dialogService.Show(frmAdvanced);
            // Copy values back only when the advanced dialog is confirmed. Otherwise the question
            // is left untouched.
            if (showResult == true) {
                this.Question.CallJavaScript = frmAdvanced.CallJavaScript;
                this.Question.ErrorString = frmAdvanced.ErrorString;
                this.Question.HtmlHead = frmAdvanced.HtmlHead;
                // The dialog's NumInputBoxWidth maps onto the question's InputBoxWidth.
                this.Question.InputBoxWidth = frmAdvanced.NumInputBoxWidth;
                this.Question.JavaScript = frmAdvanced.JavaScript;
                this.Question.JavaScriptCallOrder = (JavaScriptVerificationCallOrder)frmAdvanced.JavaScriptCallOrder;
            }
        }

        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs) {
            // Save is not called, but text editor edits and confirmed Advanced settings have
            // already been written into the question.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
          // The dialog result is set only after a successful save, so an invalid form stays open.
          if (this.Verify()) {
            this.Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
          }
        }

        private void cmdPreview_Click(System.Object eventSender, System.EventArgs eventArgs) {
            try {
                // The catch covers Verify, Save and ShowPreview. If Save has run before a preview
                // failure, the question keeps the saved values.
                if (this.Verify()) {
                    // Save before previewing so the preview shows what is on screen now. Verify
                    // runs first, so invalid input never reaches the question.
                    this.Save();
                    this.ShowPreview();
                }
            } catch (Exception ex) {
                ((IUserInteraction)this._dialogService).Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }

        /// <summary>
        /// The title and the skip editor update only after the awaited rename finishes.
        /// </summary>
        private async void cmdRename_Click(System.Object eventSender, System.EventArgs eventArgs) {
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
            // After the rename, refresh the title and tell the skip editor the new name so its
            // references stay in step.
            this.Text = "Numeric Question - " + this.Question.Name;
            this.ctrlSkipLogic.RenameQuestion(Question.Name);
        }

        /// <summary>
        /// Initialize must have run, since Question and _dataManager are read at once.
        /// </summary>
        private void frmNUMForm_Load(System.Object eventSender, System.EventArgs eventArgs) {
            this.Text = "Numeric Question - " + this.Question.Name;
            this.HelpContextId = m_strQuestionTextTabHelpId;
            // The script boxes get the project before their Text is set below.
            this.txtNA.Initialize(_dataManager.LighthouseProject);
            this.txtMax.Initialize(_dataManager.LighthouseProject);
            this.txtMin.Initialize(_dataManager.LighthouseProject);


            // The callbacks write edits straight into the question's text objects.
            ctlHeader1.Initialize(Question.Header1Text, _dialogService, this, newValue=> Question.Header1Text.Text = newValue);
            ctlHeader2.Initialize(Question.Header2Text, _dialogService, this, newValue=> Question.Header2Text.Text = newValue);
            ctlQuestion.Initialize(Question.QuestionText, _dialogService, this, newValue => Question.QuestionText.Text = newValue);
            ctlFooter.Initialize(Question.FooterText, _dialogService, this, newValue => Question.FooterText.Text = newValue);

            // AllowEmpty is set before Text, because a question may have no stored width.
            ctlQuestWidth.AllowEmpty = true;
            // The width, bounds and don't-know value are carried as strings, so script text
            // survives the round trip to Save.
            this.ctlQuestWidth.Text = this.Question.QuestWidth;
            this.txtMin.Text = this.Question.MinValue;
            this.txtMax.Text = this.Question.MaxValue;
            this.txtNA.Text = this.Question.NAValue;

            this.chkRequire.Checked = this.Question.RequireResponse;
            this.chkAllowDecimal.Checked = this.Question.AllowDecimal;

            // Only left and right map to list entries. Any other value leaves the list unselected,
            // and Save then keeps it.
            if (this.Question.QuestionPosition == ElementAlignment.LEFT) {
                this.cboQuestionPosition.SelectedIndex = 0;
            } else if (this.Question.QuestionPosition == ElementAlignment.RIGHT) {
                this.cboQuestionPosition.SelectedIndex = 1;
            }

            // Run the tab handler once so the help topic matches the tab shown on open.
            this.tabSettings_SelectedIndexChanged(this.tabSettings, new System.EventArgs());
        }

        /// <summary>
        /// The indices are the tab constants. An index outside the three cases leaves HelpContextId
        /// unchanged.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs) {
            switch (this.tabSettings.SelectedIndex) {
                case m_lQuestionTextTab:
                    this.HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lSettingsTab:
                    this.HelpContextId = m_strSettingsTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    this.HelpContextId = "HID_WEB_SKIPS";
                    break;
            }
        }


        /// <summary>
        /// Mark the event handled so the default help handling does not also run.
        /// </summary>
        private void NUMForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Without Handled, the event would go on to the default help handling.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The skip logic editor calls this before it uses the question. On success it saves, so
        /// skip logic sees the current settings.
        /// </summary>
        private Task<bool> QueryVerify() {
            // A failed check returns false without saving, so the skip editor sees the question as
            // it was before this attempt.
            if (!Verify()) {
                return Task.FromResult(false);
            }
            Save();
            return Task.FromResult(true);
        }


        #endregion

        #region " Procedures "



        /// <summary>
        /// Save does no checks of its own. OK, Preview and QueryVerify each call Verify first.
        /// Every setting control is written back, not only the changed ones.
        /// </summary>
        public void Save() {
            Question.QuestWidth = this.ctlQuestWidth.Text;
            Question.MinValue = this.txtMin.Text;
            Question.MaxValue = this.txtMax.Text;
            Question.NAValue = this.txtNA.Text;
            Question.RequireResponse = this.chkRequire.Checked;
            Question.AllowDecimal = this.chkAllowDecimal.Checked;

            // If no entry is selected, the stored position is left as it was.
            if (this.cboQuestionPosition.SelectedIndex == 0) {
                Question.QuestionPosition = ElementAlignment.LEFT;
            } else if (this.cboQuestionPosition.SelectedIndex == 1) {
                Question.QuestionPosition = ElementAlignment.RIGHT;
            }

            // The question takes the editors' formatted text objects, replacing the ones it had.
            Question.Header1Text = this.ctlHeader1.FormattedText;
            Question.Header2Text = this.ctlHeader2.FormattedText;
            Question.QuestionText = this.ctlQuestion.FormattedText;
            Question.FooterText = this.ctlFooter.FormattedText;

        }

        /// <summary>
        /// ShowPreview neither verifies nor saves. The preview button does both before calling it.
        /// </summary>
        public void ShowPreview() {
           
            Study questionnaire;
            
            try
            {
                // Block on the async clone because preview runs from a click handler. A cancelled
                // or ignored clone returns without preview or message.
                questionnaire = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                // Cancelled and ignored clones end quietly. Any other exception reaches the
                // caller, and the preview button shows it as a warning.
                return;
            }
            catch (IgnoredException)
            {
                return;
            }

            // Add a clone so the preview study holds its own copy, and later edits in this dialog
            // do not reach the preview.
            questionnaire.QuestionManager.Add((IQuestion)Question.Clone());

            // PreviewType.Question limits the preview to a question, using the same symbol table
            // and configuration given to Initialize.
            this._previewManager.PreviewStudy(questionnaire, this._dataManager, PreviewType.Question, _symbolTable, _configuration);


        }

        /// <summary>
        /// Checks run in this order and stop at the first failure: min, max, min not above max,
        /// don't-know value, don't-know outside the range, skip logic. Each failure switches to the
        /// tab that holds the bad field.
        /// </summary>
        public bool Verify() {
            // Copy the decimal choice into each box before it is checked. With the box unchecked,
            // a decimal min, max or don't-know value is rejected.
            this.txtMin.AllowDecimal = this.chkAllowDecimal.Checked;
            // On failure the Settings tab is brought forward before the focus moves, so the
            // focused box is visible.
            if (!this.txtMin.VerifyIsNumericOrScript(this.lblMin.Text)) {
                this.tabSettings.SelectedIndex = m_lSettingsTab;
                this.txtMin.Focus();
                return false;
            }


            this.txtMax.AllowDecimal = this.chkAllowDecimal.Checked;
            if (!this.txtMax.VerifyIsNumericOrScript(this.lblMax.Text)) {
                this.tabSettings.SelectedIndex = m_lSettingsTab;
                this.txtMax.Focus();
                return false;
            }

            // The range is compared only when both boxes hold plain numbers. A script value skips
            // this check.
            if (this.txtMin.IsNumericValue() && this.txtMax.IsNumericValue()) {
                // StringToDouble runs only after IsNumericValue has passed for both boxes.
                double lMin = NumericHelpers.StringToDouble(this.txtMin.Text);
                double lMax = NumericHelpers.StringToDouble(this.txtMax.Text);
                // Equal bounds pass. For example, min 5 and max 5 is accepted, while min 6 and max
                // 5 fails.
                if (lMin > lMax) {
                    this.tabSettings.SelectedIndex = m_lSettingsTab;
                    ((IUserInteraction)this._dialogService).Present("Minimum Value must be less than or equal to the Maximum Value", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    this.txtMin.Focus();
                    return false;
                }
            }

            this.txtNA.AllowDecimal = this.chkAllowDecimal.Checked;
            // The don't-know value may be left empty, unlike min and max.
            this.txtNA.AllowEmpty = true;
            if (!this.txtNA.VerifyIsNumericOrScript(this.lblNA.Text)) {
                this.tabSettings.SelectedIndex = m_lSettingsTab;
                this.txtNA.Focus();
                return false;
            }

            // The don't-know value must lie outside min..max, so that it cannot be mistaken for a
            // real answer. For example, with range 0..100, 999 passes and 50 fails.
            if (this.txtMin.IsNumericValue() && this.txtMax.IsNumericValue() && this.txtNA.IsNumericValue()) {
                // Min, max and don't-know must all be plain numbers, so a script bound skips this
                // check.
                if (!this.txtNA.VerifyNotBetween(this.lblNA.Text, NumericHelpers.StringToDouble(this.txtMin.Text), NumericHelpers.StringToDouble(this.txtMax.Text))) {
                    this.tabSettings.SelectedIndex = m_lSettingsTab;
                    this.txtNA.Focus();
                    return false;
                }
            }


            // Skip logic is checked last. On failure the code only switches to its tab and sets no
            // focus here.
            if (!this.ctrlSkipLogic.Verify()) {
                this.tabSettings.SelectedIndex = m_lSkipLogicTab;
                return false;
            }

            // passed all validation
            return true;
        }
        #endregion
    }
}
