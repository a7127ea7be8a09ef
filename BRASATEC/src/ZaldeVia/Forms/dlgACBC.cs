/*
 * Shows a modal settings dialog for an ACBC exercise by hosting an AcbcSettings panel and passing
 * it the caller's data and the injected services. The caller sets Exercise, ListManager,
 * AcbcManager and PreferredQIdx, then shows the dialog. The Load handler copies them into the
 * panel and initializes it. OK asks the panel to verify and then save, and closes only if
 * verification passes. Rename and Help act on the exercise name and on the panel's help context.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public class dlgACBC : BRASATECMemoryForm
    {
        /// <summary>
        /// The three injected services are not used by the dialog itself; Load hands them to the
        /// panel through UserControl_Initialize.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly ZalmeRex.Core.ILicenseManager _licenseManager;
        /// <summary>
        /// Holds the tooltip, so Dispose releases it together with the form.
        /// </summary>
        private IContainer components;
        public ToolTip ToolTipMain;
        public AcbcSettings ctlAcbcSettings;
        private Button cmdRename;
        private Button cmdOK;
        private Button cmdCancel;

        public dlgACBC(IDialogService dialogService, IPerlToolsApiProvider perlToolsApiProvider, ZalmeRex.Core.ILicenseManager licenseManager)
        {
            // Stays -1 unless the caller sets it before the dialog loads.
            PreferredQIdx = -1;
            _dialogService = dialogService;
            _perlToolsApiProvider = perlToolsApiProvider;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        public AcbcExercise Exercise { get; set; }
        public AcbcManager AcbcManager { get; set; }
        public ListManager ListManager { get; set; }
        public int PreferredQIdx { get; set; }
        public string HelpContextId { get; set; }
        
		
        private void cmdCancel_Click(System.Object sender, EventArgs e)
        {
            // Closing a modal dialog without setting DialogResult returns Cancel, and the panel's
            // edits are not saved.
            this.Close();
        }
		
        private void cmdOK_Click(System.Object sender, EventArgs e)
        {
            // If the panel rejects the entries, the dialog stays open and nothing is saved.
            if (!Verify())
                return;
            Save();
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }
		
        private void cmdRename_Click(System.Object sender, EventArgs e)
        {
            // A throwaway question carrying the exercise name and the AcbcByo type is passed to
            // the shared rename helper, rather than the exercise itself.
            AcbcQuestion question = new AcbcQuestion() {Name = Exercise.Name, QuestionType = QuestionType.AcbcByo};
            StudyHelpers.RenameQuestion(this, question);
            // The title is rebuilt from Exercise.Name, so it shows a new name only if the rename
            // changed the exercise.
            this.Text = "ACBC Exercise Settings - " + Exercise.Name;
        }

		
        /// <summary>
        /// The caller must set Exercise, ListManager, AcbcManager and PreferredQIdx before showing
        /// the dialog, because they are copied into the panel only here. Exercise must not be null.
        /// </summary>
        private void dlgACBC_Load(object sender, EventArgs e)
        {
            this.Text = "ACBC Exercise Settings - " + Exercise.Name;

            ctlAcbcSettings.Exercise = Exercise;
            ctlAcbcSettings.ListManager = ListManager;
            ctlAcbcSettings.AcbcManager = AcbcManager;
            ctlAcbcSettings.PreferredQIdx = PreferredQIdx;
            ctlAcbcSettings.UserControl_Initialize(_perlToolsApiProvider, _dialogService, _licenseManager);
            // Initialize runs last, after every property and service has been handed to the panel.
            ctlAcbcSettings.Initialize();
        }

        private void dlgACBC_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            // The topic comes from the panel's HelpContextId, so the help page can change with the
            // panel's state.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(ctlAcbcSettings.HelpContextId);
			// Marked handled so the help request does not also bubble up to the parent form.
			hlpevent.Handled = true;
		}

        /// <summary>
        /// Both Save and Verify delegate straight to the panel, which owns all field validation and
        /// persistence.
        /// </summary>
        private void Save()
        {
            ctlAcbcSettings.Save();
        }

        private bool Verify()
        {
            return ctlAcbcSettings.Verify();
        }

        protected override void Dispose(bool Disposing)
        {
            // The components container is released only on explicit disposal, not on the finalizer
            // path.
            if (Disposing && components != null)
                components.Dispose();
            base.Dispose(Disposing);
        }

        /// <summary>
        /// The panel is anchored on all four sides, so it resizes with the dialog, while the
        /// buttons stay pinned to the bottom corners. With ControlBox off, the buttons are the only
        /// visible way to close the dialog.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ToolTipMain = new ToolTip(this.components);
            this.cmdRename = new Button();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.ctlAcbcSettings = new AcbcSettings();
            this.SuspendLayout();
            //
            // cmdRename
            //
            this.cmdRename.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdRename.BackColor = SystemColors.Control;
            this.cmdRename.Cursor = Cursors.Default;
            this.cmdRename.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdRename.ForeColor = SystemColors.ControlText;
            this.cmdRename.Location = new Point(8, 520);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = RightToLeft.No;
            this.cmdRename.Size = new Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new EventHandler(this.cmdRename_Click);
            //
            // cmdOK
            //
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.BackColor = SystemColors.Control;
            this.cmdOK.Cursor = Cursors.Default;
            this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdOK.ForeColor = SystemColors.ControlText;
            this.cmdOK.Location = new Point(677, 520);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            //
            // cmdCancel
            //
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.BackColor = SystemColors.Control;
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Location = new Point(772, 520);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            //
            // ctlAcbcSettings
            //
            this.ctlAcbcSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlAcbcSettings.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlAcbcSettings.Location = new Point(8, 8);
            this.ctlAcbcSettings.Name = "ctlAcbcSettings";
            this.ctlAcbcSettings.Size = new Size(868, 505);
            this.ctlAcbcSettings.TabIndex = 0;
            //
            // dlgACBC
            //
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(872, 553);
            this.ControlBox = false;
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.ctlAcbcSettings);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new Size(888, 592);
            this.Name = "dlgACBC";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ACBC Exercise Settings";
            this.Load += new EventHandler(this.dlgACBC_Load);
            this.HelpRequested += new HelpEventHandler(this.dlgACBC_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
