/*
 * A fixed-size Preferences dialog. A padded fill panel receives a settings view, and a bottom
 * button row holds OK and Cancel, mapped to Enter and Esc. Initialize must be called after
 * construction to add the view and grow the dialog to fit it. The dialog never shrinks below its
 * 480 by 400 starting size.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Dialog that hosts an application's settings view above OK and Cancel. The caller saves the
    /// view when the dialog returns OK.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ApplicationSettingsForm : Form
    {
        private readonly Panel _panelView;
        private readonly Button _btOK;
        private readonly Button _btCancel;

        public ApplicationSettingsForm()
        {
            _panelView = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            var panelButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                Padding = new Padding(8),
            };
            _btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Name = "btCancel" };
            _btOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "btOK" };
            // In a right-to-left flow the first control added sits rightmost, so Cancel ends up to
            // the right of OK.
            panelButtons.Controls.Add(_btCancel);
            panelButtons.Controls.Add(_btOK);

            // Docking lays out the later-added button row first, so the buttons keep their bottom
            // strip and the panel fills the space above.
            Controls.Add(_panelView);
            Controls.Add(panelButtons);
            AcceptButton = _btOK;
            CancelButton = _btCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Preferences";
            ClientSize = new Size(480, 400);
        }

        /// <summary>
        /// Places the settings view in the dialog and sizes the dialog around it.
        /// </summary>
        public void Initialize<TView>(TView settingsView) where TView : ContainerControl, IWinFormsAppSettingsView
        {
            settingsView.Dock = DockStyle.Fill;
            _panelView.Controls.Add(settingsView);
            // The width is the larger of the current width and the view width plus the panel's 16
            // pixels of horizontal padding. The height adds the vertical padding, the OK button
            // height and a 16-pixel allowance for the button row's padding.
            ClientSize = new Size(
                System.Math.Max(ClientSize.Width, settingsView.Width + _panelView.Padding.Horizontal),
                System.Math.Max(ClientSize.Height, settingsView.Height + _panelView.Padding.Vertical + _btOK.Height + 16));
        }
    }
}
