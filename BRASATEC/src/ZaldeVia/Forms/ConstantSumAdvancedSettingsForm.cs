/*
 * Edits how far a constant sum answer may land above or below its total, plus an optional input
 * box width, for one question or for several at once. The caller sets the values, their multi-edit
 * statuses, MultiEdit and AllowDecimals, then shows the dialog. Load copies each value into its
 * box, or leaves the box blank when its status is UNDEFINED, and resets the change flags that the
 * boxes' Change events set. OK runs Verify and then Save, which writes back only the edited fields
 * marked CHANGED; the caller reads the properties afterwards. GetControls exposes the form and its
 * buttons to a script host under fixed names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;

namespace BRASATEC.ZaldeVia.Forms
{
    public class ConstantSumAdvancedSettingsForm : Form, IJintControlProviderForm
    {
        /// <summary>
        /// Write-only and read only by Verify, so it must be set before OK is pressed; it is
        /// applied to the two tolerance boxes, while the width box keeps the designer's
        /// AllowDecimal of false.
        /// </summary>
        public bool AllowDecimals
        {
            set
            {
                m_bAllowDecimals = value;
            }
        }

        /// <summary>
        /// After OK this holds the box text only if the box was edited; otherwise it returns
        /// exactly what the caller set, even when Load showed the box blank.
        /// </summary>
        public string ErrorOver
        {
            get
            {
                return m_strErrorOver;
            }
            set
            {
                m_strErrorOver = value;
            }
        }

        /// <summary>
        /// Example in multi-edit mode: the caller sets ErrorOverMEVStatus to UNDEFINED, so the box
        /// opens blank, and the user types 5. Verify checks 5 &gt;= 0, then Save sets ErrorOver to
        /// "5" and this status to CHANGED. An untouched ErrorUnder keeps the status the caller gave
        /// it.
        /// </summary>
        public Modules.EMultiEditValueStatus.Enum ErrorOverMEVStatus
        {
            get
            {
                return m_enumErrorOverMEVStatus;
            }
            set
            {
                m_enumErrorOverMEVStatus = value;
            }
        }

        public string ErrorUnder
        {
            get
            {
                return m_strErrorUnder;
            }
            set
            {
                m_strErrorUnder = value;
            }
        }

        public Modules.EMultiEditValueStatus.Enum ErrorUnderMEVStatus
        {
            get
            {
                return m_enumErrorUnderMEVStatus;
            }
            set
            {
                m_enumErrorUnderMEVStatus = value;
            }
        }

        /// <summary>
        /// The width travels as text, and an empty string is a valid value because Load sets
        /// AllowEmpty on the width box.
        /// </summary>
        public string InputBoxWidth
        {
            get
            {
                return m_strInputBoxWidth;
            }
            set
            {
                m_strInputBoxWidth = value;
            }
        }

        public Modules.EMultiEditValueStatus.Enum InputBoxWidthMEVStatus
        {
            get
            {
                return m_enumInputBoxWidthMEVStatus;
            }
            set
            {
                m_enumInputBoxWidthMEVStatus = value;
            }
        }

        /// <summary>
        /// Write-only and set before showing; it changes only which fields Verify checks, because
        /// Save follows the change flags in both modes.
        /// </summary>
        public bool MultiEdit
        {
            set
            {
                m_bMultiEdit = value;
            }
        }

        /// <summary>
        /// Load overwrites this with a fixed topic id, so any value a caller sets before showing
        /// the dialog is replaced.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// The designer also gives cmdCancel DialogResult.Cancel and makes it the form's
        /// CancelButton, so Esc closes the dialog the same way; ControlBox is off, so there is no
        /// title-bar close.
        /// </summary>
        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// cmdOK has no DialogResult of its own and is the AcceptButton, so a click and Enter both
        /// arrive here, and the dialog closes only when this handler sets OK.
        /// </summary>
        private void cmdOK_Click(System.Object sender, System.EventArgs e)
        {
            // Validation stops at the first failing field and focuses it; DialogResult stays
            // unset, so the dialog remains open.
            if (!Verify())
            {
                return;
            }

            // Save runs only after Verify passes, so the exposed properties never take text that
            // failed validation.
            Save();
            // Setting DialogResult on a modal form closes it, and control returns to the caller's
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void frmConstantSumAdvancedSettings_Load(System.Object sender, System.EventArgs e)
        {
            this.HelpContextId = "HID_WEB_COMPSUM_ADVANCED";

            // UNDEFINED shows a blank box instead of the stored value, so the field does not show
            // a value that only some of the selected questions have.
            if (m_enumErrorOverMEVStatus == Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                txtErrorRangeOver.Text = "";
            }
            else
            {
                txtErrorRangeOver.Text = m_strErrorOver;
            }

            if (m_enumErrorUnderMEVStatus == Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                txtErrorRangeUnder.Text = "";
            }
            else
            {
                txtErrorRangeUnder.Text = m_strErrorUnder;
            }

            // The width is optional, so an empty box must pass; the designer sets AllowEmpty to
            // false, which is why this override happens here.
            txtInputBoxWidth.AllowEmpty = true;

            if (m_enumInputBoxWidthMEVStatus == Modules.EMultiEditValueStatus.Enum.UNDEFINED)
            {
                txtInputBoxWidth.Text = "";
            }
            else
            {
                txtInputBoxWidth.Text = m_strInputBoxWidth;
            }

            // Setting the Text properties above raises the Change handlers, so the flags are
            // cleared only after all boxes are filled; clearing them earlier would mark every
            // field as changed on open.
            m_bChangedErrorOver = false;
            m_bChangedErrorUnder = false;
            m_bChangedInputBoxWidth = false;
        }

        private void txtInputBoxWidth_Change(System.Object Sender, System.EventArgs e)
        {
            // Any Change event sets the flag without comparing against the loaded text, so typing
            // and then restoring the original value still counts as changed, and Save writes that
            // text back as CHANGED.
            m_bChangedInputBoxWidth = true;
        }

        private void txtErrorRangeOver_Change(System.Object Sender, System.EventArgs e)
        {
            m_bChangedErrorOver = true;
        }

        private void txtErrorRangeUnder_Change(System.Object Sender, System.EventArgs e)
        {
            m_bChangedErrorUnder = true;
        }

        private void frmConstantSumAdvancedSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marking the request handled keeps the help request from also bubbling up to the
            // parent window.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Copies only the fields whose text changed since Load and marks them CHANGED, so a
        /// multi-question edit writes back just those fields and leaves the others at each
        /// question's own value.
        /// </summary>
        private void Save()
        {
            if (m_bChangedErrorOver)
            {
                m_enumErrorOverMEVStatus = Modules.EMultiEditValueStatus.Enum.CHANGED;

                m_strErrorOver = txtErrorRangeOver.Text;
            }

            if (m_bChangedErrorUnder)
            {
                m_enumErrorUnderMEVStatus = Modules.EMultiEditValueStatus.Enum.CHANGED;

                m_strErrorUnder = txtErrorRangeUnder.Text;
            }

            if (m_bChangedInputBoxWidth)
            {
                m_enumInputBoxWidthMEVStatus = Modules.EMultiEditValueStatus.Enum.CHANGED;

                m_strInputBoxWidth = txtInputBoxWidth.Text;
            }
        }

        /// <summary>
        /// Fields are checked in the order below-total, above-total, then width, so when several
        /// are invalid the focus lands on the first failing one in that order.
        /// </summary>
        private bool Verify()
        {
            // In single-question mode every field is checked; in multi-edit mode only fields the
            // user touched are checked, so untouched fields that may differ across questions are
            // not rejected for being blank or mixed.
            if (!m_bMultiEdit || (m_bMultiEdit && m_bChangedErrorUnder))
            {
                // Decimal permission is applied just before checking, so AllowDecimals must be set
                // before OK is pressed; the designer default disallows decimals.
                txtErrorRangeUnder.AllowDecimal = m_bAllowDecimals;

                // Tolerances may be zero (exact total required) but not negative, e.g. 0 and 5
                // pass, -1 fails.
                if (!txtErrorRangeUnder.VerifyGreaterThanOrEqual(lblErrorRangeUnder.Text, 0.0))
                {
                    txtErrorRangeUnder.Focus();
                    return false;
                }
            }

            if (!m_bMultiEdit || (m_bMultiEdit && m_bChangedErrorOver))
            {
                txtErrorRangeOver.AllowDecimal = m_bAllowDecimals;

                if (!txtErrorRangeOver.VerifyGreaterThanOrEqual(lblErrorRangeOver.Text, 0.0))
                {
                    txtErrorRangeOver.Focus();
                    return false;
                }
            }

            if (!m_bMultiEdit || (m_bMultiEdit && m_bChangedInputBoxWidth))
            {
                // A width of zero is rejected while any positive value passes; whether a blank box
                // passes here depends on AllowEmpty set in Load.
                if (!txtInputBoxWidth.VerifyGreaterThan(lblInputBoxWidth.Text, 0.0))
                {
                    txtInputBoxWidth.Focus();
                    return false;
                }
            }

            // In multi-edit mode with nothing edited, no field is checked and this returns true,
            // so Save then copies nothing and every status stays as the caller set it.
            return true;
        }

        /// <summary>
        /// The names given here identify the form and its buttons to the script host, so renaming
        /// them affects any scripts that look them up by name.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormGridConstantSumAdvancedSettings");
            yield return new JintWinFormsButton(txtErrorRangeUnder.cmdEdit, "ButtonEditBelowTotal");
            yield return new JintWinFormsButton(txtErrorRangeOver.cmdEdit, "ButtonEditAboveTotal");
            yield return new JintWinFormsButton(txtInputBoxWidth.cmdEdit, "ButtonEditWidth");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        /// <summary>
        /// Both tolerances default to "0", which means no deviation from the total is allowed
        /// unless the caller supplies other values.
        /// </summary>
        private string m_strErrorOver = "0";
        private string m_strErrorUnder = "0";
        /// <summary>
        /// The width starts empty, so a dialog shown without a caller value opens with a blank box.
        /// </summary>
        private string m_strInputBoxWidth = "";

        /// <summary>
        /// These flags are set by the Change handlers and cleared at the end of Load; Save reads
        /// them in both modes, and Verify reads them in multi-edit mode.
        /// </summary>
        private bool m_bChangedErrorOver;
        private bool m_bChangedErrorUnder;
        private bool m_bChangedInputBoxWidth;

        /// <summary>
        /// These statuses keep the enum's default value until the caller sets them, and Load
        /// compares them only with UNDEFINED.
        /// </summary>
        private Modules.EMultiEditValueStatus.Enum m_enumErrorOverMEVStatus;
        private Modules.EMultiEditValueStatus.Enum m_enumErrorUnderMEVStatus;
        private Modules.EMultiEditValueStatus.Enum m_enumInputBoxWidthMEVStatus;

        private bool m_bAllowDecimals;
        private bool m_bMultiEdit;

        public ConstantSumAdvancedSettingsForm()
        {
            // This call must come after InitializeComponent, because the labels it stores in the
            // array are created there; called earlier, it would store nulls.
            InitializeComponent();
            InitializelblErrorRangeInstructions();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    // The container owns the ToolTip created in InitializeComponent, so disposing
                    // it releases that tooltip together with the form.
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtInputBoxWidth;
        private System.Windows.Forms.Label lblInputBoxWidth;
        private System.Windows.Forms.Label lblInputBoxWidthInstructions;
        private System.Windows.Forms.Label lblInputBoxWidthUnits;
        private System.Windows.Forms.GroupBox fraInputBoxWidth;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtErrorRangeOver;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtErrorRangeUnder;
        private System.Windows.Forms.Label _lblErrorRangeInstructions_1;
        private System.Windows.Forms.Label lblErrorRangeOver;
        private System.Windows.Forms.Label lblErrorRangeUnder;
        private System.Windows.Forms.Label _lblErrorRangeInstructions_0;
        private System.Windows.Forms.GroupBox fraErrorRange;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;


        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantSumAdvancedSettingsForm));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.fraInputBoxWidth = new System.Windows.Forms.GroupBox();
            this.txtInputBoxWidth = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblInputBoxWidth = new System.Windows.Forms.Label();
            this.lblInputBoxWidthInstructions = new System.Windows.Forms.Label();
            this.lblInputBoxWidthUnits = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.fraErrorRange = new System.Windows.Forms.GroupBox();
            this.txtErrorRangeOver = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtErrorRangeUnder = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this._lblErrorRangeInstructions_1 = new System.Windows.Forms.Label();
            this.lblErrorRangeOver = new System.Windows.Forms.Label();
            this.lblErrorRangeUnder = new System.Windows.Forms.Label();
            this._lblErrorRangeInstructions_0 = new System.Windows.Forms.Label();
            this.fraInputBoxWidth.SuspendLayout();
            this.fraErrorRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraInputBoxWidth
            // 
            this.fraInputBoxWidth.Controls.Add(this.txtInputBoxWidth);
            this.fraInputBoxWidth.Controls.Add(this.lblInputBoxWidth);
            this.fraInputBoxWidth.Controls.Add(this.lblInputBoxWidthInstructions);
            this.fraInputBoxWidth.Controls.Add(this.lblInputBoxWidthUnits);
            this.fraInputBoxWidth.Location = new System.Drawing.Point(8, 240);
            this.fraInputBoxWidth.Name = "fraInputBoxWidth";
            this.fraInputBoxWidth.Size = new System.Drawing.Size(385, 121);
            this.fraInputBoxWidth.TabIndex = 1;
            this.fraInputBoxWidth.TabStop = false;
            this.fraInputBoxWidth.Text = "Input Box Width (optional)";
            // 
            // txtInputBoxWidth
            // 
            this.txtInputBoxWidth.AllowDecimal = false;
            this.txtInputBoxWidth.AllowEmpty = false;
            this.txtInputBoxWidth.AllowNegative = true;
            this.txtInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtInputBoxWidth.HtmlToolbar = false;
            this.txtInputBoxWidth.Location = new System.Drawing.Point(184, 76);
            this.txtInputBoxWidth.Name = "txtInputBoxWidth";
            this.txtInputBoxWidth.Numeric = false;
            this.txtInputBoxWidth.Size = new System.Drawing.Size(105, 25);
            this.txtInputBoxWidth.TabIndex = 2;
            this.txtInputBoxWidth.Change += new System.EventHandler(this.txtInputBoxWidth_Change);
            // 
            // lblInputBoxWidth
            // 
            this.lblInputBoxWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblInputBoxWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputBoxWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInputBoxWidth.Location = new System.Drawing.Point(72, 80);
            this.lblInputBoxWidth.Name = "lblInputBoxWidth";
            this.lblInputBoxWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInputBoxWidth.Size = new System.Drawing.Size(105, 17);
            this.lblInputBoxWidth.TabIndex = 1;
            this.lblInputBoxWidth.Text = "Input Box Width";
            this.lblInputBoxWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblInputBoxWidthInstructions
            // 
            this.lblInputBoxWidthInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblInputBoxWidthInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInputBoxWidthInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputBoxWidthInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInputBoxWidthInstructions.Location = new System.Drawing.Point(16, 24);
            this.lblInputBoxWidthInstructions.Name = "lblInputBoxWidthInstructions";
            this.lblInputBoxWidthInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInputBoxWidthInstructions.Size = new System.Drawing.Size(353, 54);
            this.lblInputBoxWidthInstructions.TabIndex = 0;
            this.lblInputBoxWidthInstructions.Text = resources.GetString("lblInputBoxWidthInstructions.Text");
            // 
            // lblInputBoxWidthUnits
            // 
            this.lblInputBoxWidthUnits.AutoSize = true;
            this.lblInputBoxWidthUnits.BackColor = System.Drawing.SystemColors.Control;
            this.lblInputBoxWidthUnits.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInputBoxWidthUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputBoxWidthUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInputBoxWidthUnits.Location = new System.Drawing.Point(296, 80);
            this.lblInputBoxWidthUnits.Name = "lblInputBoxWidthUnits";
            this.lblInputBoxWidthUnits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInputBoxWidthUnits.Size = new System.Drawing.Size(63, 13);
            this.lblInputBoxWidthUnits.TabIndex = 3;
            this.lblInputBoxWidthUnits.Text = "(characters)";
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(304, 367);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(208, 367);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // fraErrorRange
            // 
            this.fraErrorRange.Controls.Add(this.txtErrorRangeOver);
            this.fraErrorRange.Controls.Add(this.txtErrorRangeUnder);
            this.fraErrorRange.Controls.Add(this._lblErrorRangeInstructions_1);
            this.fraErrorRange.Controls.Add(this.lblErrorRangeOver);
            this.fraErrorRange.Controls.Add(this.lblErrorRangeUnder);
            this.fraErrorRange.Controls.Add(this._lblErrorRangeInstructions_0);
            this.fraErrorRange.Location = new System.Drawing.Point(8, 8);
            this.fraErrorRange.Name = "fraErrorRange";
            this.fraErrorRange.Size = new System.Drawing.Size(385, 225);
            this.fraErrorRange.TabIndex = 0;
            this.fraErrorRange.TabStop = false;
            this.fraErrorRange.Text = "Allowable Input Range";
            // 
            // txtErrorRangeOver
            // 
            this.txtErrorRangeOver.AllowDecimal = false;
            this.txtErrorRangeOver.AllowEmpty = false;
            this.txtErrorRangeOver.AllowNegative = true;
            this.txtErrorRangeOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorRangeOver.HtmlToolbar = false;
            this.txtErrorRangeOver.Location = new System.Drawing.Point(219, 188);
            this.txtErrorRangeOver.Name = "txtErrorRangeOver";
            this.txtErrorRangeOver.Numeric = false;
            this.txtErrorRangeOver.Size = new System.Drawing.Size(153, 25);
            this.txtErrorRangeOver.TabIndex = 5;
            this.txtErrorRangeOver.Change += new System.EventHandler(this.txtErrorRangeOver_Change);
            // 
            // txtErrorRangeUnder
            // 
            this.txtErrorRangeUnder.AllowDecimal = false;
            this.txtErrorRangeUnder.AllowEmpty = false;
            this.txtErrorRangeUnder.AllowNegative = true;
            this.txtErrorRangeUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorRangeUnder.HtmlToolbar = false;
            this.txtErrorRangeUnder.Location = new System.Drawing.Point(219, 156);
            this.txtErrorRangeUnder.Name = "txtErrorRangeUnder";
            this.txtErrorRangeUnder.Numeric = false;
            this.txtErrorRangeUnder.Size = new System.Drawing.Size(153, 25);
            this.txtErrorRangeUnder.TabIndex = 3;
            this.txtErrorRangeUnder.Change += new System.EventHandler(this.txtErrorRangeUnder_Change);
            // 
            // _lblErrorRangeInstructions_1
            // 
            this._lblErrorRangeInstructions_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblErrorRangeInstructions_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblErrorRangeInstructions_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblErrorRangeInstructions_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblErrorRangeInstructions_1.Location = new System.Drawing.Point(16, 72);
            this._lblErrorRangeInstructions_1.Name = "_lblErrorRangeInstructions_1";
            this._lblErrorRangeInstructions_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblErrorRangeInstructions_1.Size = new System.Drawing.Size(353, 81);
            this._lblErrorRangeInstructions_1.TabIndex = 1;
            this._lblErrorRangeInstructions_1.Text = resources.GetString("_lblErrorRangeInstructions_1.Text");
            // 
            // lblErrorRangeOver
            // 
            this.lblErrorRangeOver.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorRangeOver.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorRangeOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorRangeOver.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorRangeOver.Location = new System.Drawing.Point(4, 192);
            this.lblErrorRangeOver.Name = "lblErrorRangeOver";
            this.lblErrorRangeOver.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorRangeOver.Size = new System.Drawing.Size(211, 17);
            this.lblErrorRangeOver.TabIndex = 4;
            this.lblErrorRangeOver.Text = "Amount above the Total value allowable";
            this.lblErrorRangeOver.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblErrorRangeUnder
            // 
            this.lblErrorRangeUnder.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorRangeUnder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorRangeUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorRangeUnder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorRangeUnder.Location = new System.Drawing.Point(4, 160);
            this.lblErrorRangeUnder.Name = "lblErrorRangeUnder";
            this.lblErrorRangeUnder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorRangeUnder.Size = new System.Drawing.Size(211, 17);
            this.lblErrorRangeUnder.TabIndex = 2;
            this.lblErrorRangeUnder.Text = "Amount below the Total value allowable";
            this.lblErrorRangeUnder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblErrorRangeInstructions_0
            // 
            this._lblErrorRangeInstructions_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblErrorRangeInstructions_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblErrorRangeInstructions_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblErrorRangeInstructions_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblErrorRangeInstructions_0.Location = new System.Drawing.Point(16, 24);
            this._lblErrorRangeInstructions_0.Name = "_lblErrorRangeInstructions_0";
            this._lblErrorRangeInstructions_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblErrorRangeInstructions_0.Size = new System.Drawing.Size(353, 41);
            this._lblErrorRangeInstructions_0.TabIndex = 0;
            this._lblErrorRangeInstructions_0.Text = "If you would like to allow your respondents to enter values that add up to a valu" +
    "e close to the Total value of the Constant Sum question but not the exact value" +
    " you may specify the range below.";
            // 
            // ConstantSumAdvancedSettingsForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(400, 398);
            this.ControlBox = false;
            this.Controls.Add(this.fraInputBoxWidth);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.fraErrorRange);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConstantSumAdvancedSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Constant Sum Advanced Settings";
            this.Load += new System.EventHandler(this.frmConstantSumAdvancedSettings_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmConstantSumAdvancedSettings_HelpRequested);
            this.fraInputBoxWidth.ResumeLayout(false);
            this.fraInputBoxWidth.PerformLayout();
            this.fraErrorRange.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The array gives index access to the two instruction labels; each index matches the
        /// numeric suffix of its label field.
        /// </summary>
        System.Windows.Forms.Label[] lblErrorRangeInstructions = new System.Windows.Forms.Label[2];
        private void InitializelblErrorRangeInstructions()
        {
            this.lblErrorRangeInstructions[1] = _lblErrorRangeInstructions_1;
            this.lblErrorRangeInstructions[0] = _lblErrorRangeInstructions_0;
        }
        /// <summary>
        /// Explicit interface members forward to the Form methods, so callers holding only the
        /// interface can show this dialog.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            // base.ShowDialog raises Load, so values, statuses and flags must be set on the form
            // before either overload is called.
            return base.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return base.ShowDialog(parent);
        }

        /// <summary>
        /// This forwards the Form's Name, which the designer sets to the class name; that is not
        /// the script name that GetControls gives the form.
        /// </summary>
        string IJintControlProvider.Name => base.Name;
    }
}
