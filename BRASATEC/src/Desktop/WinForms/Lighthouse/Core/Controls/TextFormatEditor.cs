/*
 * A compact brush button, with an optional label, for editing the format of a FormattedText in
 * FormatEditorForm. A click opens the dialog on a clone of the value. On OK the property is
 * replaced by the dialog's object, so an owner must read FormattedText back rather than keep the
 * earlier reference. Hovering shows a tooltip listing the non-empty format values. UpdateUI lays
 * the control out again on every resize and on changes to ShowLabel or TextPosition. Initialize
 * must supply the dialog service before the button is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class TextFormatEditor : UserControl
    {
        /// <summary>
        /// True only inside the constructor while the defaults are set, so the ShowLabel and
        /// TextPosition setters skip UpdateUI until one final call at the end.
        /// </summary>
        private readonly bool _initializing;
        private EInputLabelPosition.Enum _textPosition;
        private IDialogService _dialogService;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<int> AlignEnums { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormattedText FormattedText { get; set; }

        [DefaultValue("Label")]
        public string Label
        {
            get { return lblLabel.Text; }
            set { lblLabel.Text = value; }
        }

        [DefaultValue(typeof(bool), "true")]
        public bool ShowAlign { get; set; }

        [DefaultValue(typeof(bool), "true")]
        public bool ShowLabel
        {
            get { return this.lblLabel.Visible; }
            set
            {
                this.lblLabel.Visible = value;
                if (!_initializing)
                {
                    this.UpdateUI();
                }
            }
        }

        [DefaultValue(EInputLabelPosition.Enum.LEFT)]
        public EInputLabelPosition.Enum TextPosition
        {
            get { return this._textPosition; }
            set
            {
                this._textPosition = value;
                if (!_initializing)
                {
                    this.UpdateUI();
                }
            }
        }

        public TextFormatEditor()
        {
            this.InitializeComponent();
            if(this.DesignMode) return;
            this._initializing = true;
            lblLabel.Text = "Label";
            lblLabel.Visible = true;
            ShowAlign = true;
            ShowLabel = true;
            TextPosition = EInputLabelPosition.Enum.LEFT;
            this._initializing = false;
            UpdateUI();
        }

        public void Initialize(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        private string GetFormatDescription()
        {
            // Drops entries with empty values and appends each remaining one on its own line after
            // "Format". Example: a dictionary holding A→"x" and B→"" yields "Format\r\nA: x".
            return FormattedText.GetFormatAsDictionary(ShowAlign).Where(kvp => kvp.Value != "")
                .Aggregate("Format", (current, kvp) => current + ("\r\n" + kvp.Key + ": " + kvp.Value));
        }

        private void UpdateUI()
        {
            if (this.lblLabel.Visible)
            {
                this.cmdFormat.Dock = DockStyle.None;
                switch (this._textPosition)
                {
                    case EInputLabelPosition.Enum.LEFT:
                    case EInputLabelPosition.Enum.TOP_LEFT:
                        // LEFT and TOP_LEFT put the button at the right edge and the label to its
                        // left. With Width 350, Height 34 and a 33-pixel button: Left = 317, Top =
                        // (34-33)>>1 = 0, and the label is 312 wide. Any other position leaves the
                        // layout as it is.
                        this.cmdFormat.Left = this.Width - this.cmdFormat.Width;
                        this.cmdFormat.Top = (this.Height - this.cmdFormat.Height) >> 1;
                        this.lblLabel.Location = new Point(0, 0);
                        this.lblLabel.Height = this.Height;
                        this.lblLabel.Width = this.cmdFormat.Left - 5;
                        this.lblLabel.TextAlign = ContentAlignment.MiddleRight;
                        break;
                    case EInputLabelPosition.Enum.RIGHT:
                        // With RIGHT the button sits at the left edge and the label starts 5
                        // pixels past it. With a 33-pixel button at Left 0, the label starts at x
                        // = 38 and is 350 - 38 = 312 wide.
                        this.cmdFormat.Left = 0;
                        this.cmdFormat.Top = (this.Height - this.cmdFormat.Height) >> 1;
                        this.lblLabel.Location = new Point(this.cmdFormat.Right + 5, 0);
                        this.lblLabel.Height = this.Height;
                        this.lblLabel.Width = this.Width - (this.cmdFormat.Width + 5);
                        this.lblLabel.TextAlign = ContentAlignment.MiddleLeft;
                        break;
                }
            }
            else
            {
                // Without a label, the control shrinks to the button's size. The resize re-enters
                // UpdateUI through OnResize, which makes the same assignments again and stops
                // there.
                this.cmdFormat.Left = 0;
                this.cmdFormat.Top = 0;
                this.Height = this.cmdFormat.Height;
                this.Width = this.cmdFormat.Width;
            }
        }

        private void cmdFormat_Click(object sender, EventArgs e)
        {
            using (var oFormat = new FormatEditorForm())
            {
                // The dialog works on a clone, so cancelling leaves the current value untouched.
                oFormat.Initialize(_dialogService, FormattedText.Clone(), AlignEnums, this.ShowAlign);
                if (_dialogService.Show(oFormat, true) == true)
                {
                    FormattedText = oFormat.FormattedText;
                }
            }
        }

        private void cmdFormat_MouseHover(object sender, EventArgs e)
        {
            tipMain.SetToolTip(cmdFormat, GetFormatDescription());
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Runs after the base resize so the layout uses the new Width and Height.
            this.UpdateUI();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private Label lblLabel;
        internal Button cmdFormat;
        private System.Windows.Forms.ToolTip tipMain;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLabel = new System.Windows.Forms.Label();
            this.cmdFormat = new System.Windows.Forms.Button();
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLabel.Location = new System.Drawing.Point(0, 1);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(311, 33);
            this.lblLabel.TabIndex = 5;
            this.lblLabel.Text = "Label";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdFormat
            // 
            this.cmdFormat.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cmdFormat.Image = global::LighthouseStudio.Core.Properties.Resources.tool_brush_24;
            this.cmdFormat.Location = new System.Drawing.Point(317, 1);
            this.cmdFormat.Name = "cmdFormat";
            this.cmdFormat.Size = new System.Drawing.Size(33, 33);
            this.cmdFormat.TabIndex = 4;
            this.cmdFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdFormat.UseVisualStyleBackColor = true;
            this.cmdFormat.Click += new System.EventHandler(this.cmdFormat_Click);
            this.cmdFormat.MouseHover += new System.EventHandler(this.cmdFormat_MouseHover);
            // 
            // TextFormatEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.cmdFormat);
            this.Name = "TextFormatEditor";
            this.Size = new System.Drawing.Size(350, 34);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
