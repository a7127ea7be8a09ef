/*
 * A modal-style WinForms progress dialog that serves as the progress window for two COM progress
 * interfaces. Initialize must supply the dialog service and the work runner before the form is
 * activated. On first activation the runner's Start receives this form and reports back through
 * AddMessage, UserQuery and the pump methods. Cancellation is cooperative: the Cancel button only
 * sets a flag, which the runner reads through PumpCheckIsCanceled. Error and FinalReport are left
 * for the caller to read once the form closes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using UserInteractionOption = BRASATEC.Desktop.Application.Abstractions.UserInteractionOption;
using UserInteractionIcon = BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon;
using UserInteractionResult = BRASATEC.Desktop.Application.Abstractions.UserInteractionResult;
using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class ComProgressForm : Form, Interop.Analysis.Cva.UtilCalc.CoCvaUtilCalc.IProgressWindow, CoCBCDesign2Lib.IProgressWindow
    {
        // UI components
        private Button _cancelButton;
        private ProgressBar _progressBar;
        private Label _progressLabel;
        private TableLayoutPanel _mainTableLayoutPanel;

        // Fields
        private IDialogService _dialogService;
        private IComProgressUser _comProgressUser;
        /// <summary>
        /// Activated fires each time the form regains focus, so this flag keeps the work from
        /// starting more than once.
        /// </summary>
        private bool _hasStarted = false;

        public void Initialize(IDialogService dialogService, IComProgressUser comProgressUser)
        {
            _dialogService = dialogService;
            _comProgressUser = comProgressUser;
        }

        public ComProgressForm()
        {
            InitializeComponent();
            FinalReport = String.Empty;
        }

        public bool CancelClicked { get; private set; }
        public bool Error { get; private set; }
        public string FinalReport { get; private set; }

        #region « Legacy Progress Methods »

        public void SetParentWindow(int hWnd)
        {
            // Do nothing...
        }

        public void ShowProgress(string bstrTitle)
        {
            Text = bstrTitle;
        }

        public void AddMessage(string bstrText, double dProgress)
        {
            _progressLabel.Text = bstrText;
            // The fraction is scaled to the bar's default 0–100 range, so dProgress is expected
            // between 0 and 1: 0.42 becomes 42, while a value above 1 falls outside the bar's
            // range.
            _progressBar.Value = (Int32)(dProgress * 100);
            // Processes pending messages so the label and bar repaint and a Cancel click can
            // register while the caller keeps working.
            System.Windows.Forms.Application.DoEvents();
        }

        public bool UserQuery(string bstrText)
        {
            UserInteractionResult response =
                _dialogService.Present(bstrText, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);

            if (response == UserInteractionResult.Yes)
            {
                return true;
            }
            else
            {
                // Answering No is treated as a cancel, so later PumpCheckIsCanceled calls return
                // true.
                CancelButton_Click(_cancelButton, EventArgs.Empty);
                return false;
            }
        }

        /// <summary>
        /// Callers poll this during long work; pumping first lets a pending Cancel click set the
        /// flag before it is read.
        /// </summary>
        public bool PumpCheckIsCanceled()
        {
            System.Windows.Forms.Application.DoEvents();
            return CancelClicked;
        }

        public void PumpUntilClose()
        {
            System.Windows.Forms.Application.DoEvents();
            Close();
        }

        public void HideProgress()
        {
            Close();
        }

        public void SetFinalReport(string bstrReport)
        {
            // Dashboards have /r/n line returns, but SetFinalReport only gets /n line returns
            FinalReport = bstrReport.Replace("\n", "\r\n");
        }

        #endregion « Legacy Progress Methods »

        #region « Event Handlers »

        private void ComProgressForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before Start so that a reentrant activation during the run does
                // not start the work again.
                if (!_hasStarted)
                {
                    _hasStarted = true;
                    _comProgressUser.Start(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception from Start is shown, recorded in Error and ends the dialog, so the
                // caller can tell failure from cancellation.
                _dialogService.Present("The following error occurred: " + ex.Message, "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Error);
                Error = true;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            CancelClicked = true;
        }

        #endregion « Event Handlers »

        #region « Windows Form Designer Code »

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _cancelButton = new Button();
            _progressBar = new ProgressBar();
            _progressLabel = new Label();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _cancelButton
            //
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(390, 73);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(81, 25);
            _cancelButton.TabIndex = 2;
            _cancelButton.Text = "&Cancel";
            _cancelButton.TextImageRelation = TextImageRelation.ImageAboveText;
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += this.CancelButton_Click;
            //
            // _progressBar
            //
            _mainTableLayoutPanel.SetColumnSpan(_progressBar, 2);
            _progressBar.Dock = DockStyle.Fill;
            _progressBar.Location = new Point(3, 3);
            _progressBar.Name = "_progressBar";
            _progressBar.Size = new Size(468, 25);
            _progressBar.TabIndex = 0;
            //
            // _progressLabel
            //
            _mainTableLayoutPanel.SetColumnSpan(_progressLabel, 2);
            _progressLabel.Dock = DockStyle.Fill;
            _progressLabel.Location = new Point(3, 36);
            _progressLabel.Margin = new Padding(3, 5, 3, 5);
            _progressLabel.Name = "_progressLabel";
            _progressLabel.Size = new Size(468, 29);
            _progressLabel.TabIndex = 1;
            _progressLabel.Text = "Progress";
            //
            // _mainTableLayoutPanel
            //
            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 1, 2);
            _mainTableLayoutPanel.Controls.Add(_progressLabel, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_progressBar, 0, 0);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 3;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(474, 101);
            _mainTableLayoutPanel.TabIndex = 0;
            //
            // ComProgressForm
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _cancelButton;
            ClientSize = new Size(484, 111);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ComProgressForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Progress";
            Activated += this.ComProgressForm_Activated;
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private IContainer components;

        #endregion « Windows Form Designer Code »
    }
}
