/*
 * Shows a list of strings as checkboxes under one or two instruction labels, pre-checks some rows
 * and reports back which are checked. A caller fills Items, the instruction texts and a check
 * source, then Initialize builds the rows and applies that source. While the user works, the
 * button and selection handlers keep CheckedItemIdxs in step with the boxes. Save finally rebuilds
 * all three lists from the boxes. The handlers need Initialize to have run first, since it leaves
 * the index list non-null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Panel with two instruction labels, a checklist and check/uncheck-all buttons. Set Items, the
    /// instructions and one check source, then call Initialize, then Save to read the result back.
    /// </summary>
    public class CheckListBoxCtrl : UserControl
    {
        /// <summary>
        /// Each of these three lists is an input before Initialize and a freshly built output after
        /// Save.
        /// </summary>
        private List<string> m_oCheckedItems;
        private List<int> m_oCheckedItemIdxs;
        private List<string> m_oUncheckedItems;
        System.ComponentModel.IContainer components;

        private Button cmdCheckAll;
        private Button cmdUncheckAll;
        private CheckedListBox lstItems;
        private Label lblSecondaryInstructions;
        private Label lblInstructions;

        public CheckListBoxCtrl()
        {
            // Defaulting to empty text means an unset secondary text counts as blank in Initialize
            // and triggers the list move; a null value would not equal "" and leaves the layout
            // unchanged.
            Instructions = "";
            SecondaryInstructions = "";
            InitializeComponent();
        }

        public List<int> CheckedItemIdxs { get { return m_oCheckedItemIdxs; } set { m_oCheckedItemIdxs = value; } }
        public List<string> CheckedItems { get { return m_oCheckedItems; } set { m_oCheckedItems = value; } }
        public List<string> UncheckedItems { get { return m_oUncheckedItems; } set { m_oUncheckedItems = value; } }

        public string Instructions { private get; set; }
        public string SecondaryInstructions { private get; set; }
        /// <summary>
        /// Must be non-null before Initialize, which reads its Count; rows are added in this order,
        /// so an index into Items is also a row index.
        /// </summary>
        public List<string> Items { private get; set; } 

        /// <summary>
        /// Items must be set before calling. Only the first non-null source is used, in this order:
        /// indexes, then checked names, then unchecked names.
        /// </summary>
        public void Initialize()
        {
            // Clearing first lets Initialize run again without doubling rows; the layout step
            // below is also safe to repeat, since after one move the list top equals the label top
            // and the gap is zero.
            lstItems.Items.Clear();
            lblInstructions.Text = Instructions;
            lblSecondaryInstructions.Text = SecondaryInstructions;

            // With no secondary text, the list moves up into the label's place and grows by the
            // gap, so its bottom stays put: top 64 with the label at 32 gives 32 px more height.
            if (SecondaryInstructions == "")
            {
                // With the designer values, the height 244 becomes 244 + (64 - 32) = 276; it must
                // be computed before Top changes because it uses the old top.
                lstItems.Height = lstItems.Height + (lstItems.Top - lblSecondaryInstructions.Top);
                lstItems.Top = lblSecondaryInstructions.Top;
            }

            for (int i = 0; i < Items.Count; i++)
            {
                lstItems.Items.Add(Items[i]);
            }

            // Indexes are checked first
            if (m_oCheckedItemIdxs != null)
            {
                // A duplicate index just checks the same row again.
                for (var i = 0; i < m_oCheckedItemIdxs.Count; i++)
                {
                    // Indexes past the end of the list are ignored.
                    if (m_oCheckedItemIdxs[i] < lstItems.Items.Count)
                        lstItems.SetItemChecked(m_oCheckedItemIdxs[i], true);
                }
            }
            // Then item names
            else if (m_oCheckedItems != null)
            {
                for (var i = 0; i < lstItems.Items.Count; i++)
                {
                    // Matching uses display text, so every item sharing a checked name gets
                    // checked.
                    if (m_oCheckedItems.Contains(lstItems.GetItemText(lstItems.Items[i])))
                        lstItems.SetItemChecked(i, true);   
                }
            }
            // Check all that aren't contained in the unchecked items
            else if(m_oUncheckedItems != null)
            {
                for(var i = 0; i < lstItems.Items.Count; i++)
                {
                    // Everything not named is checked, so an empty list checks all items.
                    if (!m_oUncheckedItems.Contains(lstItems.GetItemText(lstItems.Items[i])))
                        lstItems.SetItemChecked(i, true);
                }
            }

            // Keep the index list in step with the boxes when names were the source.
            if (m_oCheckedItemIdxs == null)
                m_oCheckedItemIdxs = lstItems.CheckedIndices.Cast<int>().ToList();
        }

        /// <summary>
        /// Keeps CheckedItemIdxs in step with the boxes, which requires that list to be non-null.
        /// </summary>
        private void cmdCheckAll_Click(object eventSender, EventArgs eventArgs)
        {
            for (var i = 0; i < lstItems.Items.Count; i++)
            {
                lstItems.SetItemChecked(i, true);
                // The Exists test keeps each index in the list at most once, so Uncheck All can
                // clear it with a single RemoveAt.
                if (!m_oCheckedItemIdxs.Exists(v => v == i))
                    m_oCheckedItemIdxs.Add(i);
            }
        }

        private void cmdUncheckAll_Click(object eventSender, EventArgs eventArgs)
        {
            for (var i = 0; i < lstItems.Items.Count; i++)
            {
                lstItems.SetItemChecked(i, false);
                // Only the first matching entry is removed, which clears the index fully as long
                // as it was added once.
                if (m_oCheckedItemIdxs.Exists(v => v == i))
                    m_oCheckedItemIdxs.RemoveAt(m_oCheckedItemIdxs.FindIndex(v => v == i));
            }
        }

        /// <summary>
        /// Replaces all three lists with new instances, so lists taken before Save do not see the
        /// result.
        /// </summary>
        public void Save()
        {
            // The result comes from the boxes themselves, not from the index list the handlers
            // maintained. For rows A, B, C with only B checked, the result is indexes [1], checked
            // ["B"] and unchecked ["A", "C"].
            m_oCheckedItemIdxs = new List<int>();
            m_oCheckedItems = new List<string>();
            m_oUncheckedItems = new List<string>();
            for (int i = 0; i < lstItems.Items.Count; i++)
            {
                if (lstItems.GetItemChecked(i))
                {
                    m_oCheckedItemIdxs.Add(i);
                    // Names are display text, so duplicate item strings yield duplicate names in
                    // the checked or unchecked list.
                    m_oCheckedItems.Add(lstItems.GetItemText(lstItems.Items[i]));
                }
                else
                {
                    m_oUncheckedItems.Add(lstItems.GetItemText(lstItems.Items[i]));
                }
            }
        }

        /// <summary>
        /// Mirrors CheckOnClick: a selection toggles that index in CheckedItemIdxs. An index of -1
        /// means nothing is selected.
        /// </summary>
        private void lstItems_SelectedValueChanged(object eventSender, EventArgs eventArgs)
        {
            if (lstItems.SelectedIndex == -1) return;
            // Exists guards FindIndex, which returns -1 for an absent index and would make
            // RemoveAt throw.
            if (m_oCheckedItemIdxs.Exists(v => v == lstItems.SelectedIndex))
                m_oCheckedItemIdxs.RemoveAt(m_oCheckedItemIdxs.FindIndex(v => v == lstItems.SelectedIndex));
            else
                m_oCheckedItemIdxs.Add(lstItems.SelectedIndex);
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose; base.Dispose runs in both cases
            // and releases the child controls when disposing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdCheckAll = new System.Windows.Forms.Button();
            this.cmdUncheckAll = new System.Windows.Forms.Button();
            this.lstItems = new System.Windows.Forms.CheckedListBox();
            this.lblSecondaryInstructions = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdCheckAll
            // 
            this.cmdCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCheckAll.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCheckAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCheckAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCheckAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCheckAll.Location = new System.Drawing.Point(13, 321);
            this.cmdCheckAll.Name = "cmdCheckAll";
            this.cmdCheckAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCheckAll.Size = new System.Drawing.Size(89, 25);
            this.cmdCheckAll.TabIndex = 8;
            this.cmdCheckAll.Text = "Check All";
            this.cmdCheckAll.UseVisualStyleBackColor = true;
            this.cmdCheckAll.Click += new System.EventHandler(this.cmdCheckAll_Click);
            // 
            // cmdUncheckAll
            // 
            this.cmdUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdUncheckAll.BackColor = System.Drawing.SystemColors.Control;
            this.cmdUncheckAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdUncheckAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdUncheckAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUncheckAll.Location = new System.Drawing.Point(109, 321);
            this.cmdUncheckAll.Name = "cmdUncheckAll";
            this.cmdUncheckAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdUncheckAll.Size = new System.Drawing.Size(89, 25);
            this.cmdUncheckAll.TabIndex = 9;
            this.cmdUncheckAll.Text = "Uncheck All";
            this.cmdUncheckAll.UseVisualStyleBackColor = true;
            this.cmdUncheckAll.Click += new System.EventHandler(this.cmdUncheckAll_Click);
            // 
            // lstItems
            // 
            this.lstItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstItems.CheckOnClick = true;
            this.lstItems.Location = new System.Drawing.Point(3, 64);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(377, 244);
            this.lstItems.TabIndex = 7;
            this.lstItems.SelectedValueChanged += new System.EventHandler(this.lstItems_SelectedValueChanged);
            // 
            // lblSecondaryInstructions
            // 
            this.lblSecondaryInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblSecondaryInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSecondaryInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecondaryInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSecondaryInstructions.Location = new System.Drawing.Point(3, 32);
            this.lblSecondaryInstructions.Name = "lblSecondaryInstructions";
            this.lblSecondaryInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSecondaryInstructions.Size = new System.Drawing.Size(377, 26);
            this.lblSecondaryInstructions.TabIndex = 6;
            this.lblSecondaryInstructions.Text = "This is where secondary instructions will be placed in the dialog by using the Se" +
                "condaryInstructions property.  If left blank, the item list will resize over me." +
                "";
            // 
            // lblInstructions
            // 
            this.lblInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInstructions.Location = new System.Drawing.Point(3, 0);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInstructions.Size = new System.Drawing.Size(377, 26);
            this.lblInstructions.TabIndex = 5;
            this.lblInstructions.Text = "This is where instructions will be placed in the dialog by using the Instructions" +
                " property.  There are two lines here for long instructions.";
            // 
            // CheckListBoxCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cmdCheckAll);
            this.Controls.Add(this.cmdUncheckAll);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.lblSecondaryInstructions);
            this.Controls.Add(this.lblInstructions);
            this.Name = "CheckListBoxCtrl";
            this.Size = new System.Drawing.Size(398, 358);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
