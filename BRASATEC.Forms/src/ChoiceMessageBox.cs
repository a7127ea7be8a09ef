/*
 * Shows a modal question box with two caller-labelled buttons and reports which one was pressed.
 * Show builds the private form, runs it with ShowDialog and then reads its ChoiceResult field. The
 * form's constructor measures the message wrapped at 60% of the working-area width and resizes
 * itself so the label fits while the space around the label stays as laid out. Both buttons carry
 * DialogResult.OK, so a click closes the dialog after its handler has stored the matching result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace BRASATEC.Forms
{
    public class ChoiceMessageBox
    {
        public static ChoiceMessageBoxResult Show(string strText, string strCaption, string strChoiceA, string strChoiceB)
        {
            // Create the form..
            ChoiceMessageBoxForm messageboxForm =
                new ChoiceMessageBoxForm(strText, strCaption, strChoiceA, strChoiceB);

            messageboxForm.ShowDialog();

            return messageboxForm.ChoiceResult;
        }
        public static ChoiceMessageBoxResult Show(Form frmParent, string strText, string strCaption, string strChoiceA, string strChoiceB)
        {
            // Create the form..
            ChoiceMessageBoxForm messageboxForm =
                new ChoiceMessageBoxForm(strText, strCaption, strChoiceA, strChoiceB);

            // The parent becomes the owner, which the CenterParent start position uses to place
            // the box.
            messageboxForm.ShowDialog(frmParent);

            return messageboxForm.ChoiceResult;
        }

        #region The Form!
        private class ChoiceMessageBoxForm : Form
        {
            #region The DLG Part
            /// <summary>
            /// Written only by the two button handlers; until one runs it holds the enum's default,
            /// ChoiceA.
            /// </summary>
            public ChoiceMessageBoxResult ChoiceResult;
            #endregion

            private Button btChoiceA;
            private Button btChoiceB;
            private Label lblMessageText;
            private PictureBox pictureBox1;
            private Container components = null;

            public ChoiceMessageBoxForm(string strText, string strCaption, string strChoiceA, string strChoiceB)
            {
                // Required designer support..
                InitializeComponent();

                // Wrap the message at 60% of the work area width..
                int iMaxWidth = (int)(SystemInformation.WorkingArea.Width * 0.6);

                // Calculate the current offset size of the text control..
                int iOffsetW = Width - lblMessageText.Width;
                // These offsets are the form's size minus the label's, which is the room taken by
                // the icon, buttons, borders and margins; adding them back to the measured text
                // keeps that room.
                int iOffsetH = Height - lblMessageText.Height;

                // Check if the description wraps and how much..
                Graphics formGraphics = CreateGraphics();
                SizeF stringSize = formGraphics.MeasureString(
                    strText, lblMessageText.Font, iMaxWidth);

                formGraphics.Dispose();

                // Always resize to the wrapped string..
                Width = System.Convert.ToInt32(stringSize.Width + iOffsetW);
                // Example: if the text measures 300 by 40 and the offsets are 72 and 80, the form
                // becomes 372 by 120. Convert.ToInt32 rounds the float sizes to whole pixels, and
                // because the label is anchored on all four sides it grows or shrinks by the same
                // amount as the form.
                Height = System.Convert.ToInt32(stringSize.Height + iOffsetH);

                // Set the message.
                lblMessageText.Text = strText;

                // Set the title
                Text = strCaption;

                // Set the choices..
                btChoiceA.Text = strChoiceA;
                btChoiceB.Text = strChoiceB;
            }
            #region Windows Form Designer generated code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChoiceMessageBoxForm));
                this.btChoiceA = new System.Windows.Forms.Button();
                this.btChoiceB = new System.Windows.Forms.Button();
                this.lblMessageText = new System.Windows.Forms.Label();
                this.pictureBox1 = new System.Windows.Forms.PictureBox();
                this.SuspendLayout();
                // 
                // btChoiceA
                // 
                this.btChoiceA.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
                this.btChoiceA.Location = new System.Drawing.Point(172, 88);
                this.btChoiceA.Name = "btChoiceA";
                this.btChoiceA.Size = new System.Drawing.Size(80, 23);
                this.btChoiceA.TabIndex = 0;
                this.btChoiceA.Text = "ChoiceA";
                this.btChoiceA.Click += new System.EventHandler(this.btChoiceA_Click);
                this.btChoiceA.DialogResult = DialogResult.OK;
                // 
                // btChoiceB
                // 
                this.btChoiceB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
                this.btChoiceB.Location = new System.Drawing.Point(260, 88);
                this.btChoiceB.Name = "btChoiceB";
                this.btChoiceB.Size = new System.Drawing.Size(80, 23);
                this.btChoiceB.TabIndex = 1;
                this.btChoiceB.Text = "ChoiceB";
                this.btChoiceB.Click += new System.EventHandler(this.btChoiceB_Click);
                this.btChoiceB.DialogResult = DialogResult.OK;
                // 
                // lblMessageText
                // 
                this.lblMessageText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
                this.lblMessageText.Location = new System.Drawing.Point(56, 8);
                this.lblMessageText.Name = "lblMessageText";
                this.lblMessageText.Size = new System.Drawing.Size(448, 56);
                this.lblMessageText.TabIndex = 2;
                this.lblMessageText.Text = "Message Text";
                // 
                // pictureBox1
                // 
                this.pictureBox1.Image = (Image)BRASATEC.Forms.Properties.Resources.Question.ToBitmap();
                this.pictureBox1.Location = new System.Drawing.Point(8, 8);
                this.pictureBox1.Name = "pictureBox1";
                this.pictureBox1.Size = new System.Drawing.Size(32, 32);
                this.pictureBox1.TabIndex = 3;
                this.pictureBox1.TabStop = false;
                // 
                // ChoiceMessageBoxForm
                // 
                this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                this.ClientSize = new System.Drawing.Size(514, 120);
                this.Controls.Add(this.pictureBox1);
                this.Controls.Add(this.lblMessageText);
                this.Controls.Add(this.btChoiceB);
                this.Controls.Add(this.btChoiceA);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.ControlBox = false;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "ChoiceMessageBoxForm";
                this.ShowInTaskbar = false;
                this.Text = "ChoiceMessageBoxForm";
                this.ResumeLayout(false);

            }
            #endregion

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

            /// <summary>
            /// Runs before the dialog closes, so ChoiceResult is set by the time Show reads it.
            /// </summary>
            private void btChoiceA_Click(object sender, System.EventArgs e)
            {
                ChoiceResult = ChoiceMessageBoxResult.ChoiceA;
            }

            private void btChoiceB_Click(object sender, System.EventArgs e)
            {
                ChoiceResult = ChoiceMessageBoxResult.ChoiceB;
            }
        }
        #endregion

        public enum ChoiceMessageBoxResult
        {
            ChoiceA,
            ChoiceB
        }
    }
}
