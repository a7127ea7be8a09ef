/*
 * Right-aligned tool strip drop-down that shows the account state and offers sign-in, license
 * information, licensing mode selection, the account website and sign-out. The constructor builds
 * the menu. Initialize must follow with the license manager and parent form: it loads the icons,
 * subscribes to sign-in and sign-out events and starts a timer that calls Refresh. Refresh
 * recomputes the button text, tooltip and item visibility from the license manager's state, and
 * rebuilds the licensing mode submenu from the available and current modes. Mode clicks write the
 * new mode to the license manager and redraw the submenu at once.
 */
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Application.WinForms;
using BRASATEC.Desktop.WinForms.Licensing.Properties;
using BRASATEC.Extensions.Core;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Licensing
{
    [ExcludeFromCodeCoverage]
    public class SawtoothAccountToolStripItem : ToolStripDropDownButton
    {
        /// <summary>
        /// These base properties are redeclared with new and only a getter, and hidden from the
        /// designer, so code cannot set them through this type. The constructor sets the underlying
        /// base values, and a reference typed as the base class still reaches the base setters.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Color ImageTransparentColor { get { return base.ImageTransparentColor; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Image Image { get { return base.Image; } }

        /// <summary>
        /// Returns a constant equal to what the constructor assigns to base.Alignment, not the base
        /// property itself; DisplayStyle below works the same way.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new ToolStripItemAlignment Alignment { get { return ToolStripItemAlignment.Right; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.ImageAndText; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new string Text { get { return base.Text; } }

        /// <summary>
        /// Shown and serialized by the designer, but Initialize overwrites both icons from the
        /// assembly resources.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Image NormalIcon { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Image WarningIcon { get; set; }

        private readonly ToolStripMenuItem _menuSignIn = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuLicenseInformation = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuLicenseMode = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuLicenseModeStandard = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuLicenseModeAcademicLab = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuLicenseModeAcademicResearch = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuBrowseSawtoothAccount = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuSignOut = new ToolStripMenuItem();

        /// <summary>
        /// Resolves to the Windows Forms timer, so Tick runs on the UI thread.
        /// </summary>
        private Timer _timer;
        private ILicenseManager _licenseManager;
        private Form _parentForm;

        public SawtoothAccountToolStripItem()
            : base()
        {
            base.Text = string.Empty;
            base.Alignment = ToolStripItemAlignment.Right;
            base.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            // Magenta pixels in the button image are drawn transparent.
            base.ImageTransparentColor = Color.Magenta;

            this._menuSignIn.Name = nameof(_menuSignIn);
            this._menuSignIn.Text = "Sign in to Contoso Account...";
            this._menuSignIn.Click += MenuSignIn_Click;

            this._menuLicenseInformation.Name = "menuLicenseInformation";
            this._menuLicenseInformation.Text = "Show License Information...";
            this._menuLicenseInformation.Click += MenuLicenseInformation_Click;

            this._menuLicenseModeStandard.Name = nameof(_menuLicenseModeStandard);
            this._menuLicenseModeStandard.Text = LicensingMode.Standard.ToDescription();
            this._menuLicenseModeStandard.Click += StandardLicenseMode_Click;

            this._menuLicenseModeAcademicLab.Name = nameof(_menuLicenseModeAcademicLab);
            this._menuLicenseModeAcademicLab.Text = LicensingMode.AcademicLab.ToDescription();
            this._menuLicenseModeAcademicLab.Click += LabLicenseMode_Click;

            this._menuLicenseModeAcademicResearch.Name = nameof(_menuLicenseModeAcademicResearch);
            this._menuLicenseModeAcademicResearch.Text = LicensingMode.AcademicResearch.ToDescription();
            this._menuLicenseModeAcademicResearch.Click += ResearchLicenseMode_Click;

            this._menuLicenseMode.Name = nameof(_menuLicenseMode);
            this._menuLicenseMode.Text = "Licensing Mode";
            this._menuLicenseMode.DropDownItems.AddRange(new ToolStripItem[]
            {
                _menuLicenseModeStandard,
                _menuLicenseModeAcademicLab,
                _menuLicenseModeAcademicResearch
            });

            this._menuBrowseSawtoothAccount.Name = "menuBrowseSawtoothAccount";
            this._menuBrowseSawtoothAccount.Text = "Go to my account (online)...";
            this._menuBrowseSawtoothAccount.Click += MenuBrowseSawtoothAccount_Click;

            this._menuSignOut.Name = "menuSignOut";
            this._menuSignOut.Text = "Sign out";
            this._menuSignOut.Click += MenuSignOut_Click;

            // Top-level order is sign in, license information, licensing mode, account website and
            // sign out. Which of them show is decided by UpdateIconAndTooltip and
            // UpdateLicensingModeMenu.
            this.DropDownItems.AddRange(new ToolStripItem[]
            {
                _menuSignIn,
                _menuLicenseInformation,
                _menuLicenseMode,
                _menuBrowseSawtoothAccount,
                _menuSignOut
            });
        }

        public void Initialize(ILicenseManager licenseManager, Form parentForm)
        {
            WarningIcon = Resources.Warning.ToBitmap();
            NormalIcon = Resources.UserIcon.ToBitmap();

            _licenseManager = licenseManager;
            _parentForm = parentForm;

            // Sign-in and sign-out events refresh only the button and the account items; the mode
            // submenu is rebuilt by Refresh and by mode clicks. Each handler returns if the item
            // is not yet on a tool strip, because the strip is the control used to reach the UI
            // thread.
            _licenseManager.Events.GetEvent<UserSignedInEvent>().Subscribe(() =>
            {
                var parentToolStrip = this.Parent;
                if (parentToolStrip == null)
                {
                    return;
                }

                parentToolStrip.InvokeIfRequired(() => UpdateIconAndTooltip());
            });

            _licenseManager.Events.GetEvent<UserSignedOutEvent>().Subscribe(() =>
            {
                var parentToolStrip = this.Parent;
                if (parentToolStrip == null)
                {
                    return;
                }

                parentToolStrip.InvokeIfRequired(() => UpdateIconAndTooltip());
            });

            // 20 × 60 × 1000 × 18 = 21,600,000 ms between Refresh calls.
            _timer = new Timer()
            {
                Interval = 20 * 60 * 1000 * 18 // 6 hours
            };
            _timer.Tick += Timer_Tick;
            _timer.Enabled = true;

            // UpdateIconAndTooltip returns early when there is no parent strip. Initialize
            // therefore needs the item already added to its strip for this first pass to set the
            // text and icon.
            Refresh();
        }

        public void Refresh()
        {
            UpdateIconAndTooltip();
            UpdateLicensingModeMenu();
        }

        private async void MenuSignIn_Click(object sender, EventArgs e)
        {
            var requestSignInWindow = new RequestSignInForm();
            // A new sign-in window is created for each click, and the license update starts only
            // after the sign-in call completes.
            await _licenseManager.SignInAsync(requestSignInWindow);
            await _licenseManager.UpdateLicensesAsync();
        }

        private void MenuLicenseInformation_Click(object sender, EventArgs e)
        {
            try
            {
                // A new list form is created for each click; it signs in by itself if needed, and
                // ShowDialog blocks until it closes.
                var f = new LicenseListForm();
                f.Initialize(_licenseManager);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                // Exceptions from creating or showing the list form are shown in a message box
                // with an information icon instead of propagating.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Each mode handler returns early if its mode is already current; otherwise it assigns the
        /// mode and redraws the checkmarks. The three handlers differ only in the mode.
        /// </summary>
        private void StandardLicenseMode_Click(object sender, EventArgs e)
        {
            if (_licenseManager.CurrentLicensingMode == LicensingMode.Standard)
            {
                return;
            }

            _licenseManager.CurrentLicensingMode = LicensingMode.Standard;
            UpdateLicensingModeMenu();
        }

        private void LabLicenseMode_Click(object sender, EventArgs e)
        {
            if (_licenseManager.CurrentLicensingMode == LicensingMode.AcademicLab)
            {
                return;
            }

            _licenseManager.CurrentLicensingMode = LicensingMode.AcademicLab;
            UpdateLicensingModeMenu();
        }

        private void ResearchLicenseMode_Click(object sender, EventArgs e)
        {
            if (_licenseManager.CurrentLicensingMode == LicensingMode.AcademicResearch)
            {
                return;
            }

            _licenseManager.CurrentLicensingMode = LicensingMode.AcademicResearch;
            UpdateLicensingModeMenu();
        }

        private void MenuBrowseSawtoothAccount_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the account website through the system's handler for the URL. Any
                // exception leads to a message that gives the address to visit by hand.
                System.Diagnostics.Process.Start("http://account.contoso.example/");
            }
            catch
            {
                MessageBox.Show(
                    "The Contoso Account website could not be automatically launched.  Please use your web browser to visit http://account.contoso.example.",
                    "Browse to Contoso Account",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private async void MenuSignOut_Click(object sender, EventArgs e)
        {
            // Nothing here updates the button or menu; that happens through the UserSignedOutEvent
            // subscription in Initialize or the next Refresh.
            await _licenseManager.SignOutAsync();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Sets base.Text because the redeclared Text has no setter. When signed in, the button
        /// shows the user name and no tooltip; when signed out, it shows empty text with a sign-in
        /// prompt as tooltip. Both states use NormalIcon.
        /// </summary>
        private void UpdateIconAndTooltip()
        {
            var parentToolStrip = this.Parent;
            if (parentToolStrip == null)
            {
                return;
            }

            parentToolStrip.InvokeIfRequired(() => {
                if (_licenseManager.IsUserSignedIn)
                {
                    base.Text = _licenseManager.UserName;
                    base.Image = NormalIcon;
                    ToolTipText = string.Empty;
                }
                else
                {
                    base.Text = string.Empty;
                    base.Image = NormalIcon;
                    ToolTipText = "Sign into your Contoso Account";
                }

                // Sign-in shows only when signed out; the other three account items show only when
                // signed in.
                _menuSignIn.Visible = !_licenseManager.IsUserSignedIn;
                _menuLicenseInformation.Visible = _licenseManager.IsUserSignedIn;
                _menuBrowseSawtoothAccount.Visible = _licenseManager.IsUserSignedIn;
                _menuSignOut.Visible = _licenseManager.IsUserSignedIn;
            });
        }

        /// <summary>
        /// Unlike UpdateIconAndTooltip, this is not routed through the parent strip; its callers in
        /// this class are Refresh and the mode click handlers.
        /// </summary>
        private void UpdateLicensingModeMenu()
        {
            // A null mode list makes the ?.Count > 1 comparison false, so the submenu hides. With
            // exactly one mode it also hides, since there is nothing to choose.
            _menuLicenseMode.Visible = (_licenseManager.IsUserSignedIn && (_licenseManager.LicensingModes?.Count > 1));

            // When the user is signed out, the entries keep their last state, but their parent
            // submenu is hidden by the line above.
            if (_licenseManager.IsUserSignedIn && _licenseManager.LicensingModes is not null)
            {
                // Each entry shows only if its mode is available and is checked only if it is the
                // current mode. For example, modes Standard and AcademicLab with AcademicLab
                // current show two entries, the second one checked.
                _menuLicenseModeStandard.Visible = _licenseManager.LicensingModes.Contains(LicensingMode.Standard);

                _menuLicenseModeStandard.Checked = _licenseManager.CurrentLicensingMode == LicensingMode.Standard;

                _menuLicenseModeAcademicLab.Visible = _licenseManager.LicensingModes.Contains(LicensingMode.AcademicLab);

                _menuLicenseModeAcademicLab.Checked = _licenseManager.CurrentLicensingMode == LicensingMode.AcademicLab;

                _menuLicenseModeAcademicResearch.Visible = _licenseManager.LicensingModes.Contains(LicensingMode.AcademicResearch);

                _menuLicenseModeAcademicResearch.Checked = _licenseManager.CurrentLicensingMode == LicensingMode.AcademicResearch;
            }
        }
    }
}
