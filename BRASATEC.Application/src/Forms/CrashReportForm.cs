/*
 * Builds and shows a modal error report: the static Show creates the form, puts the caption and
 * message in place, and when an exception is given formats its time, message, source and stack,
 * plus one inner exception, into the read-only details box. The window opens at its designed
 * height with the details hidden below it; the show/hide button switches between that height and
 * 400, and the clipboard button copies the details text. DetailedReport and ErrorMessage read and
 * write the text box and label directly, so either can be changed after Show builds the form.
 */
namespace BRASATEC.Forms
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Error window that opens collapsed to the message and buttons; the details box sits below the
    /// visible area until expanded.
    /// </summary>
    public class CrashReportForm : Form
    {
        /// <summary>
        /// Outer window height (border and title included), not the client height; btShowHide_Click
        /// compares against it to tell collapsed from expanded.
        /// </summary>
        private int _defaultheight;
        private Button btClipboard;
        private Button btOK;
        private Button btShowHide;
        private System.ComponentModel.IContainer components;
        private Label lblText;
        private PictureBox pictureBox1;
        private TextBox txtDetails;

        public CrashReportForm()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent so the designed height is what gets stored.
            this._defaultheight = base.Height;
        }

        private void btClipboard_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so nothing is copied when there are no
            // details.
            if (!string.IsNullOrEmpty(this.txtDetails.Text))
            {
                Clipboard.SetText(this.txtDetails.Text);
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btShowHide_Click(object sender, EventArgs e)
        {
            // Any height other than the stored one counts as expanded. Collapsed client height is
            // 0x6f = 111, just above the details box at y = 0x77 = 119. At 400 the box (119 + 216
            // = 335) and the clipboard button (341 + 23 = 364) come into view.
            if (base.Height == this._defaultheight)
            {
                base.Height = 400;
            }
            else
            {
                base.Height = this._defaultheight;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashReportForm));
            this.pictureBox1 = new PictureBox();
            this.lblText = new Label();
            this.btOK = new Button();
            this.btClipboard = new Button();
            this.txtDetails = new TextBox();
            this.btShowHide = new Button();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.pictureBox1.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new System.Drawing.Point(0x216, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(0x30, 0x30);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.lblText.Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
            this.lblText.Location = new System.Drawing.Point(12, 12);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(0x204, 0x30);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "There was a serious error that needs to be reported.";
            this.btOK.Location = new System.Drawing.Point(0x145, 0x49);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(0x4b, 0x17);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btClipboard.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.btClipboard.Location = new System.Drawing.Point(0x1a6, 0x155);
            this.btClipboard.Name = "btClipboard";
            this.btClipboard.Size = new System.Drawing.Size(160, 0x17);
            this.btClipboard.TabIndex = 3;
            this.btClipboard.Text = "Copy details to clipboard";
            this.btClipboard.UseVisualStyleBackColor = true;
            this.btClipboard.Click += new EventHandler(this.btClipboard_Click);
            this.txtDetails.Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
            this.txtDetails.BackColor = System.Drawing.SystemColors.Window;
            this.txtDetails.Location = new System.Drawing.Point(12, 0x77);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = ScrollBars.Both;
            this.txtDetails.Size = new System.Drawing.Size(570, 0xd8);
            this.txtDetails.TabIndex = 0;
            this.txtDetails.WordWrap = false;
            this.btShowHide.Location = new System.Drawing.Point(0xc2, 0x49);
            this.btShowHide.Name = "btShowHide";
            this.btShowHide.Size = new System.Drawing.Size(0x7d, 0x17);
            this.btShowHide.TabIndex = 4;
            this.btShowHide.Text = "Show / Hide Details";
            this.btShowHide.UseVisualStyleBackColor = true;
            this.btShowHide.Click += new EventHandler(this.btShowHide_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            base.ClientSize = new System.Drawing.Size(0x25a, 0x6f);
            base.Controls.Add(this.btShowHide);
            base.Controls.Add(this.txtDetails);
            base.Controls.Add(this.btClipboard);
            base.Controls.Add(this.btOK);
            base.Controls.Add(this.lblText);
            base.Controls.Add(this.pictureBox1);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.Name = "CrashReportForm";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Error Report";
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Only null is replaced; an empty string comes back unchanged.
        /// </summary>
        private static string SafeString(string str)
        {
            if (str == null)
            {
                return "Not available";
            }
            return str;
        }

        public static DialogResult Show(string strError, string strCaption, Exception e, IWin32Window owner = null)
        {
            CrashReportForm form1 = new CrashReportForm();
            // Replaces the designed "Error Report" title with the caller's caption.
            form1.Text = strCaption;
            form1.ErrorMessage = strError;
            if (e != null)
            {
                // Exception fields can be null; SafeString substitutes text so the report always
                // has all four sections.
                object[] args = new object[] { DateTime.Now.ToString(), SafeString(e.Message), SafeString(e.Source), SafeString(e.StackTrace) };
                // Uses CRLF line breaks because the multiline TextBox only starts a new line on
                // "\r\n"; word wrap is off, so long stack lines scroll sideways instead.
                form1.DetailedReport = string.Format("Time: {0}\r\n\r\nError:\r\n{1}\r\n\r\nSource:\r\n{2}\r\n\r\nStack:\r\n{3}\r\n\r\n", args);
                // Only one level of inner exception is reported; deeper ones are left out.
                if (e.InnerException != null)
                {
                    form1.DetailedReport = form1.DetailedReport + string.Format("Inner Error:\r\n{0}\r\n\r\nInner Source:\r\n{1}\r\n\r\nInner Stack:\r\n{2}\r\n\r\n", SafeString(e.InnerException.Message), SafeString(e.InnerException.Source), SafeString(e.InnerException.StackTrace));
                }
            }
            // Modal; blocks until the user closes the form.
            return form1.ShowDialog(owner);
        }

        /// <summary>
        /// Without an exception this stays empty, which also makes the clipboard button do nothing.
        /// </summary>
        public string DetailedReport
        {
            get
            {
                return this.txtDetails.Text;
            }
            set
            {
                this.txtDetails.Text = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.lblText.Text;
            }
            set
            {
                this.lblText.Text = value;
            }
        }
    }
}
