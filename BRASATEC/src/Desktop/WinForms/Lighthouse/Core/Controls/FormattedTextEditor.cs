using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class FormattedTextEditor : UserControl
    {
        /// <summary>
        /// Only Initialize assigns this, through the private setter. Save later writes the current
        /// edits back into this same object instead of creating a new one.
        /// </summary>
        private FormattedText m_oFormattedText;
        private bool m_bShowTextField = true;

        public FormattedTextEditor()
        {
            // This is set before the designer code runs, so it matches DefaultValue(true).
            // RefreshControl copies it into ctlFormat, so a later change only takes effect at the
            // next Initialize.
            ShowAlign = true;
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormattedText FormattedText
        {
            get
            {
                // Reading has a side effect: the latest text and format are written into the
                // stored object before it is returned.
                Save();

                return m_oFormattedText;
            }
            private set
            {
                m_oFormattedText = value;

                // initialText must not be null, because RefreshControl reads its Text straight
                // away.
                RefreshControl();
            }
        }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue("Label")]
        [Description("Label for the text editor")]
        public string Label
        {
            get { return lblLabel.Text; }
            set { lblLabel.Text = value; }
        }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue(true)]
        [Description("Allow the user to set the alignment")]
        public bool ShowAlign { get; set; }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue(true)]
        [Description("Show the text field and pencil icon")]
        public bool ShowTextField
        { 
            get { return m_bShowTextField; }
            set
            { 
                m_bShowTextField = value;
                txtText.Visible = value;
                cmdEditText.Visible = value;
            }
        }

        public IPreviewableForm PreviewableForm { get; set; }

        public Action<string> SaveValFunc { get; set; }

        public SyntaxEditor SyntaxEditor => this.txtText;

        private IDialogService _dialogService;

        public void Initialize(FormattedText initialText, IDialogService dialogService, IPreviewableForm form = null, Action<string> saveValFunc = null)
        {
            _dialogService = dialogService;
            ctlFormat.Initialize(_dialogService);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // When the setting is absent or false, the inline editor gets HTML highlighting. When
            // it is true, the document keeps whatever language it already has.
            if (!LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("TextEditorOptions.DisableColorPrompt", false)) {
                txtText.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            }
            FormattedText = initialText;
            // PreviewableForm and SaveValFunc are only read when the pencil dialog opens, so
            // assigning them after the text is enough.
            PreviewableForm = form;
            SaveValFunc = saveValFunc;
        }

        private void cmdEditText_Click(object sender, EventArgs e)
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // The setting is reread on every click, so a changed option applies to the next
            // dialog. A null language leaves the dialog's own language untouched.
            var language = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("TextEditorOptions.DisableColorPrompt", false) ? null : LanguageSyntaxSingletons.HtmlLanguage;
            using (var oEdit = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService)){
                oEdit.EditText = txtText.Text;
                if(language != null) 
                {
                    oEdit.Language = language;
                }
                oEdit.PreviewableForm = PreviewableForm;
                oEdit.SaveValFunc = SaveValFunc;
                // Only an explicit true copies the text back. False, or a null result, keeps the
                // inline text as it was. Reparse refreshes the highlighting for the replaced text.
                if (_dialogService.Show(oEdit, true) == true)
                {
                    txtText.Text = oEdit.EditText;
                    txtText.Document.Reparse();
                }
                oEdit.Dispose();
            }
        }

        private void RefreshControl()
        {
            // ctlFormat starts with the very same object, but its format dialog swaps in a new
            // instance on OK. For that reason Save copies each format field from
            // ctlFormat.FormattedText instead of relying on the shared reference.
            ctlFormat.FormattedText = m_oFormattedText;
            ctlFormat.ShowAlign = ShowAlign;
            txtText.Text = m_oFormattedText.Text;
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // Word wrap is stored as the enum's int value. When the setting is missing, Word
            // wrapping is used, which matches the designer default.
            txtText.WordWrap = (WordWrapType)LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("SyntaxEditorForm.ToggleWordWrap" , (int)WordWrapType.Word);
        }

        private void Save()
        {
            // Before Initialize there is nothing to write into, so reading FormattedText at that
            // point returns null.
            if (m_oFormattedText == null) { return; }

            m_oFormattedText.Text = txtText.Text;
            m_oFormattedText.Size = this.ctlFormat.FormattedText.Size;
            m_oFormattedText.Color = this.ctlFormat.FormattedText.Color;
            m_oFormattedText.Bold = this.ctlFormat.FormattedText.Bold;
            m_oFormattedText.Italic = this.ctlFormat.FormattedText.Italic;
            m_oFormattedText.Underline = this.ctlFormat.FormattedText.Underline;
            m_oFormattedText.Alignment = this.ctlFormat.FormattedText.Alignment;
        }

        private void txtText_MouseLeave(object sender, EventArgs e)
        {
            // Hides the parameter-info popup when the pointer leaves. The designer also wires this
            // handler to SelectedViewChanged.
            txtText.IntelliPrompt.ParameterInfo.Hide();
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e) 
        {
            if (e.Control)
            {
                if(e.KeyCode == Keys.B)
                {
                    txtText.ToggleTagsAroundSelection("<b>", "</b>");
                    return;
                }
                if (e.KeyCode == Keys.I)
                {
                    txtText.ToggleTagsAroundSelection("<i>", "</i>");
                    return;
                }
                if (e.KeyCode == Keys.U)
                {
                    txtText.ToggleTagsAroundSelection("<u>", "</u>");
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

		#region Windows Form Designer generated code

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
        /// <summary>
        /// Holds the format half of the edited value; Save reads the format fields from its
        /// FormattedText.
        /// </summary>
        private TextFormatEditor ctlFormat;
        private System.Windows.Forms.Button cmdEditText;
        private System.Windows.Forms.Label lblLabel;
        private SyntaxEditor txtText;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Document document1 = new Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEditText = new System.Windows.Forms.Button();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.ctlFormat = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.TextFormatEditor();
            this.SuspendLayout();
            // 
            // cmdEditText
            // 
            this.cmdEditText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new System.Drawing.Point(719, 16);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.Size = new System.Drawing.Size(33, 33);
            this.cmdEditText.TabIndex = 2;
            this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
            // 
            // lblLabel
            // 
            this.lblLabel.AutoSize = true;
            this.lblLabel.Location = new System.Drawing.Point(0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(33, 13);
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "Label";
            // 
            // txtText
            // 
            this.txtText.AcceptsTab = false;
            this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtText.BracketHighlightingInclusive = true;
            this.txtText.BracketHighlightingVisible = true;
            this.txtText.Document = document1;
            this.txtText.HideSelection = true;
            this.txtText.IndentationGuidesVisible = false;
            this.txtText.IndicatorMarginVisible = false;
            this.txtText.Location = new System.Drawing.Point(3, 16);
            this.txtText.Name = "txtText";
            this.txtText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.NeedScrollBar;
            this.txtText.SelectionMarginWidth = 5;
            this.txtText.Size = new System.Drawing.Size(710, 123);
            this.txtText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtText.TabIndex = 1;
            this.txtText.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
            this.txtText.SelectedViewChanged += new System.EventHandler(this.txtText_MouseLeave);
            this.txtText.MouseLeave += new System.EventHandler(this.txtText_MouseLeave);
            // 
            // ctlFormat
            // 
            this.ctlFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlFormat.AutoSize = true;
            this.ctlFormat.Location = new System.Drawing.Point(719, 56);
            this.ctlFormat.Name = "ctlFormat";
            this.ctlFormat.ShowLabel = false;
            this.ctlFormat.Size = new System.Drawing.Size(33, 33);
            this.ctlFormat.TabIndex = 3;
            this.ctlFormat.TextPosition = BRASATEC.ZaldeVia.Modules.EInputLabelPosition.Enum.RIGHT;
            // 
            // FormattedTextEditor
            // 
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.ctlFormat);
            this.Controls.Add(this.cmdEditText);
            this.Controls.Add(this.lblLabel);
            this.Name = "FormattedTextEditor";
            this.Size = new System.Drawing.Size(761, 142);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
