/*
 * A resizable dialog that shows a build report in a read-only monospace text box, beside an
 * optional system icon, with Continue (OK, Enter) and Cancel (Esc). Initialize fills in the text,
 * then the caption and the icon. Subclasses can swap the text box for another control with
 * SetContent and reuse SetCaptionAndIcon. InitializeComponent lays out all controls in designer
 * style.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Shows the report of a data build before an estimation runs. OK (Continue) lets the run go
    /// on; Cancel, or closing the window, stops it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BuildReportForm : Form
    {
        private PictureBox _iconPictureBox;
        private Panel _contentPanel;
        private TextBox _reportTextBox;
        private Button _continueButton;
        private Button _cancelButton;

        public BuildReportForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A null caption keeps the title "Build Report".
        /// </summary>
        public void Initialize(string report, string caption, UserInteractionIcon icon)
        {
            this._reportTextBox.Text = report;
            this.SetCaptionAndIcon(caption, icon);
        }

        protected void SetCaptionAndIcon(string caption, UserInteractionIcon icon)
        {
            if (caption != null)
            {
                this.Text = caption;
            }

            // The icon is left out for None (and any value without a system icon).
            switch (icon)
            {
                case UserInteractionIcon.Question:
                    this._iconPictureBox.Image = SystemIcons.Question.ToBitmap();
                    break;
                case UserInteractionIcon.Information:
                    this._iconPictureBox.Image = SystemIcons.Information.ToBitmap();
                    break;
                case UserInteractionIcon.Warning:
                    this._iconPictureBox.Image = SystemIcons.Warning.ToBitmap();
                    break;
                case UserInteractionIcon.Error:
                    this._iconPictureBox.Image = SystemIcons.Error.ToBitmap();
                    break;
            }

            // Visibility follows whether any image has been set, so the box takes no space in the
            // view when no icon applies.
            this._iconPictureBox.Visible = this._iconPictureBox.Image != null;
        }

        /// <summary>
        /// Replaces the report text box with another view of the report.
        /// </summary>
        protected void SetContent(Control content)
        {
            content.Dock = DockStyle.Fill;
            // Controls.Clear removes the text box without disposing it, and the new control fills
            // the panel instead.
            this._contentPanel.Controls.Clear();
            this._contentPanel.Controls.Add(content);
        }

        /// <summary>
        /// The panel is anchored on all four sides and the buttons at the bottom right, so resizing
        /// the window grows the report area and keeps the buttons in the corner.
        /// </summary>
        private void InitializeComponent()
        {
            this._iconPictureBox = new PictureBox();
            this._contentPanel = new Panel();
            this._reportTextBox = new TextBox();
            this._continueButton = new Button();
            this._cancelButton = new Button();
            this._contentPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _iconPictureBox
            //
            this._iconPictureBox.Location = new Point(12, 12);
            this._iconPictureBox.Name = "_iconPictureBox";
            this._iconPictureBox.Size = new Size(32, 32);
            this._iconPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this._iconPictureBox.Visible = false;
            //
            // _reportTextBox
            //
            this._reportTextBox.Dock = DockStyle.Fill;
            this._reportTextBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            this._reportTextBox.Multiline = true;
            this._reportTextBox.Name = "_reportTextBox";
            this._reportTextBox.ReadOnly = true;
            this._reportTextBox.ScrollBars = ScrollBars.Both;
            this._reportTextBox.WordWrap = false;
            //
            // _contentPanel
            //
            this._contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._contentPanel.Controls.Add(this._reportTextBox);
            this._contentPanel.Location = new Point(56, 12);
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.Size = new Size(616, 400);
            //
            // _continueButton
            //
            this._continueButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._continueButton.DialogResult = DialogResult.OK;
            this._continueButton.Location = new Point(516, 424);
            this._continueButton.Name = "_continueButton";
            this._continueButton.Size = new Size(75, 25);
            this._continueButton.Text = "&Continue";
            this._continueButton.UseVisualStyleBackColor = true;
            //
            // _cancelButton
            //
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(597, 424);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(75, 25);
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            //
            // BuildReportForm
            //
            this.AcceptButton = this._continueButton;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(684, 461);
            this.Controls.Add(this._iconPictureBox);
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._continueButton);
            this.Controls.Add(this._cancelButton);
            this.MinimizeBox = false;
            this.Name = "BuildReportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Build Report";
            this._contentPanel.ResumeLayout(false);
            this._contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
