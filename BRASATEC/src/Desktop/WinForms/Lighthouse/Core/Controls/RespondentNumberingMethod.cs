/*
 * A user control for choosing how respondents are numbered, using three radio buttons and a sorted
 * drop-down list that is enabled only while the third button is checked. NumberingMethod maps the
 * checked button to and from an enum value. The list's items, selection and change event are
 * passed straight through, so a host form fills and reads the list itself. A CheckChanged
 * subscriber is attached to all three buttons at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class RespondentNumberingMethod : UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox fraRespNumbering;
        private RadioButton optInternal;
        private RadioButton optSequential;
        private RadioButton optOther;
        private ComboBox cboQuestions;

        [Browsable(true)]
        public event EventHandler SelectedIndexChanged {
            // The subscription goes to the combo box itself, so handlers receive the combo box as
            // sender, not this control.
            add { cboQuestions.SelectedIndexChanged += value; }
            remove { cboQuestions.SelectedIndexChanged -= value; }
        }

        [Browsable(true)]
        public event EventHandler CheckChanged {
            add {
                // One handler goes on every button, so switching the choice raises it twice: once
                // for the button that loses its check and once for the button that gains it.
                optInternal.CheckedChanged += value;
                optSequential.CheckedChanged += value;
                optOther.CheckedChanged += value;
            }
            remove {
                optInternal.CheckedChanged -= value;
                optSequential.CheckedChanged -= value;
                optOther.CheckedChanged -= value;
            }
        }

        [Browsable(true)]
        public ComboBox.ObjectCollection OtherItems => cboQuestions.Items;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex {
            get { return cboQuestions.SelectedIndex; }
            set { cboQuestions.SelectedIndex = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedItem {
            get { return cboQuestions.SelectedItem; }
            set {
                // A null value or one whose text is empty clears the selection. A value not in the
                // list also clears it, because IndexOf then gives -1.
                if ((value == null) || (value.ToString() == "")) {
                    cboQuestions.SelectedIndex = -1;
                } else {
                    cboQuestions.SelectedIndex = cboQuestions.Items.IndexOf(value);
                }
            }
        }

        [Browsable(true)]
        public BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum NumberingMethod {
            get {
                if (optInternal.Checked) {
                    return BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.INTERNAL;
                } else if (optSequential.Checked) {
                    return BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.SEQUENTIAL;
                } else if (optOther.Checked) {
                    return BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.OTHER;
                }
                // UNDEFINED is returned while no button is checked.
                return BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.UNDEFINED;
            }
            set {
                // Any other value, UNDEFINED included, leaves the current check untouched.
                switch (value) {
                    case BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.INTERNAL:
                        optInternal.Checked = true;
                        break;
                    case BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.SEQUENTIAL:
                        optSequential.Checked = true;
                        break;
                    case BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum.OTHER:
                        optOther.Checked = true;
                        break;
                }
            }
        }

        public RespondentNumberingMethod()
        {
            InitializeComponent();
            // This places the combo box 5 pixels to the right of the Other button.
            this.cboQuestions.Left = this.optOther.Right + 5;
        }

        private void option_CheckedChanged(object sender, EventArgs e)
        {
            // Every button change lands here, which keeps the list usable only while Other is
            // checked.
            this.cboQuestions.Enabled = this.optOther.Checked;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if(this.components != null) {
                    this.components.Dispose();
                }
            }
                base.Dispose(disposing);
        }

        /// <summary>
        /// The combo box starts disabled to match the unchecked Other button. Its DropDownList
        /// style allows only listed items to be chosen.
        /// </summary>
        private void InitializeComponent() {
            this.fraRespNumbering = new System.Windows.Forms.GroupBox();
            this.optInternal = new System.Windows.Forms.RadioButton();
            this.optSequential = new System.Windows.Forms.RadioButton();
            this.optOther = new System.Windows.Forms.RadioButton();
            this.cboQuestions = new System.Windows.Forms.ComboBox();
            this.fraRespNumbering.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraRespNumbering
            // 
            this.fraRespNumbering.Controls.Add(this.optInternal);
            this.fraRespNumbering.Controls.Add(this.optSequential);
            this.fraRespNumbering.Controls.Add(this.optOther);
            this.fraRespNumbering.Controls.Add(this.cboQuestions);
            this.fraRespNumbering.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fraRespNumbering.Location = new System.Drawing.Point(0, 0);
            this.fraRespNumbering.Name = "fraRespNumbering";
            this.fraRespNumbering.Size = new System.Drawing.Size(308, 136);
            this.fraRespNumbering.TabIndex = 1;
            this.fraRespNumbering.TabStop = false;
            this.fraRespNumbering.Text = "Respondent Numbering";
            // 
            // optInternal
            // 
            this.optInternal.AutoSize = true;
            this.optInternal.BackColor = System.Drawing.SystemColors.Control;
            this.optInternal.Cursor = System.Windows.Forms.Cursors.Default;
            this.optInternal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optInternal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optInternal.Location = new System.Drawing.Point(24, 32);
            this.optInternal.Name = "optInternal";
            this.optInternal.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optInternal.Size = new System.Drawing.Size(151, 17);
            this.optInternal.TabIndex = 0;
            this.optInternal.TabStop = true;
            this.optInternal.Text = "Internal Interview Numbers";
            this.optInternal.UseVisualStyleBackColor = true;
            this.optInternal.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optSequential
            // 
            this.optSequential.AutoSize = true;
            this.optSequential.BackColor = System.Drawing.SystemColors.Control;
            this.optSequential.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSequential.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSequential.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSequential.Location = new System.Drawing.Point(24, 64);
            this.optSequential.Name = "optSequential";
            this.optSequential.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optSequential.Size = new System.Drawing.Size(173, 17);
            this.optSequential.TabIndex = 1;
            this.optSequential.TabStop = true;
            this.optSequential.Text = "Sequentially Assigned Numbers";
            this.optSequential.UseVisualStyleBackColor = true;
            this.optSequential.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optOther
            // 
            this.optOther.AutoSize = true;
            this.optOther.BackColor = System.Drawing.SystemColors.Control;
            this.optOther.Cursor = System.Windows.Forms.Cursors.Default;
            this.optOther.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optOther.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optOther.Location = new System.Drawing.Point(24, 96);
            this.optOther.Name = "optOther";
            this.optOther.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optOther.Size = new System.Drawing.Size(51, 17);
            this.optOther.TabIndex = 2;
            this.optOther.TabStop = true;
            this.optOther.Text = "Other";
            this.optOther.UseVisualStyleBackColor = true;
            this.optOther.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // cboQuestions
            // 
            this.cboQuestions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboQuestions.BackColor = System.Drawing.SystemColors.Window;
            this.cboQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboQuestions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuestions.Enabled = false;
            this.cboQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboQuestions.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboQuestions.Location = new System.Drawing.Point(80, 94);
            this.cboQuestions.Name = "cboQuestions";
            this.cboQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboQuestions.Size = new System.Drawing.Size(179, 21);
            this.cboQuestions.Sorted = true;
            this.cboQuestions.TabIndex = 3;
            // 
            // RespondentNumberingMethod
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fraRespNumbering);
            this.Name = "RespondentNumberingMethod";
            this.Size = new System.Drawing.Size(308, 136);
            this.fraRespNumbering.ResumeLayout(false);
            this.fraRespNumbering.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
