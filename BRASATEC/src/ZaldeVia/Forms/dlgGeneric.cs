/*
 * Shows a message box with an optional caption, an optional icon with a matching system sound, and
 * up to three buttons whose captions the caller supplies. The caller sets the public properties
 * before showing the form. The Load handler then reveals and widens each captioned button, centers
 * the visible ones, sets the Enter button, shows the icon and sizes the label and window to fit
 * the message text. A button click records 1, 2 or 3 in ButtonClicked for the caller to read. The
 * form also exposes itself and its buttons to a Jint script layer through GetControls and the
 * explicit interface members.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
    public class dlgGeneric : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider
    {
        #region Public members

        /// <summary>
        /// the icon to show in the message box
        /// </summary>
        public MessageBoxIcon Graphic { get; set; }

        /// <summary>
        /// the string that is the title of the message box
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// the text to display on the message box
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// the text on button 1
        /// </summary>
        public string Button1Caption { get; set; }

        /// <summary>
        /// the text on button 2
        /// </summary>
        public string Button2Caption { get; set; }

        /// <summary>
        /// the text to be displayed on button 3
        /// </summary>
        public string Button3Caption { get; set; }

        /// <summary>
        /// indicates which button is the default button that will be hit when the user presses ENTER
        /// </summary>
        public Int32 DefaultButton { get; set; }

        /// <summary>
        /// indicates which button was clicked to exit the message box, 1, 2, or 3 (also used for 'programmtic' pressing of buttons as well as if an event occurs to dismiss the messagebox)
        /// </summary>
        public Int32 ButtonClicked { get; set; }

        #endregion

        #region Controls

        /// <summary>
        /// All four picture boxes share one location, (16, 16), and start hidden; Load shows at
        /// most one of them, chosen by Graphic.
        /// </summary>
        public PictureBox picCritical;
        public PictureBox picInformation;
        public Label lblMessage;
        public Button btButton3;
        public Button btButton2;
        public Button btButton1;
        public PictureBox picExclamation;
        public PictureBox picQuestion;
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public dlgGeneric()
        {
            // InitializeComponent sets CenterParent and this line replaces it with CenterScreen; a
            // caller can still change StartPosition before showing the form.
            InitializeComponent();

            //Default to center of the screen.
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void dlgGeneric_Load(System.Object sender, System.EventArgs e)
        {
            Cursor = Cursors.Default;
            // A null or empty Caption keeps the title set in InitializeComponent.
            if (!string.IsNullOrEmpty(Caption))
                Text = Caption;

            // Buttons start hidden and are shown only when given a caption. They must be sized
            // here, before CenterButtons, because centering uses their widths.
            if (!string.IsNullOrEmpty(Button1Caption))
            {
                btButton1.Visible = true;
                btButton1.Text = Button1Caption;
                SizeButton(btButton1);
            }

            if (!string.IsNullOrEmpty(Button2Caption))
            {
                btButton2.Visible = true;
                btButton2.Text = Button2Caption;
                SizeButton(btButton2);
            }

            if (!string.IsNullOrEmpty(Button3Caption))
            {
                btButton3.Visible = true;
                btButton3.Text = Button3Caption;
                SizeButton(btButton3);
            }

            CenterButtons();
            // Any DefaultButton other than 1, 2 or 3 leaves AcceptButton unset.
            switch (DefaultButton)
            {
                case 1:
                    {
                        AcceptButton = btButton1;
                        break;
                    }

                case 2:
                    {
                        AcceptButton = btButton2;
                        break;
                    }

                case 3:
                    {
                        AcceptButton = btButton3;
                        break;
                    }
            }

            // Error, Warning and Information share values with Hand, Exclamation and Asterisk in
            // MessageBoxIcon, so they fall into the same cases; None and any other value show no
            // icon and play the plain beep.
            switch (Graphic)
            {
                case MessageBoxIcon.Hand:
                    {
                        picCritical.Visible = true;
                        System.Media.SystemSounds.Hand.Play();
                        break;
                    }

                case MessageBoxIcon.Exclamation:
                    {
                        picExclamation.Visible = true;
                        System.Media.SystemSounds.Exclamation.Play();
                        break;
                    }

                case MessageBoxIcon.Asterisk:
                    {
                        picInformation.Visible = true;
                        System.Media.SystemSounds.Asterisk.Play();
                        break;
                    }

                case MessageBoxIcon.Question:
                    {
                        picQuestion.Visible = true;
                        System.Media.SystemSounds.Question.Play();
                        break;
                    }

                default:
                    {
                        System.Media.SystemSounds.Beep.Play();
                        break;
                    }
            }

            // The text must be set before SizeDialog, because SizeDialog measures it.
            lblMessage.Text = Message;
            SizeDialog();
        }

        private void btButton1_Click(System.Object sender, System.EventArgs e)
        {
            // Close ends the modal ShowDialog; the caller reads ButtonClicked, not DialogResult,
            // to tell the three buttons apart.
            ButtonClicked = 1;
            Close();
        }

        private void btButton2_Click(System.Object sender, System.EventArgs e)
        {
            ButtonClicked = 2;
            Close();
        }

        private void btButton3_Click(System.Object sender, System.EventArgs e)
        {
            ButtonClicked = 3;
            Close();
        }

        /// <summary>
        /// Adds up the widths of the captioned buttons plus 5 pixels between each, then places them
        /// left to right from the start point that centers that total; e.g. two 81-pixel buttons
        /// total 167, so in the 474-wide client they start at 153 and 239.
        /// </summary>
        private void CenterButtons()
        {
            int NButtons = 0;
            int ButtonWidth = 0;
            if (!string.IsNullOrEmpty(Button1Caption))
            {
                ButtonWidth = ButtonWidth + btButton1.Width;
                NButtons = NButtons + 1;
            }

            if (!string.IsNullOrEmpty(Button2Caption))
            {
                ButtonWidth = ButtonWidth + btButton2.Width;
                NButtons = NButtons + 1;
            }

            if (!string.IsNullOrEmpty(Button3Caption))
            {
                ButtonWidth = ButtonWidth + btButton3.Width;
                NButtons = NButtons + 1;
            }

            const int ButtonSpaceing = 5;
            ButtonWidth = ButtonWidth + ButtonSpaceing * (NButtons - 1);

            int StartX = (ClientRectangle.Width - ButtonWidth) / 2;
            if (!string.IsNullOrEmpty(Button1Caption))
            {
                btButton1.Left = StartX;
                StartX = StartX + btButton1.Width + ButtonSpaceing;
            }

            if (!string.IsNullOrEmpty(Button2Caption))
            {
                btButton2.Left = StartX;
                StartX = StartX + btButton2.Width + ButtonSpaceing;
            }

            if (!string.IsNullOrEmpty(Button3Caption))
            {
                btButton3.Left = StartX;
            }
        }

        /// <summary>
        /// Widens the button to the measured caption width plus 36 pixels of padding, but never
        /// narrows it; e.g. a caption measuring 100 gives 136, while a short caption keeps the
        /// designer width of 81.
        /// </summary>
        private void SizeButton(Button bt)
        {
            var g = CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias; // required when using MeasureString
            var sz = new SizeF(10000f, 10000f);
            int Width = (int)g.MeasureString(bt.Text, bt.Font, sz, StringFormat.GenericTypographic).Width + 12 + 24;
            bt.Width = Math.Max(bt.Width, Width);
            g.Dispose();
        }

        /// <summary>
        /// Measures the message at the label's fixed width to get its wrapped height, then adds 12.
        /// A label shorter than the icon is centered beside it and the buttons go 8 pixels below
        /// the icon; e.g. with a 48-pixel icon at top 16, a height of 30 puts the label at 25 and
        /// the buttons at 72. A taller label is top-aligned with the icon and the buttons go 8
        /// pixels below the label. picCritical's position is used even when another icon is shown,
        /// since all four share it.
        /// </summary>
        private void SizeDialog()
        {
            var g = CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias; // required when using MeasureString
            var sz = new SizeF(lblMessage.Width, 10000f);
            lblMessage.Height = (int)g.MeasureString(lblMessage.Text, lblMessage.Font, sz, StringFormat.GenericTypographic).Height + 12;
            g.Dispose();

            int ButtonTop;
            if (lblMessage.Height < picCritical.Height)
            {
                lblMessage.Top = picCritical.Top + (picCritical.Height - lblMessage.Height) / 2;
                ButtonTop = picCritical.Bottom + 8;
            }
            else
            {
                lblMessage.Top = picCritical.Top;
                ButtonTop = lblMessage.Bottom + 8;
            }

            btButton1.Top = ButtonTop;
            btButton2.Top = ButtonTop;
            btButton3.Top = ButtonTop;
            // Only the height changes; btButton1's bottom is used because all three buttons share
            // the same top and the designer height of 25.
            ClientSize = new Size(ClientSize.Width, btButton1.Bottom + 8);
        }

        /// <summary>
        /// Yields the form and all three buttons, hidden ones included. Each button is named
        /// "Button" plus its current text with whitespace removed; e.g. the caption "Save As" gives
        /// "ButtonSaveAs", while an unused button keeps its designer text and gives
        /// "ButtonButton1".
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "MessageBox");
            yield return new JintWinFormsButton(this.btButton1, "Button" + Regex.Replace(this.btButton1.Text, @"\s+", ""));
            yield return new JintWinFormsButton(this.btButton2, "Button" + Regex.Replace(this.btButton2.Text, @"\s+", ""));
            yield return new JintWinFormsButton(this.btButton3, "Button" + Regex.Replace(this.btButton3.Text, @"\s+", ""));
        }

        private void InitializeComponent(){
            this.picCritical = new System.Windows.Forms.PictureBox();
            this.picInformation = new System.Windows.Forms.PictureBox();
            this.btButton3 = new System.Windows.Forms.Button();
            this.btButton2 = new System.Windows.Forms.Button();
            this.btButton1 = new System.Windows.Forms.Button();
            this.picExclamation = new System.Windows.Forms.PictureBox();
            this.picQuestion = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picCritical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQuestion)).BeginInit();
            this.SuspendLayout();
            // 
            // picCritical
            // 
            this.picCritical.BackColor = System.Drawing.SystemColors.Control;
            this.picCritical.Cursor = System.Windows.Forms.Cursors.Default;
            this.picCritical.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picCritical.Image = global::LighthouseStudio.Core.Properties.Resources.button_cancel_48;
            this.picCritical.Location = new System.Drawing.Point(16, 16);
            this.picCritical.Name = "picCritical";
            this.picCritical.Size = new System.Drawing.Size(48, 48);
            this.picCritical.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picCritical.TabIndex = 0;
            this.picCritical.TabStop = false;
            this.picCritical.Visible = false;
            // 
            // picInformation
            // 
            this.picInformation.BackColor = System.Drawing.SystemColors.Control;
            this.picInformation.Cursor = System.Windows.Forms.Cursors.Default;
            this.picInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picInformation.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_48;
            this.picInformation.Location = new System.Drawing.Point(16, 16);
            this.picInformation.Name = "picInformation";
            this.picInformation.Size = new System.Drawing.Size(48, 48);
            this.picInformation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picInformation.TabIndex = 1;
            this.picInformation.TabStop = false;
            this.picInformation.Visible = false;
            // 
            // btButton3
            // 
            this.btButton3.BackColor = System.Drawing.SystemColors.Control;
            this.btButton3.Cursor = System.Windows.Forms.Cursors.Default;
            this.btButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btButton3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btButton3.Location = new System.Drawing.Point(304, 72);
            this.btButton3.Name = "btButton3";
            this.btButton3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btButton3.Size = new System.Drawing.Size(81, 25);
            this.btButton3.TabIndex = 3;
            this.btButton3.Text = "Button 3";
            this.btButton3.UseVisualStyleBackColor = true;
            this.btButton3.Visible = false;
            this.btButton3.Click += new System.EventHandler(this.btButton3_Click);
            // 
            // btButton2
            // 
            this.btButton2.BackColor = System.Drawing.SystemColors.Control;
            this.btButton2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btButton2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btButton2.Location = new System.Drawing.Point(211, 72);
            this.btButton2.Name = "btButton2";
            this.btButton2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btButton2.Size = new System.Drawing.Size(81, 25);
            this.btButton2.TabIndex = 2;
            this.btButton2.Text = "Button 2";
            this.btButton2.UseVisualStyleBackColor = true;
            this.btButton2.Visible = false;
            this.btButton2.Click += new System.EventHandler(this.btButton2_Click);
            // 
            // btButton1
            // 
            this.btButton1.BackColor = System.Drawing.SystemColors.Control;
            this.btButton1.Cursor = System.Windows.Forms.Cursors.Default;
            this.btButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btButton1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btButton1.Location = new System.Drawing.Point(120, 72);
            this.btButton1.Name = "btButton1";
            this.btButton1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btButton1.Size = new System.Drawing.Size(81, 25);
            this.btButton1.TabIndex = 1;
            this.btButton1.Text = "Button 1";
            this.btButton1.UseVisualStyleBackColor = true;
            this.btButton1.Visible = false;
            this.btButton1.Click += new System.EventHandler(this.btButton1_Click);
            // 
            // picExclamation
            // 
            this.picExclamation.BackColor = System.Drawing.SystemColors.Control;
            this.picExclamation.Cursor = System.Windows.Forms.Cursors.Default;
            this.picExclamation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picExclamation.Image = global::LighthouseStudio.Core.Properties.Resources.warning_48;
            this.picExclamation.Location = new System.Drawing.Point(16, 16);
            this.picExclamation.Name = "picExclamation";
            this.picExclamation.Size = new System.Drawing.Size(48, 48);
            this.picExclamation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picExclamation.TabIndex = 2;
            this.picExclamation.TabStop = false;
            this.picExclamation.Visible = false;
            // 
            // picQuestion
            // 
            this.picQuestion.BackColor = System.Drawing.SystemColors.Control;
            this.picQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.picQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picQuestion.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_48;
            this.picQuestion.Location = new System.Drawing.Point(16, 16);
            this.picQuestion.Name = "picQuestion";
            this.picQuestion.Size = new System.Drawing.Size(48, 48);
            this.picQuestion.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picQuestion.TabIndex = 3;
            this.picQuestion.TabStop = false;
            this.picQuestion.Visible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(80, 16);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(382, 48);
            this.lblMessage.TabIndex = 0;
            // 
            // dlgGeneric
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(474, 114);
            this.ControlBox = false;
            this.Controls.Add(this.picCritical);
            this.Controls.Add(this.picInformation);
            this.Controls.Add(this.btButton3);
            this.Controls.Add(this.btButton2);
            this.Controls.Add(this.btButton1);
            this.Controls.Add(this.picExclamation);
            this.Controls.Add(this.picQuestion);
            this.Controls.Add(this.lblMessage);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgGeneric";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lighthouse Studio";
            this.Load += new System.EventHandler(this.dlgGeneric_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picCritical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQuestion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Both explicit overloads pass straight through to Form.ShowDialog, so script callers get
        /// the normal modal behavior.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, which InitializeComponent sets to "dlgGeneric" unless it is
        /// changed later.
        /// </summary>
        string IJintControlProvider.Name => Name;
    }
}
