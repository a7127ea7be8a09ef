/*
 * Edits the text-entry settings for a respondent-specify answer: required, minimum and maximum
 * characters, multiple lines with height, width, and error text. The caller sets the value
 * properties and each matching status property before showing the dialog. Load copies them into
 * the controls, showing a blank box or an indeterminate check box where a status is UNDEFINED.
 * User edits set statuses to CHANGED. OK runs Verify and then Save, which writes control values
 * back into the same fields the caller reads once DialogResult is OK. Cancel closes without
 * saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Modules;

using LighthouseStudio.Core.Properties;
using System.Diagnostics;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public class dlgRespondentSpecifySettings : Form
	{
		private bool m_bMultiLine = false;
		/// <summary>
		/// True while Load sets the check boxes, so their CheckStateChanged handlers leave the
		/// Required and MultiLine statuses alone.
		/// </summary>
		private bool m_bProgrammaticCheck = false;
		private bool m_bRequired = false;
		private string m_strErrorString = "";
		private string m_strRespondentSpecifyHeight = "";
		private string m_strRespondentSpecifyWidth = "";
		/// <summary>
		/// Per-setting status. UNDEFINED makes Load show an empty or indeterminate control and
		/// makes Verify skip the max/min character ranges. The change handlers set CHANGED.
		/// </summary>
		private EMultiEditValueStatus.Enum m_enumErrorStringMEVStatus;
		private EMultiEditValueStatus.Enum m_enumRespondentSpecifyHeightMEVStatus;
		private EMultiEditValueStatus.Enum m_enumMaxCharsMEVStatus;
		private EMultiEditValueStatus.Enum m_enumMinCharsMEVStatus;
		private EMultiEditValueStatus.Enum m_enumMultiLineMEVStatus;
		private EMultiEditValueStatus.Enum m_enumRequiredMEVStatus;
		private EMultiEditValueStatus.Enum m_enumRespondentSpecifyWidthMEVStatus;
		private Int32 m_lMaxChars = 0;
		private Int32 m_lMinChars = 0;
		/// <summary>
		/// Shows the error-text tip and is passed to the NumericTextBox verify calls.
		/// </summary>
		private readonly IDialogService _dialogService;

		private ToolTip ToolTipMain;
		private CheckBox chkRequired;
		private CheckBox chkMultiLine;
		private NumericTextBox ctlWidth;
		private NumericTextBox ctlHeight;
		private NumericTextBox ctlMaxChars;
		private NumericTextBox ctlMinChars;
		private Label lblMinChars;
		private Label lblMaxChars;
		private Label lblWidth;
		private Label lblHeight;
		private GroupBox fraEntrySettings;
		private Button cmdCancel;
		private Button cmdOK;
		private PictureBox imgErrorStringTip;
		private Label lblErrorString;
		private GroupBox fraErrorString;
		private TextBox txtErrorString;
		private IContainer components;

		public dlgRespondentSpecifySettings(IDialogService dialogService)
		{
			_dialogService = dialogService;
			InitializeComponent();
		}

		public string ErrorString
		{
			get { return m_strErrorString; }
			set { m_strErrorString = value; }
		}
		public string RespondentSpecifyHeight
		{
			get { return m_strRespondentSpecifyHeight; }
			set { m_strRespondentSpecifyHeight = value; }
		}
		public Int32 MaxChars
		{
			get { return m_lMaxChars; }
			set { m_lMaxChars = value; }
		}
		public Int32 MinChars
		{
			get { return m_lMinChars; }
			set { m_lMinChars = value; }
		}
		public bool MultiLine
		{
			get { return m_bMultiLine; }
			set { m_bMultiLine = value; }
		}
		public bool Required
		{
			get { return m_bRequired; }
			set { m_bRequired = value; }
		}
		public string RespondentSpecifyWidth
		{
			get { return m_strRespondentSpecifyWidth; }
			set { m_strRespondentSpecifyWidth = value; }
		}

		/// <summary>
		/// Status properties are set by the caller before showing and read afterwards to tell which
		/// settings the user touched.
		/// </summary>
		public EMultiEditValueStatus.Enum ErrorStringMEVStatus
		{
			get { return m_enumErrorStringMEVStatus; }
			set { m_enumErrorStringMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum RespondentSpecifyHeightMEVStatus
		{
			get { return m_enumRespondentSpecifyHeightMEVStatus; }
			set { m_enumRespondentSpecifyHeightMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum MaxCharsMEVStatus
		{
			get { return m_enumMaxCharsMEVStatus; }
			set { m_enumMaxCharsMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum MinCharsMEVStatus
		{
			get { return m_enumMinCharsMEVStatus; }
			set { m_enumMinCharsMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum MultiLineMEVStatus
		{
			get { return m_enumMultiLineMEVStatus; }
			set { m_enumMultiLineMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum RequiredMEVStatus
		{
			get { return m_enumRequiredMEVStatus; }
			set { m_enumRequiredMEVStatus = value; }
		}
		public EMultiEditValueStatus.Enum RespondentSpecifyWidthMEVStatus
		{
			get { return m_enumRespondentSpecifyWidthMEVStatus; }
			set { m_enumRespondentSpecifyWidthMEVStatus = value; }
		}

		/// <summary>
		/// The height label and box are enabled only when the box is Checked, so Indeterminate
		/// disables them just as Unchecked does.
		/// </summary>
		private void chkMultiLine_CheckStateChanged(Object sender, System.EventArgs e)
		{
			if (!m_bProgrammaticCheck)
			{
				m_enumMultiLineMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
			}

			lblHeight.Enabled = (chkMultiLine.CheckState == CheckState.Checked);
			ctlHeight.Enabled = lblHeight.Enabled;
		}
		/// <summary>
		/// Minimum characters applies only to a required response, so its controls follow the
		/// Checked state alone.
		/// </summary>
		private void chkRequired_CheckStateChanged(Object sender, System.EventArgs e)
		{
			if (!m_bProgrammaticCheck)
			{
				m_enumRequiredMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
			}

			lblMinChars.Enabled = (chkRequired.CheckState == CheckState.Checked);
			ctlMinChars.Enabled = lblMinChars.Enabled;
		}
		private void cmdCancel_Click(Object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Save runs only after Verify passes. On failure the dialog stays open with focus on the
		/// bad field, and DialogResult stays unset.
		/// </summary>
		private void cmdOK_Click(Object sender, System.EventArgs e)
		{
			if (!Verify())
			{
				return;
			}

			Save();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		private void ctlHeight_Change(object Sender, System.EventArgs e)
		{
			m_enumRespondentSpecifyHeightMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
		}
		private void ctlMaxChars_Change(object Sender, System.EventArgs e)
		{
			m_enumMaxCharsMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
		}
		private void ctlMinChars_Change(object Sender, System.EventArgs e)
		{
			m_enumMinCharsMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
		}
		private void ctlWidth_Change(object Sender, System.EventArgs e)
		{
			m_enumRespondentSpecifyWidthMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
		}
		/// <summary>
		/// Each field goes into its control unless its status is UNDEFINED. In that case the
		/// control shows blank or indeterminate, so mixed values are not faked.
		/// </summary>
		private void dlgRespondentSpecifySettings_Load(System.Object sender, System.EventArgs e)
		{
			m_bProgrammaticCheck = true;
			if (m_enumRequiredMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				chkRequired.CheckState = CheckState.Indeterminate;
			}
			else
			{
				chkRequired.CheckState = (m_bRequired ? CheckState.Checked : CheckState.Unchecked);
			}

			m_bProgrammaticCheck = true;
			// Calling the handler directly syncs the enabled state even when the assigned
			// CheckState matched the current one and no event fired. For example, the box starts
			// Unchecked and Required is false.
			chkRequired_CheckStateChanged(chkRequired, new System.EventArgs());
			m_bProgrammaticCheck = false;

			// Character counts may not be left empty, while height and width below allow empty.
			ctlMinChars.AllowEmpty = false;
			if (m_enumMinCharsMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				ctlMinChars.Text = "";
			}
			else
			{
				ctlMinChars.TextAsLong = m_lMinChars;
			}

			ctlMaxChars.AllowEmpty = false;
			if (m_enumMaxCharsMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				ctlMaxChars.Text = "";
			}
			else
			{
				ctlMaxChars.TextAsLong = m_lMaxChars;
			}

			m_bProgrammaticCheck = true;
			if (m_enumMultiLineMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				chkMultiLine.CheckState = CheckState.Indeterminate;
			}
			else
			{
				chkMultiLine.CheckState = (m_bMultiLine ? CheckState.Checked : CheckState.Unchecked);
			}

			m_bProgrammaticCheck = true;
			chkMultiLine_CheckStateChanged(chkMultiLine, new System.EventArgs());
			m_bProgrammaticCheck = false;

			ctlHeight.AllowEmpty = true;
			if (m_enumRespondentSpecifyHeightMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				ctlHeight.Text = "";
			}
			else
			{
				ctlHeight.Text = m_strRespondentSpecifyHeight;
			}

			ctlWidth.AllowEmpty = true;
			if (m_enumRespondentSpecifyWidthMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				ctlWidth.Text = "";
			}
			else
			{
				ctlWidth.Text = m_strRespondentSpecifyWidth;
			}

			if (m_enumErrorStringMEVStatus == EMultiEditValueStatus.Enum.UNDEFINED)
			{
				txtErrorString.Text = "";
			}
			else
			{
				txtErrorString.Text = m_strErrorString;
			}
		}
		private void imgErrorStringTip_Click(object sender, System.EventArgs e)
		{
			_dialogService.Present(@"The ""Error Text"" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.", "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information, default);
		}
		private void txtErrorString_TextChanged(object sender, System.EventArgs e)
		{
			m_enumErrorStringMEVStatus = EMultiEditValueStatus.Enum.CHANGED;
		}

		/// <summary>
		/// Indeterminate counts as not Checked, so an untouched indeterminate Required box saves
		/// false. MinChars is only read while Required is checked, and height only while MultiLine
		/// is checked, so otherwise the earlier field values survive. MaxChars and width are always
		/// read from their boxes.
		/// </summary>
		void Save()
		{
			m_bRequired = (chkRequired.CheckState == CheckState.Checked);
			if (m_bRequired)
			{
				m_lMinChars = ctlMinChars.TextAsLong;
			}
			m_lMaxChars = ctlMaxChars.TextAsLong;

			m_bMultiLine = (chkMultiLine.CheckState == CheckState.Checked);
			if (m_bMultiLine)
			{
				m_strRespondentSpecifyHeight = ctlHeight.Text;
			}
			m_strRespondentSpecifyWidth = ctlWidth.Text;

			m_strErrorString = txtErrorString.Text;
		}
		/// <summary>
		/// Checks run in order and stop at the first failure, focusing that control and returning
		/// false. Width is never checked, and height is checked only while MultiLine is checked.
		/// </summary>
		bool Verify()
		{
			if (m_enumMaxCharsMEVStatus != EMultiEditValueStatus.Enum.UNDEFINED)
			{

				// Max characters must be from 1 to 10000 whenever its status is not UNDEFINED.
				if (!ctlMaxChars.VerifyBetween(_dialogService, lblMaxChars.Text, 1, 10000))
				{
					ctlMaxChars.Focus();
					return false;
				}

			}

			// Min characters is checked only when Required is checked and its value is defined.
			if (chkRequired.CheckState == CheckState.Checked && m_enumMinCharsMEVStatus != EMultiEditValueStatus.Enum.UNDEFINED)
			{
				if (m_enumMaxCharsMEVStatus != EMultiEditValueStatus.Enum.UNDEFINED)
				{
					// The upper bound is the max box's value, which the previous check has already
					// validated. For example, a max of 50 allows a min from 1 to 50. Without a
					// defined max, the limit falls back to 10000.
					if (!ctlMinChars.VerifyBetween(_dialogService, lblMinChars.Text, 1, ctlMaxChars.TextAsDouble))
					{
						ctlMinChars.Focus();
						return false;
					}
				}
				else
				{
					if (!ctlMinChars.VerifyBetween(_dialogService, lblMinChars.Text, 1, 10000))
					{
						ctlMinChars.Focus();
						return false;
					}
				}
			}

			if (chkMultiLine.CheckState == CheckState.Checked)
			{
				// With multiple lines on, a height below 1 is rejected.
				if (!ctlHeight.VerifyGreaterThanOrEqual(_dialogService, lblHeight.Text, 1))
				{
					ctlHeight.Focus();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds and lays out the controls and wires every handler used above. Cancel returns
		/// DialogResult.Cancel and is also the form's CancelButton, so Esc closes without saving.
		/// With ControlBox off, OK and Cancel are the only buttons that close the dialog.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			Font defaultFont = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);

			components = new Container();
			ToolTipMain = new ToolTip(components);
			fraEntrySettings = new GroupBox();
			chkRequired = new CheckBox();
			chkMultiLine = new CheckBox();
			ctlWidth = new NumericTextBox();
			ctlHeight = new NumericTextBox();
			ctlMaxChars = new NumericTextBox();
			ctlMinChars = new NumericTextBox();
			lblMinChars = new Label();
			lblMaxChars = new Label();
			lblWidth = new Label();
			lblHeight = new Label();
			cmdCancel = new Button();
			cmdOK = new Button();
			fraErrorString = new GroupBox();
			txtErrorString = new TextBox();
			imgErrorStringTip = new PictureBox();
			lblErrorString = new Label();
			fraEntrySettings.SuspendLayout();
			fraErrorString.SuspendLayout();
			((ISupportInitialize)imgErrorStringTip).BeginInit();
			SuspendLayout();

			// fraEntrySettings
			fraEntrySettings.Controls.Add(chkRequired);
			fraEntrySettings.Controls.Add(chkMultiLine);
			fraEntrySettings.Controls.Add(ctlWidth);
			fraEntrySettings.Controls.Add(ctlHeight);
			fraEntrySettings.Controls.Add(ctlMaxChars);
			fraEntrySettings.Controls.Add(ctlMinChars);
			fraEntrySettings.Controls.Add(lblMinChars);
			fraEntrySettings.Controls.Add(lblMaxChars);
			fraEntrySettings.Controls.Add(lblWidth);
			fraEntrySettings.Controls.Add(lblHeight);
			fraEntrySettings.Location = new Point(8, 8);
			fraEntrySettings.Name = "fraEntrySettings";
			fraEntrySettings.Size = new Size(289, 185);
			fraEntrySettings.TabIndex = 0;
			fraEntrySettings.TabStop = false;
			fraEntrySettings.Text = "Entry Settings";

			// chkRequired
			chkRequired.BackColor = SystemColors.Control;
			chkRequired.Cursor = Cursors.Default;
			chkRequired.Font = defaultFont;
			chkRequired.ForeColor = SystemColors.ControlText;
			chkRequired.Location = new Point(96, 24);
			chkRequired.Name = "chkRequired";
			chkRequired.RightToLeft = RightToLeft.No;
			chkRequired.Size = new Size(145, 17);
			chkRequired.TabIndex = 0;
			chkRequired.Text = "Require Response";
			chkRequired.UseVisualStyleBackColor = true;
			chkRequired.CheckStateChanged += chkRequired_CheckStateChanged;

			// chkMultiLine
			chkMultiLine.BackColor = SystemColors.Control;
			chkMultiLine.Cursor = Cursors.Default;
			chkMultiLine.Font = defaultFont;
			chkMultiLine.ForeColor = SystemColors.ControlText;
			chkMultiLine.Location = new Point(96, 48);
			chkMultiLine.Name = "chkMultiLine";
			chkMultiLine.RightToLeft = RightToLeft.No;
			chkMultiLine.Size = new Size(145, 17);
			chkMultiLine.TabIndex = 1;
			chkMultiLine.Text = "Multiple Lines";
			chkMultiLine.UseVisualStyleBackColor = true;
			chkMultiLine.CheckStateChanged += chkMultiLine_CheckStateChanged;

			// ctlWidth
			ctlWidth.Location = new Point(200, 119);
			ctlWidth.MaxLength = 4;
			ctlWidth.Name = "ctlWidth";
			ctlWidth.Size = new Size(41, 20);
			ctlWidth.TabIndex = 7;
			ctlWidth.Text = "0";
			ctlWidth.Change += new NumericTextBox.ChangeHandler(ctlWidth_Change);

			// ctlHeight
			ctlHeight.Location = new Point(200, 143);
			ctlHeight.MaxLength = 4;
			ctlHeight.Name = "ctlHeight";
			ctlHeight.Size = new Size(41, 20);
			ctlHeight.TabIndex = 9;
			ctlHeight.Text = "0";
			ctlHeight.Change += new NumericTextBox.ChangeHandler(ctlHeight_Change);

			// ctlMaxChars
			ctlMaxChars.Location = new Point(200, 71);
			ctlMaxChars.MaxLength = 4;
			ctlMaxChars.Name = "ctlMaxChars";
			ctlMaxChars.Size = new Size(41, 20);
			ctlMaxChars.TabIndex = 3;
			ctlMaxChars.Text = "0";
			ctlMaxChars.Change += new NumericTextBox.ChangeHandler(ctlMaxChars_Change);

			// ctlMinChars
			ctlMinChars.Location = new Point(200, 95);
			ctlMinChars.MaxLength = 4;
			ctlMinChars.Name = "ctlMinChars";
			ctlMinChars.Size = new Size(41, 20);
			ctlMinChars.TabIndex = 5;
			ctlMinChars.Text = "0";
			ctlMinChars.Change += new NumericTextBox.ChangeHandler(ctlMinChars_Change);

			// lblMinChars
			lblMinChars.BackColor = SystemColors.Control;
			lblMinChars.Cursor = Cursors.Default;
			lblMinChars.Font = defaultFont;
			lblMinChars.ForeColor = SystemColors.ControlText;
			lblMinChars.Location = new Point(24, 97);
			lblMinChars.Name = "lblMinChars";
			lblMinChars.RightToLeft = RightToLeft.No;
			lblMinChars.Size = new Size(169, 17);
			lblMinChars.TabIndex = 4;
			lblMinChars.Text = "Minimum Number of Characters";
			lblMinChars.TextAlign = ContentAlignment.TopRight;

			// lblMaxChars
			lblMaxChars.BackColor = SystemColors.Control;
			lblMaxChars.Cursor = Cursors.Default;
			lblMaxChars.Font = defaultFont;
			lblMaxChars.ForeColor = SystemColors.ControlText;
			lblMaxChars.Location = new Point(24, 73);
			lblMaxChars.Name = "lblMaxChars";
			lblMaxChars.RightToLeft = RightToLeft.No;
			lblMaxChars.Size = new Size(169, 17);
			lblMaxChars.TabIndex = 2;
			lblMaxChars.Text = "Maximum Number of Characters";
			lblMaxChars.TextAlign = ContentAlignment.TopRight;

			// lblWidth
			lblWidth.BackColor = SystemColors.Control;
			lblWidth.Cursor = Cursors.Default;
			lblWidth.Font = defaultFont;
			lblWidth.ForeColor = SystemColors.ControlText;
			lblWidth.Location = new Point(96, 121);
			lblWidth.Name = "lblWidth";
			lblWidth.RightToLeft = RightToLeft.No;
			lblWidth.Size = new Size(97, 17);
			lblWidth.TabIndex = 6;
			lblWidth.Text = "Width (pixels)";
			lblWidth.TextAlign = ContentAlignment.TopRight;

			// lblHeight
			lblHeight.BackColor = SystemColors.Control;
			lblHeight.Cursor = Cursors.Default;
			lblHeight.Font = defaultFont;
			lblHeight.ForeColor = SystemColors.ControlText;
			lblHeight.Location = new Point(99, 145);
			lblHeight.Name = "lblHeight";
			lblHeight.RightToLeft = RightToLeft.No;
			lblHeight.Size = new Size(94, 17);
			lblHeight.TabIndex = 8;
			lblHeight.Text = "Height (pixels)";
			lblHeight.TextAlign = ContentAlignment.TopRight;

			// cmdCancel
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdCancel.Font = defaultFont;
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point(208, 296);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(89, 25);
			cmdCancel.TabIndex = 3;
			cmdCancel.Text = "&Cancel";
			cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
			cmdCancel.UseVisualStyleBackColor = true;
			cmdCancel.Click += cmdCancel_Click;

			// cmdOK
			cmdOK.BackColor = SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.Font = defaultFont;
			cmdOK.ForeColor = SystemColors.ControlText;
			cmdOK.Location = new Point(104, 296);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(89, 25);
			cmdOK.TabIndex = 2;
			cmdOK.Text = "&OK";
			cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += cmdOK_Click;

			// fraErrorString
			fraErrorString.Controls.Add(txtErrorString);
			fraErrorString.Controls.Add(imgErrorStringTip);
			fraErrorString.Controls.Add(lblErrorString);
			fraErrorString.Location = new Point(8, 200);
			fraErrorString.Name = "fraErrorString";
			fraErrorString.Size = new Size(289, 81);
			fraErrorString.TabIndex = 1;
			fraErrorString.TabStop = false;
			fraErrorString.Text = "Error Message Settings";

			// txtErrorString
			txtErrorString.Location = new Point(19, 39);
			txtErrorString.MaxLength = 0;
			txtErrorString.Name = "txtErrorString";
			txtErrorString.Size = new Size(222, 20);
			txtErrorString.TabIndex = 1;
			txtErrorString.TextChanged += txtErrorString_TextChanged;

			// imgErrorStringTip
			imgErrorStringTip.Cursor = Cursors.Default;
			imgErrorStringTip.Image = Resources.info_24;
			imgErrorStringTip.Location = new Point(247, 37);
			imgErrorStringTip.Name = "imgErrorStringTip";
			imgErrorStringTip.Size = new Size(24, 24);
			imgErrorStringTip.TabIndex = 14;
			imgErrorStringTip.TabStop = false;
			imgErrorStringTip.Click += imgErrorStringTip_Click;

			// lblErrorString
			lblErrorString.BackColor = SystemColors.Control;
			lblErrorString.Cursor = Cursors.Default;
			lblErrorString.Font = defaultFont;
			lblErrorString.ForeColor = SystemColors.ControlText;
			lblErrorString.Location = new Point(16, 24);
			lblErrorString.Name = "lblErrorString";
			lblErrorString.RightToLeft = RightToLeft.No;
			lblErrorString.Size = new Size(217, 17);
			lblErrorString.TabIndex = 0;
			lblErrorString.Text = "Error Text";

			// dlgRespondentSpecifySettings
			AcceptButton = cmdOK;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new Size(307, 329);
			ControlBox = false;
			Controls.Add(fraEntrySettings);
			Controls.Add(cmdCancel);
			Controls.Add(cmdOK);
			Controls.Add(fraErrorString);
			Cursor = Cursors.Default;
			Font = defaultFont;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "dlgRespondentSpecifySettings";
			RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Respondent Specify (\"Other Specify\") Settings";
			Load += dlgRespondentSpecifySettings_Load;
			fraEntrySettings.ResumeLayout(false);
			fraEntrySettings.PerformLayout();
			fraErrorString.ResumeLayout(false);
			fraErrorString.PerformLayout();
			((ISupportInitialize)imgErrorStringTip).EndInit();
			ResumeLayout(false);
		}
	}
}
