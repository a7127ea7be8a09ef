/*
 * Lists every attribute from AttManager as a check box item and keeps ConstrainedAtts, a list of
 * checked item positions, in step with it. On Load the list is filled and the stored positions are
 * checked. Save rewrites ConstrainedAtts from the checked items, and Reset checks all items. Both
 * properties must be set before the control loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class AcaHbConstraintsControl : System.Windows.Forms.UserControl
    {
        public AttributeManager AttManager { private get; set; }
        public List<int> ConstrainedAtts { get; set; }
        private IContainer components;
        private ListView lstAttributes;
        private Label lblNote;
        private Label lblInfo;

        public AcaHbConstraintsControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();            
        }

        private void AcaHbConstraintsControl_Load(object sender, EventArgs e)
        {
            // add attributes to the list
            foreach (var attribute in AttManager)
            {
                lstAttributes.Items.Add(attribute.FriendlyLabelOrDisplayTextIfNone);
            }

            // restore checked attributes
            foreach (var constrainedAtt in ConstrainedAtts)
            {
                // Positions follow AttManager's enumeration order, so a stored value at or past
                // the attribute count makes the indexer throw.
                lstAttributes.Items[constrainedAtt].Checked = true;
            }
        }

        public void Save()
        {
            // Clearing and refilling keeps the caller's list instance; with items 0 and 2 checked,
            // the list becomes [0, 2].
            ConstrainedAtts.Clear();
            for (var nAtt = 0; nAtt < lstAttributes.CheckedItems.Count; nAtt++)
            {
                ConstrainedAtts.Add(lstAttributes.CheckedItems[nAtt].Index);
            }
        }

        public void Reset()
        {
            for (var nAtt = 0; nAtt < lstAttributes.Items.Count; nAtt++)
            {
                // Only the check boxes change here; ConstrainedAtts keeps its old values until
                // Save runs.
                lstAttributes.Items[nAtt].Checked = true;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.lstAttributes = new System.Windows.Forms.ListView();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lstAttributes
            // 
            this.lstAttributes.CheckBoxes = true;
            this.lstAttributes.FullRowSelect = true;
            this.lstAttributes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstAttributes.HideSelection = false;
            this.lstAttributes.Location = new System.Drawing.Point(12, 42);
            this.lstAttributes.MultiSelect = false;
            this.lstAttributes.Name = "lstAttributes";
            this.lstAttributes.Size = new System.Drawing.Size(289, 214);
            this.lstAttributes.TabIndex = 3;
            this.lstAttributes.UseCompatibleStateImageBehavior = false;
            this.lstAttributes.View = System.Windows.Forms.View.List;
            // 
            // lblNote
            // 
            this.lblNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNote.Location = new System.Drawing.Point(12, 266);
            this.lblNote.Name = "lblNote";
            this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNote.Size = new System.Drawing.Size(289, 41);
            this.lblNote.TabIndex = 5;
            this.lblNote.Text = "Note:  If you want constraints between attributes, check \"Use Respondent Importan" +
    "ces as Constraints\" in the \"Pairs Only\" fit model.";
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInfo.Location = new System.Drawing.Point(12, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInfo.Size = new System.Drawing.Size(289, 33);
            this.lblInfo.TabIndex = 4;
            this.lblInfo.Text = "Attributes with a check next to them will be constrained according to each respon" +
    "dent\'s prior responses.";
            // 
            // AcaHbConstraintsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lstAttributes);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblInfo);
            this.Name = "AcaHbConstraintsControl";
            this.Size = new System.Drawing.Size(326, 326);
            this.Load += new System.EventHandler(this.AcaHbConstraintsControl_Load);
            this.ResumeLayout(false);
        }
    }
}
