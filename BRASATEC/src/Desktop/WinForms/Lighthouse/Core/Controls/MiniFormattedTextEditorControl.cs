using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// A format button with an optional label. Clicking the button opens
    /// FormattedTextStyleSettingsForm on a copy of FormattedText. Set FormattedText and call
    /// Initialize before the button is clicked or hovered.
    /// </summary>
    public class MiniFormattedTextEditorControl : UserControl
    {
        private IList<ElementAlignment> _availableAlignments;
        private bool _useSmallImage;

        public MiniFormattedTextEditorControl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormattedText FormattedText { get; set; }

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
        [Description("Show the label")]
        public bool ShowLabel
        {
            get { return lblLabel.Visible; }
            set
            {
                lblLabel.Visible = value;
                UpdateUI();
            }
        }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue(false)]
        [Description("Show the small format image")]
        public bool UseSmallImage
        {
            get { return _useSmallImage; }
            set
            {
                _useSmallImage = value;
                cmdFormat.Image = value ? global::LighthouseStudio.Core.Properties.Resources.tool_brush_16 : global::LighthouseStudio.Core.Properties.Resources.tool_brush_24;
                cmdFormat.Size = value ? new Size(25, 26) : new Size(33, 33);
                UpdateUI();
            }
        }

        /// <summary>
        /// Without a list of alignments the dialog offers DEFAULT, LEFT, CENTER and RIGHT, and
        /// LEFT_RIGHT too when allowAlignmentLeftRight is true.
        /// </summary>
        public void Initialize(bool allowAlignmentLeftRight = false, IList<ElementAlignment> availableAlignments = null)
        {
            if (availableAlignments == null)
            {
                availableAlignments = new List<ElementAlignment> { ElementAlignment.DEFAULT, ElementAlignment.LEFT, ElementAlignment.CENTER, ElementAlignment.RIGHT };
                if (allowAlignmentLeftRight)
                {
                    availableAlignments.Add(ElementAlignment.LEFT_RIGHT);
                }
            }
            UpdateAvailableAlignments(availableAlignments);
        }

        public void UpdateAvailableAlignments(IList<ElementAlignment> availableAlignments)
        {
            _availableAlignments = availableAlignments;
        }

        private string GetFormatDescription()
        {
            return FormattedText.GetFormatAsDictionary(true).Where(kvp => kvp.Value != "")
                .Aggregate("Format", (current, kvp) => current + ("\r\n" + kvp.Key + ": " + kvp.Value));
        }

        private void UpdateUI()
        {
            if (lblLabel.Visible)
            {
                cmdFormat.Left = Width - cmdFormat.Width;
                cmdFormat.Top = (Height - cmdFormat.Height) >> 1;
                lblLabel.Location = new Point(0, 0);
                lblLabel.Height = Height;
                lblLabel.Width = Math.Max(0, cmdFormat.Left - 5);
            }
            else
            {
                cmdFormat.Left = 0;
                cmdFormat.Top = 0;
                Height = cmdFormat.Height;
                Width = cmdFormat.Width;
            }
        }

        private void cmdFormat_Click(object sender, EventArgs e)
        {
            using (var form = new FormattedTextStyleSettingsForm())
            {
                // The dialog edits a clone, so cancelling leaves FormattedText untouched.
                form.Initialize(FormattedText.Clone(), _availableAlignments, true);
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
                {
                    FormattedText = form.FormattedText;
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
            UpdateUI();
        }

        #region Component Designer generated code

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

        private IContainer components;
        private Label lblLabel;
        internal Button cmdFormat;
        private ToolTip tipMain;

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
            this.lblLabel.Location = new System.Drawing.Point(0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(83, 33);
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "Label";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdFormat
            // 
            this.cmdFormat.Image = global::LighthouseStudio.Core.Properties.Resources.tool_brush_24;
            this.cmdFormat.Location = new System.Drawing.Point(88, 0);
            this.cmdFormat.Name = "cmdFormat";
            this.cmdFormat.Size = new System.Drawing.Size(33, 33);
            this.cmdFormat.TabIndex = 1;
            this.cmdFormat.UseVisualStyleBackColor = true;
            this.cmdFormat.Click += new System.EventHandler(this.cmdFormat_Click);
            this.cmdFormat.MouseHover += new System.EventHandler(this.cmdFormat_MouseHover);
            // 
            // MiniFormattedTextEditorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.cmdFormat);
            this.Name = "MiniFormattedTextEditorControl";
            this.Size = new System.Drawing.Size(121, 33);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
