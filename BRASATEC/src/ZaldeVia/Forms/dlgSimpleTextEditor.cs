/*
 * A modal dialog for editing one piece of text and an optional label. Callers set Editing,
 * ItemName, ShowLabel, LabelUsedByAdminModule and AllowHtml before showing it, because the Load
 * handler reads them once to build the caption, the prompts and which controls are visible. The
 * HTML button passes the text to a syntax editor, either through an injected dialog service or
 * through JintMethods.ShowDialog, and copies the result back only when the edit is accepted.
 * GetControls wraps the form, both text boxes and both buttons for the Jint layer, and the
 * explicit interface members forward ShowDialog and Name to the Form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Edits the text of one item (an attribute, level or list member) and, when ShowLabel is set,
    /// its label. The caption reads "Add ItemName" or "Edit ItemName" after Editing. With AllowHtml
    /// the text can also be edited in the HTML editor. Callers read EditText and Label after OK.
    /// </summary>
    public class dlgSimpleTextEditor : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider
    {
        #region Controls

        private Label lblText;
        private TextBox txtText;
        private Button cmdHtml;
        private Label lblLabel;
        private TextBox txtLabel;
        private Button cmdOK;
        private Button cmdCancel;

        #endregion

        /// <summary>
        /// Null when the default constructor is used; cmdHtml_Click then falls back to
        /// JintMethods.ShowDialog.
        /// </summary>
        private readonly BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService _dialogService;

        /// <summary>
        /// Default constructor
        /// </summary>
        public dlgSimpleTextEditor()
        {
            InitializeComponent();
            // Unless the caller changes these before the form loads, the caption reads "Add Item"
            // and the label row is shown.
            ItemName = "Item";
            ShowLabel = true;
        }

        /// <summary>
        /// The HTML editor is then shown through the given dialog service.
        /// </summary>
        public dlgSimpleTextEditor(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService) : this()
        {
            // The chained this() runs first, so the controls and defaults already exist when the
            // service is stored.
            _dialogService = dialogService;
        }

        /// <summary>
        /// the text being edited
        /// </summary>
        public string EditText
        {
            // Reads the text box live, so after OK callers get whatever the user typed.
            get { return txtText.Text; }
            set { txtText.Text = value ?? ""; }
        }

        /// <summary>
        /// the label being edited
        /// </summary>
        public string Label
        {
            get { return txtLabel.Text; }
            set { txtLabel.Text = value ?? ""; }
        }

        /// <summary>
        /// true when an existing item is edited, false when a new one is added
        /// </summary>
        public bool Editing { get; set; }

        /// <summary>
        /// whether the label can be edited
        /// </summary>
        public bool ShowLabel { get; set; }

        /// <summary>
        /// the label is the text the Admin Module shows for the item
        /// </summary>
        public bool LabelUsedByAdminModule { get; set; }

        /// <summary>
        /// whether the text can be edited in the HTML editor
        /// </summary>
        public bool AllowHtml { get; set; }

        /// <summary>
        /// what the item is called in the caption and prompts, e.g. "Attribute"
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Passed to HelpProvider.ShowHelpTopic when help is requested on this form.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Being an iterator, this creates new wrappers on each enumeration, each under a fixed
        /// name.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "SimpleTextEditor");
            yield return new JintWinFormsTextBox(this.txtText, "TextBoxText");
            yield return new JintWinFormsTextBox(this.txtLabel, "TextBoxLabel");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");
        }

        private void dlgSimpleTextEditor_Load(object sender, EventArgs e)
        {
            // Example: with Editing false and ItemName "Attribute", the caption is "Add Attribute"
            // and the prompt is "Attribute Text:". Property changes made after the form loads do
            // not update these.
            Text = (Editing ? "Edit " : "Add ") + ItemName;
            lblText.Text = ItemName + " Text:";
            lblLabel.Text = LabelUsedByAdminModule ? "Label (shown in the Admin Module):" : "Label:";
            lblLabel.Visible = ShowLabel;
            txtLabel.Visible = ShowLabel;
            cmdHtml.Visible = AllowHtml;
        }

        private void cmdHtml_Click(object sender, EventArgs e)
        {
            // The HTML editor works on a copy; Cancel there leaves the text as it was.
            using (var frmEdit = new SyntaxEditorForm { EditText = txtText.Text, Language = LanguageSyntaxSingletons.HtmlLanguage })
            {
                // With a service, only a true result counts as accepted, and null or false keeps
                // the old text. Without one, only DialogResult.OK is accepted.
                if (_dialogService != null ? _dialogService.Show(frmEdit, true) == true : JintMethods.ShowDialog(frmEdit, this) == DialogResult.OK)
                {
                    txtText.Text = frmEdit.EditText;
                }
            }
        }

        private void dlgSimpleTextEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from going on to the parent control.
            hlpevent.Handled = true;
        }

        private void InitializeComponent()
        {
            this.lblText = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.cmdHtml = new System.Windows.Forms.Button();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 9);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(360, 18);
            this.lblText.TabIndex = 0;
            // 
            // txtText
            // 
            this.txtText.AcceptsReturn = true;
            this.txtText.Location = new System.Drawing.Point(12, 30);
            this.txtText.Multiline = true;
            this.txtText.Name = "txtText";
            this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtText.Size = new System.Drawing.Size(327, 60);
            this.txtText.TabIndex = 1;
            // 
            // cmdHtml
            // 
            this.cmdHtml.Location = new System.Drawing.Point(345, 30);
            this.cmdHtml.Name = "cmdHtml";
            this.cmdHtml.Size = new System.Drawing.Size(27, 25);
            this.cmdHtml.TabIndex = 2;
            this.cmdHtml.Text = "...";
            this.cmdHtml.UseVisualStyleBackColor = true;
            this.cmdHtml.Click += new System.EventHandler(this.cmdHtml_Click);
            // 
            // lblLabel
            // 
            this.lblLabel.Location = new System.Drawing.Point(12, 100);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(360, 18);
            this.lblLabel.TabIndex = 3;
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(12, 121);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(360, 20);
            this.txtLabel.TabIndex = 4;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(216, 156);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(297, 156);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // dlgSimpleTextEditor
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(384, 193);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.cmdHtml);
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgSimpleTextEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgSimpleTextEditor_HelpRequested);
            this.Load += new System.EventHandler(this.dlgSimpleTextEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        DialogResult IJintControlProviderForm.ShowDialog()
        {
            // Inside the class this binds to Form.ShowDialog rather than recursing, because
            // explicit members are reachable only through the interface.
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns Form.Name, which InitializeComponent sets to "dlgSimpleTextEditor".
        /// </summary>
        string IJintControlProvider.Name => Name;
    }
}
