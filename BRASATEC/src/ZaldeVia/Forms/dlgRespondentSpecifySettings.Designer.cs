namespace BRASATEC.ZaldeVia.Forms
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using global::LighthouseStudio.Core.Properties;

    public class dlgRespondentSpecifySettings : Form
    {
        private bool m_bMultiLine = false;
        private bool m_bProgrammaticCheck = false;
        private bool m_bRequired = false;
        private string m_strErrorString = "";
        private string m_strRespondentSpecifyHeight = "";
        private string m_strRespondentSpecifyWidth = "";
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumErrorStringMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumRespondentSpecifyHeightMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumMaxCharsMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumMinCharsMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumMultiLineMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumRequiredMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum m_enumRespondentSpecifyWidthMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.NORMAL;
        private int m_lMaxChars = 0;
        private int m_lMinChars = 0;

        #region Properties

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

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum ErrorStringMEVStatus
        {
            get { return m_enumErrorStringMEVStatus; }
            set { m_enumErrorStringMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum RespondentSpecifyHeightMEVStatus
        {
            get { return m_enumRespondentSpecifyHeightMEVStatus; }
            set { m_enumRespondentSpecifyHeightMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum MaxCharsMEVStatus
        {
            get { return m_enumMaxCharsMEVStatus; }
            set { m_enumMaxCharsMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum MinCharsMEVStatus
        {
            get { return m_enumMinCharsMEVStatus; }
            set { m_enumMinCharsMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum MultiLineMEVStatus
        {
            get { return m_enumMultiLineMEVStatus; }
            set { m_enumMultiLineMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum RequiredMEVStatus
        {
            get { return m_enumRequiredMEVStatus; }
            set { m_enumRequiredMEVStatus = value; }
        }

        public BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum RespondentSpecifyWidthMEVStatus
        {
            get { return m_enumRespondentSpecifyWidthMEVStatus; }
            set { m_enumRespondentSpecifyWidthMEVStatus = value; }
        }

        #endregion

        #region Events

        private void chkMultiLine_CheckStateChanged(object sender, EventArgs e)
        {
            if (!(m_bProgrammaticCheck))
            {
                m_enumMultiLineMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
            }

            lblHeight.Enabled = chkMultiLine.CheckState == CheckState.Checked;
            ctlHeight.Enabled = chkMultiLine.CheckState == CheckState.Checked;
        }

        private void chkRequired_CheckStateChanged(object sender, EventArgs e)
        {
            if (!(m_bProgrammaticCheck))
            {
                m_enumRequiredMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
            }

            lblMinChars.Enabled = chkRequired.CheckState == CheckState.Checked;
            ctlMinChars.Enabled = chkRequired.CheckState == CheckState.Checked;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!(this.Verify()))
            {
                return;
            }

            this.Save();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ctlHeight_Change(object Sender, EventArgs e)
        {
            m_enumRespondentSpecifyHeightMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
        }

        private void ctlMaxChars_Change(object Sender, EventArgs e)
        {
            m_enumMaxCharsMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
        }

        private void ctlMinChars_Change(object Sender, EventArgs e)
        {
            m_enumMinCharsMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
        }

        private void ctlWidth_Change(object Sender, EventArgs e)
        {
            m_enumRespondentSpecifyWidthMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
        }

        private void dlgRespondentSpecifySettings_Load(object sender, EventArgs e)
        {
            m_bProgrammaticCheck = true;
            if (m_enumRequiredMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                chkRequired.CheckState = CheckState.Indeterminate;
            }
            else
            {
                chkRequired.CheckState = (CheckState)(Convert.ToInt32(m_bRequired));
            }

            m_bProgrammaticCheck = true;
            chkRequired_CheckStateChanged(chkRequired, new EventArgs());
            m_bProgrammaticCheck = false;

            this.ctlMinChars.AllowEmpty = false;

            if (m_enumMinCharsMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                ctlMinChars.Text = "";
            }
            else
            {
                ctlMinChars.TextAsLong = m_lMinChars;
            }

            this.ctlMaxChars.AllowEmpty = false;

            if (m_enumMaxCharsMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                ctlMaxChars.Text = "";
            }
            else
            {
                ctlMaxChars.TextAsLong = m_lMaxChars;
            }

            m_bProgrammaticCheck = true;
            if (m_enumMultiLineMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                chkMultiLine.CheckState = CheckState.Indeterminate;
            }
            else
            {
                chkMultiLine.CheckState = (CheckState)(Convert.ToInt32(m_bMultiLine));
            }

            m_bProgrammaticCheck = true;
            chkMultiLine_CheckStateChanged(chkMultiLine, new EventArgs());
            m_bProgrammaticCheck = false;

            this.ctlHeight.AllowEmpty = true;

            if (m_enumRespondentSpecifyHeightMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                ctlHeight.Text = "";
            }
            else
            {
                ctlHeight.Text = m_strRespondentSpecifyHeight;
            }

            this.ctlWidth.AllowEmpty = true;

            if (m_enumRespondentSpecifyWidthMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                ctlWidth.Text = "";
            }
            else
            {
                ctlWidth.Text = m_strRespondentSpecifyWidth;
            }

            if (m_enumErrorStringMEVStatus == BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                txtErrorString.Text = "";
            }
            else
            {
                txtErrorString.Text = m_strErrorString;
            }
        }

        private void imgErrorStringTip_Click(object sender, EventArgs e)
        {
            string strHelp = null;
            var dlg = new frmTip();
            strHelp = "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.";
            dlg.TipText = strHelp;

            using (dlg)
            {
                BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(dlg, null);
            }
        }

        private void txtErrorString_TextChanged(object sender, EventArgs e)
        {
            m_enumErrorStringMEVStatus = BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.CHANGED;
        }

        #endregion

        #region Instance Methods

        private void Save()
        {
            m_bRequired = chkRequired.CheckState == CheckState.Checked;

            if (m_bRequired)
            {
                m_lMinChars = ctlMinChars.TextAsLong;
            }
            m_lMaxChars = ctlMaxChars.TextAsLong;

            m_bMultiLine = chkMultiLine.CheckState == CheckState.Checked;

            if (m_bMultiLine)
            {
                m_strRespondentSpecifyHeight = ctlHeight.Text;
            }
            m_strRespondentSpecifyWidth = ctlWidth.Text;

            m_strErrorString = txtErrorString.Text;
        }

        private bool Verify()
        {
            if ((m_enumMaxCharsMEVStatus != BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED && !ctlMaxChars.VerifyBetween(lblMaxChars.Text, 1, 10000)))
            {
                ctlMaxChars.Focus();
                return false;
            }
            if (chkRequired.CheckState == CheckState.Checked && m_enumMinCharsMEVStatus != BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                if (m_enumMaxCharsMEVStatus != BRASATEC.ZaldeVia.Modules.EMultiEditValueStatus.Enum.UNDEFINED)
                {
                    if (!ctlMinChars.VerifyBetween(lblMinChars.Text, 1, ctlMaxChars.TextAsDouble))
                    {
                        ctlMinChars.Focus();
                        return false;
                    }
                }
                else if (!ctlMinChars.VerifyBetween(lblMinChars.Text, 1, 10000))
                {
                    ctlMinChars.Focus();
                    return false;
                }
            }
            if (chkMultiLine.CheckState == CheckState.Checked)
            {
                if (!ctlHeight.VerifyGreaterThanOrEqual(lblHeight.Text, 1))
                {
                    ctlHeight.Focus();
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Component Designer Generated Code

        public dlgRespondentSpecifySettings()
        {
            this.InitializeComponent();
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTipMain;
        public System.Windows.Forms.GroupBox fraEntrySettings;
        public System.Windows.Forms.CheckBox chkRequired;
        public System.Windows.Forms.CheckBox chkMultiLine;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlWidth;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlHeight;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlMaxChars;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlMinChars;
        public System.Windows.Forms.Label lblMinChars;
        public System.Windows.Forms.Label lblMaxChars;
        public System.Windows.Forms.Label lblWidth;
        public System.Windows.Forms.Label lblHeight;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdOK;
        public System.Windows.Forms.PictureBox imgErrorStringTip;
        public System.Windows.Forms.Label lblErrorString;
        public System.Windows.Forms.GroupBox fraErrorString;
        private System.Windows.Forms.TextBox txtErrorString;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.fraEntrySettings = new System.Windows.Forms.GroupBox();
            this.chkRequired = new System.Windows.Forms.CheckBox();
            this.chkMultiLine = new System.Windows.Forms.CheckBox();
            this.ctlWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlMaxChars = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlMinChars = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblMinChars = new System.Windows.Forms.Label();
            this.lblMaxChars = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.fraErrorString = new System.Windows.Forms.GroupBox();
            this.txtErrorString = new System.Windows.Forms.TextBox();
            this.imgErrorStringTip = new System.Windows.Forms.PictureBox();
            this.lblErrorString = new System.Windows.Forms.Label();
            this.fraEntrySettings.SuspendLayout();
            this.fraErrorString.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).BeginInit();
            this.SuspendLayout();
            // 
            // fraEntrySettings
            // 
            this.fraEntrySettings.Controls.Add(this.chkRequired);
            this.fraEntrySettings.Controls.Add(this.chkMultiLine);
            this.fraEntrySettings.Controls.Add(this.ctlWidth);
            this.fraEntrySettings.Controls.Add(this.ctlHeight);
            this.fraEntrySettings.Controls.Add(this.ctlMaxChars);
            this.fraEntrySettings.Controls.Add(this.ctlMinChars);
            this.fraEntrySettings.Controls.Add(this.lblMinChars);
            this.fraEntrySettings.Controls.Add(this.lblMaxChars);
            this.fraEntrySettings.Controls.Add(this.lblWidth);
            this.fraEntrySettings.Controls.Add(this.lblHeight);
            this.fraEntrySettings.Location = new System.Drawing.Point(8, 8);
            this.fraEntrySettings.Name = "fraEntrySettings";
            this.fraEntrySettings.Size = new System.Drawing.Size(289, 185);
            this.fraEntrySettings.TabIndex = 0;
            this.fraEntrySettings.TabStop = false;
            this.fraEntrySettings.Text = "Entry Settings";
            // 
            // chkRequired
            // 
            this.chkRequired.BackColor = System.Drawing.SystemColors.Control;
            this.chkRequired.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRequired.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkRequired.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequired.Location = new System.Drawing.Point(96, 24);
            this.chkRequired.Name = "chkRequired";
            this.chkRequired.RightToLeft = RightToLeft.No;
            this.chkRequired.Size = new System.Drawing.Size(145, 17);
            this.chkRequired.TabIndex = 0;
            this.chkRequired.Text = "Require Response";
            this.chkRequired.UseVisualStyleBackColor = true;
            this.chkRequired.CheckStateChanged += new EventHandler(chkRequired_CheckStateChanged);
            // 
            // chkMultiLine
            // 
            this.chkMultiLine.BackColor = System.Drawing.SystemColors.Control;
            this.chkMultiLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkMultiLine.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkMultiLine.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkMultiLine.Location = new System.Drawing.Point(96, 48);
            this.chkMultiLine.Name = "chkMultiLine";
            this.chkMultiLine.RightToLeft = RightToLeft.No;
            this.chkMultiLine.Size = new System.Drawing.Size(145, 17);
            this.chkMultiLine.TabIndex = 1;
            this.chkMultiLine.Text = "Multiple Lines";
            this.chkMultiLine.UseVisualStyleBackColor = true;
            this.chkMultiLine.CheckStateChanged += new EventHandler(chkMultiLine_CheckStateChanged);
            // 
            // ctlWidth
            // 
            this.ctlWidth.Location = new System.Drawing.Point(200, 119);
            this.ctlWidth.MaxLength = 4;
            this.ctlWidth.Name = "ctlWidth";
            this.ctlWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlWidth.TabIndex = 7;
            this.ctlWidth.Text = "0";
            this.ctlWidth.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(ctlWidth_Change);
            // 
            // ctlHeight
            // 
            this.ctlHeight.Location = new System.Drawing.Point(200, 143);
            this.ctlHeight.MaxLength = 4;
            this.ctlHeight.Name = "ctlHeight";
            this.ctlHeight.Size = new System.Drawing.Size(41, 20);
            this.ctlHeight.TabIndex = 9;
            this.ctlHeight.Text = "0";
            this.ctlHeight.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(ctlHeight_Change);
            // 
            // ctlMaxChars
            // 
            this.ctlMaxChars.Location = new System.Drawing.Point(200, 71);
            this.ctlMaxChars.MaxLength = 4;
            this.ctlMaxChars.Name = "ctlMaxChars";
            this.ctlMaxChars.Size = new System.Drawing.Size(41, 20);
            this.ctlMaxChars.TabIndex = 3;
            this.ctlMaxChars.Text = "0";
            this.ctlMaxChars.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(ctlMaxChars_Change);
            // 
            // ctlMinChars
            // 
            this.ctlMinChars.Location = new System.Drawing.Point(200, 95);
            this.ctlMinChars.MaxLength = 4;
            this.ctlMinChars.Name = "ctlMinChars";
            this.ctlMinChars.Size = new System.Drawing.Size(41, 20);
            this.ctlMinChars.TabIndex = 5;
            this.ctlMinChars.Text = "0";
            this.ctlMinChars.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(ctlMinChars_Change);
            // 
            // lblMinChars
            // 
            this.lblMinChars.BackColor = System.Drawing.SystemColors.Control;
            this.lblMinChars.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMinChars.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMinChars.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinChars.Location = new System.Drawing.Point(24, 97);
            this.lblMinChars.Name = "lblMinChars";
            this.lblMinChars.RightToLeft = RightToLeft.No;
            this.lblMinChars.Size = new System.Drawing.Size(169, 17);
            this.lblMinChars.TabIndex = 4;
            this.lblMinChars.Text = "Minimum Number of Characters";
            this.lblMinChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMaxChars
            // 
            this.lblMaxChars.BackColor = System.Drawing.SystemColors.Control;
            this.lblMaxChars.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMaxChars.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxChars.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxChars.Location = new System.Drawing.Point(24, 73);
            this.lblMaxChars.Name = "lblMaxChars";
            this.lblMaxChars.RightToLeft = RightToLeft.No;
            this.lblMaxChars.Size = new System.Drawing.Size(169, 17);
            this.lblMaxChars.TabIndex = 2;
            this.lblMaxChars.Text = "Maximum Number of Characters";
            this.lblMaxChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblWidth
            // 
            this.lblWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWidth.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWidth.Location = new System.Drawing.Point(96, 121);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.RightToLeft = RightToLeft.No;
            this.lblWidth.Size = new System.Drawing.Size(97, 17);
            this.lblWidth.TabIndex = 6;
            this.lblWidth.Text = "Width (pixels)";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblHeight
            // 
            this.lblHeight.BackColor = System.Drawing.SystemColors.Control;
            this.lblHeight.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHeight.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblHeight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeight.Location = new System.Drawing.Point(99, 145);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.RightToLeft = RightToLeft.No;
            this.lblHeight.Size = new System.Drawing.Size(94, 17);
            this.lblHeight.TabIndex = 8;
            this.lblHeight.Text = "Height (pixels)";
            this.lblHeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(208, 296);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(104, 296);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(cmdOK_Click);
            // 
            // fraErrorString
            // 
            this.fraErrorString.Controls.Add(this.txtErrorString);
            this.fraErrorString.Controls.Add(this.imgErrorStringTip);
            this.fraErrorString.Controls.Add(this.lblErrorString);
            this.fraErrorString.Location = new System.Drawing.Point(8, 200);
            this.fraErrorString.Name = "fraErrorString";
            this.fraErrorString.Size = new System.Drawing.Size(289, 81);
            this.fraErrorString.TabIndex = 1;
            this.fraErrorString.TabStop = false;
            this.fraErrorString.Text = "Error Message Settings";
            // 
            // txtErrorString
            // 
            this.txtErrorString.Location = new System.Drawing.Point(19, 39);
            this.txtErrorString.MaxLength = 0;
            this.txtErrorString.Name = "txtErrorString";
            this.txtErrorString.Size = new System.Drawing.Size(222, 20);
            this.txtErrorString.TabIndex = 1;
            this.txtErrorString.TextChanged += new EventHandler(txtErrorString_TextChanged);
            // 
            // imgErrorStringTip
            // 
            this.imgErrorStringTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgErrorStringTip.Image = ((Image)(Resources.info_24));
            this.imgErrorStringTip.Location = new System.Drawing.Point(247, 35);
            this.imgErrorStringTip.Name = "imgErrorStringTip";
            this.imgErrorStringTip.Size = new System.Drawing.Size(28, 28);
            this.imgErrorStringTip.TabIndex = 14;
            this.imgErrorStringTip.TabStop = false;
            this.imgErrorStringTip.Click += new EventHandler(imgErrorStringTip_Click);
            // 
            // lblErrorString
            // 
            this.lblErrorString.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorString.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorString.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorString.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorString.Location = new System.Drawing.Point(16, 24);
            this.lblErrorString.Name = "lblErrorString";
            this.lblErrorString.RightToLeft = RightToLeft.No;
            this.lblErrorString.Size = new System.Drawing.Size(217, 17);
            this.lblErrorString.TabIndex = 0;
            this.lblErrorString.Text = "Error Text";
            // 
            // dlgRespondentSpecifySettings
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(307, 329);
            this.ControlBox = false;
            this.Controls.Add(this.fraEntrySettings);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.fraErrorString);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "dlgRespondentSpecifySettings";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Respondent Specify (\"Other Specify\") Settings";
            this.Load += new EventHandler(dlgRespondentSpecifySettings_Load);
            this.fraEntrySettings.ResumeLayout(false);
            this.fraEntrySettings.PerformLayout();
            this.fraErrorString.ResumeLayout(false);
            this.fraErrorString.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
