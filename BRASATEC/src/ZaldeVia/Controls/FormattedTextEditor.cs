using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace BRASATEC.ZaldeVia.Controls {
	public class FormattedTextEditor : System.Windows.Forms.UserControl {
		private const Int32 m_lWidthOfStaticControls = 495;
		private const Int32 m_lMinWidth = 6000;
		private const Int32 m_lFormatControlsLeftMargin = 105;

		/// <summary>
		/// The object belongs to the caller. Save writes edits into it in place instead of creating
		/// a new one.
		/// </summary>
		private FormattedText m_oFormattedText;

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;
		internal TextFormatEditor ctlFormat;
		internal System.Windows.Forms.Button cmdEditText;
		internal System.Windows.Forms.Label lblLabel;
		public ActiproSoftware.SyntaxEditor.SyntaxEditor txtText;

		private bool m_bShowTextField = true;

		public FormattedTextEditor() {
			// Only RefreshControl reads ShowAlign, so a change made after Initialize takes effect
			// only the next time FormattedText is assigned.
			ShowAlign = true;
			InitializeComponent();
			txtText.RemoveDefaultLowerCaseBinding();
			// Settings and the shared HTML language are only touched at run time, not when the
			// designer hosts the control.
			if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime
			    && !DesignMode) {
				// Get the html language from the settings.
				GlobalVariablesSingleton.FormSettings.Load();
				bool bDisableColorPrompt = GlobalVariablesSingleton.FormSettings.GetSetting(@"TextEditorOptions.DisableColorPrompt", false);
				// With DisableColorPrompt on, the document's language is left unchanged.
				HtmlDynamicSyntaxLanguage oHtmlLanguage = bDisableColorPrompt ? null : GlobalVariablesSingleton.HtmlLanguage;
				if (oHtmlLanguage != null) {
					txtText.Document.Language = oHtmlLanguage;
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public FormattedText FormattedText
		{
			get
			{
				// Every read has a side effect: it first commits the editor text and format into
				// the held object.
				Save();
				return m_oFormattedText;
			}
			private set
			{
				m_oFormattedText = value;
				// Assigning pushes the object into the child controls. Because the setter is
				// private, Initialize is the only way to set it from outside.
				RefreshControl();
			}
		}

		[Description("Label for the text editor"),
		Category("Custom"),
		DefaultValue("Label"),
		Browsable(true)]
		public string Label
		{
			get
			{
				return lblLabel.Text;
			}
			set
			{
				lblLabel.Text = value;
			}
		}

		[Description("Allow the user to set the alignment"),
		Category("Custom"),
		DefaultValue(true),
		Browsable(true)]
		public bool ShowAlign { get; set; }

		[Description("Show the text field and pencil icon"),
		Category("Custom"),
		DefaultValue(true),
		Browsable(true)]
		public bool ShowTextField
		{
			get
			{
				return m_bShowTextField;
			}
			set
			{
				m_bShowTextField = value;
				// The inline editor and its pencil button hide together, while the format control
				// stays visible.
				txtText.Visible = value;
				cmdEditText.Visible = value;
			}
		}

	    public IPreviewableForm PreviewableForm { get; set; }
	    /// <summary>
	    /// Both are only forwarded to SyntaxEditorForm when the pencil button is clicked.
	    /// </summary>
	    public Action<string> SaveValFunc { get; set; }

	    public void Initialize(FormattedText initialText, IPreviewableForm form = null, Action<string> saveValFunc = null)
	    {
	        // This goes through the private setter, which refreshes the child controls using
	        // ShowAlign as it is at this moment.
	        FormattedText = initialText;
	        PreviewableForm = form;
	        SaveValFunc = saveValFunc;
	    }

		private void cmdEditText_Click(System.Object sender, System.EventArgs e)
		{
			// Settings are reloaded on each click, so a changed DisableColorPrompt applies without
			// recreating the control.
			GlobalVariablesSingleton.FormSettings.Load();
			bool            bDisableColorPrompt = GlobalVariablesSingleton.FormSettings.GetSetting(@"TextEditorOptions.DisableColorPrompt", false);
            HtmlDynamicSyntaxLanguage oHtmlLanguage = (bDisableColorPrompt ? null : GlobalVariablesSingleton.HtmlLanguage);

			using (var dlg = new SyntaxEditorForm { EditText = txtText.Text, PreviewableForm = PreviewableForm, SaveValFunc = SaveValFunc })
			{
				if (oHtmlLanguage != null) dlg.Language = oHtmlLanguage;
				
				var dialogResult = JintMethods.ShowDialog((IJintControlProviderForm)dlg);

				if (dialogResult == DialogResult.OK)
				{
					// Only OK copies the text back. It reaches m_oFormattedText at the next read
					// of FormattedText.
					txtText.Text = dlg.EditText;
					txtText.Document.Reparse();
				}
			}
		}

		private void RefreshControl()
		{
			// The format control receives the same object reference. Save later reads size, color,
			// style and alignment back from ctlFormat.
			ctlFormat.FormattedText = m_oFormattedText;
			ctlFormat.ShowAlign = ShowAlign;


			txtText.Text = m_oFormattedText.Text;

            GlobalVariablesSingleton.FormSettings.Load();
            // Word wrap follows the stored SyntaxEditorForm toggle and defaults to wrapping at
            // words.
            txtText.WordWrap = (WordWrapType)GlobalVariablesSingleton.FormSettings.GetSetting(@"SyntaxEditorForm.ToggleWordWrap", (int)WordWrapType.Word);
        }

		private void Save()
		{
			// Before Initialize there is nothing to write into, and the getter returns null.
			if ((m_oFormattedText == null))
			{
				return;
			}

			// Text comes from the inline editor, and the six format fields come from the format
			// control.
			m_oFormattedText.Text = txtText.Text;
			m_oFormattedText.Size = ctlFormat.FormattedText.Size;
			m_oFormattedText.Color = ctlFormat.FormattedText.Color;
			m_oFormattedText.Bold = ctlFormat.FormattedText.Bold;
			m_oFormattedText.Italic = ctlFormat.FormattedText.Italic;
			m_oFormattedText.Underline = ctlFormat.FormattedText.Underline;
			m_oFormattedText.Alignment = ctlFormat.FormattedText.Alignment;
		}

		private void txtText_MouseLeave(object sender, EventArgs e)
		{
			// Closes an open parameter-info popup when the pointer leaves the editor. The same
			// handler is also wired to SelectedViewChanged.
			txtText.IntelliPrompt.ParameterInfo.Hide();
		}

		private void txtText_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.B:
						txtText.ToggleTagsAroundSelection(@"<b>", @"</b>");
						break;
					case Keys.I:
						txtText.ToggleTagsAroundSelection(@"<i>", @"</i>");
						break;
					case Keys.U:
						txtText.ToggleTagsAroundSelection(@"<u>", @"</u>");
						break;
				}
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// In the layout, the syntax editor stretches with the control, while the pencil button and
		/// the label-less format control are anchored top-right beside it.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditText = new System.Windows.Forms.Button();
			this.lblLabel = new System.Windows.Forms.Label();
			this.txtText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.ctlFormat = new TextFormatEditor();
			this.SuspendLayout();
			//
			// cmdEditText
			//
			this.cmdEditText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdEditText.BackColor = SystemColors.Control;
			this.cmdEditText.Cursor = Cursors.Default;
			this.cmdEditText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditText.ForeColor = SystemColors.ControlText;
			this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this.cmdEditText.Location = new Point(719, 16);
			this.cmdEditText.Name = "cmdEditText";
			this.cmdEditText.RightToLeft = RightToLeft.No;
			this.cmdEditText.Size = new Size(33, 33);
			this.cmdEditText.TabIndex = 2;
			this.cmdEditText.TextAlign = ContentAlignment.BottomCenter;
			this.cmdEditText.TextImageRelation = TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
			this.cmdEditText.UseVisualStyleBackColor = true;
			this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
			//
			// lblLabel
			//
			this.lblLabel.AutoSize = true;
			this.lblLabel.BackColor = SystemColors.Control;
			this.lblLabel.Cursor = Cursors.Default;
			this.lblLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblLabel.ForeColor = SystemColors.ControlText;
			this.lblLabel.Location = new Point(0, 0);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.RightToLeft = RightToLeft.No;
			this.lblLabel.Size = new Size(33, 13);
			this.lblLabel.TabIndex = 0;
			this.lblLabel.Text = "Label";
			//
			// txtText
			//
			this.txtText.AcceptsTab = false;
			this.txtText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtText.BracketHighlightingInclusive = true;
			this.txtText.BracketHighlightingVisible = true;
			this.txtText.Document = document1;
			this.txtText.HideSelection = true;
			this.txtText.IndentationGuidesVisible = false;
			this.txtText.IndicatorMarginVisible = false;
			this.txtText.Location = new Point(3, 16);
			this.txtText.Name = "txtText";
			this.txtText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
			this.txtText.SelectionMarginWidth = 5;
			this.txtText.Size = new Size(710, 123);
			this.txtText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtText.TabIndex = 1;
			this.txtText.WordWrap = WordWrapType.Word;
			this.txtText.SelectedViewChanged += new System.EventHandler(this.txtText_MouseLeave);
			this.txtText.MouseLeave += new System.EventHandler(this.txtText_MouseLeave);
			this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
			//
			// ctlFormat
			//
			this.ctlFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.ctlFormat.AutoSize = true;
			this.ctlFormat.Location = new Point(719, 56);
			this.ctlFormat.Name = "ctlFormat";
			this.ctlFormat.ShowLabel = false;
			this.ctlFormat.Size = new Size(33, 33);
			this.ctlFormat.TabIndex = 3;
			this.ctlFormat.TextPosition = EInputLabelPosition.Enum.RIGHT;
			//
			// FormattedTextEditor
			//
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.ctlFormat);
			this.Controls.Add(this.cmdEditText);
			this.Controls.Add(this.lblLabel);
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "FormattedTextEditor";
			this.Size = new Size(761, 142);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
