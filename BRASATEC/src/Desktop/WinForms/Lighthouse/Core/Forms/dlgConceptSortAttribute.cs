/*
 * A modal dialog lets the user pick one attribute by its position in an AttributeManager. The
 * caller sets AttManager and a starting index, then shows the dialog. Load fills the list and
 * selects that index, and OK writes the chosen index back into ConceptSortAttribute, while Cancel
 * leaves it unchanged.
 */
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class dlgConceptSortAttribute : Form
    {
        #region Fields

        private int m_lConceptSortAttribute;
        private AttributeManager m_oAttManager;

        #endregion
        #region Properties

        public int ConceptSortAttribute
        {
            get { return m_lConceptSortAttribute; }
            set { m_lConceptSortAttribute = value; }
        }

        /// <summary>
        /// This must be set before the form loads, because the Load handler reads it without
        /// checking.
        /// </summary>
        public AttributeManager AttManager
        {
            set { m_oAttManager = value; }
        }


        #endregion
        #region Events

        #region Form Events

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Save();
            // Setting DialogResult closes the dialog when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        private void dlgConceptSortAttribute_Load(object sender, EventArgs e)
        {
            // List position i matches attribute i, so the saved value is a zero-based attribute
            // index. For three attributes the items read "1. …", "2. …" and "3. …".
            for (var i = 0; i <= m_oAttManager.Count - 1; i++)
            {
                cboConceptSortAttribute.Items.Add((i + 1) + ". " + m_oAttManager[i].FriendlyLabelOrDisplayTextIfNone);
            }

            // A value outside -1 to Count-1 makes this assignment throw. -1 leaves nothing
            // selected.
            cboConceptSortAttribute.SelectedIndex = m_lConceptSortAttribute;
        }

        #endregion

        #region Internal

        private void Save()
        {
            // With nothing selected this stores -1.
            m_lConceptSortAttribute = cboConceptSortAttribute.SelectedIndex;
        }

        #endregion
        #region Designer

        public dlgConceptSortAttribute()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cboConceptSortAttribute;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblConceptSortAttribute;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            lblConceptSortAttribute = new System.Windows.Forms.Label();
            cboConceptSortAttribute = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            //
            //cmdCancel
            //
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(208, 64);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "Cancel";
            cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            //
            //cmdOK
            //
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(104, 64);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 2;
            cmdOK.Text = "OK";
            cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            //
            //lblConceptSortAttribute
            //
            lblConceptSortAttribute.BackColor = System.Drawing.SystemColors.Control;
            lblConceptSortAttribute.Cursor = System.Windows.Forms.Cursors.Default;
            lblConceptSortAttribute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            lblConceptSortAttribute.ForeColor = System.Drawing.SystemColors.ControlText;
            lblConceptSortAttribute.Location = new System.Drawing.Point(8, 8);
            lblConceptSortAttribute.Name = "lblConceptSortAttribute";
            lblConceptSortAttribute.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblConceptSortAttribute.Size = new System.Drawing.Size(257, 17);
            lblConceptSortAttribute.TabIndex = 0;
            lblConceptSortAttribute.Text = "Attribute to Sort Concepts by";
            //
            //cboConceptSortAttribute
            //
            cboConceptSortAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboConceptSortAttribute.FormattingEnabled = true;
            cboConceptSortAttribute.Location = new System.Drawing.Point(11, 29);
            cboConceptSortAttribute.Name = "cboConceptSortAttribute";
            cboConceptSortAttribute.Size = new System.Drawing.Size(286, 21);
            cboConceptSortAttribute.TabIndex = 1;
            //
            //dlgConceptSortAttribute
            //
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(305, 99);
            ControlBox = false;
            Controls.Add(cboConceptSortAttribute);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(lblConceptSortAttribute);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgConceptSortAttribute";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Sort Concepts by Attribute";
            Load += new EventHandler(dlgConceptSortAttribute_Load);
            ResumeLayout(false);
        }

        #endregion

        #endregion

    }
}
