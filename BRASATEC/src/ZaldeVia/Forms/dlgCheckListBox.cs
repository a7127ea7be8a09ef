/*
 * Builds the check list from Items when the form loads, checking each item whose index is in
 * CheckedItemIdxs. OK replaces CheckedItemIdxs with the checked indexes and closes the dialog,
 * while Cancel leaves the list as it was. Set both lists before showing the dialog, since Load
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Shows Items as a check list under the Instructions text. CheckedItemIdxs gives the items
    /// checked when the dialog opens and, after OK, the indexes the user left checked.
    /// </summary>
    public class dlgCheckListBox : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider
    {
        #region Controls

        private Label lblInstructions;
        private CheckedListBox lstItems;
        private Button cmdOK;
        private Button cmdCancel;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public dlgCheckListBox()
        {
            InitializeComponent();
            // Empty defaults keep Load from failing when the caller sets neither list.
            Items = new List<string>();
            CheckedItemIdxs = new List<int>();
        }

        /// <summary>
        /// the texts of the items to list
        /// </summary>
        public List<string> Items { get; set; }

        /// <summary>
        /// the indexes of the checked items
        /// </summary>
        public List<int> CheckedItemIdxs { get; set; }

        /// <summary>
        /// the text shown above the list
        /// </summary>
        public string Instructions
        {
            get { return lblInstructions.Text; }
            set { lblInstructions.Text = value; }
        }

        /// <summary>
        /// Only the form and its two buttons are exposed; the label and the list are not.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "CheckListBox");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");
        }

        private void dlgCheckListBox_Load(object sender, EventArgs e)
        {
            lstItems.Items.Clear();
            // Item i sits at position i in the list, so CheckedItemIdxs refers to positions in
            // Items. An index out of range never matches, and duplicate texts stay separate items.
            for (int i = 0; i < Items.Count; i++)
            {
                lstItems.Items.Add(Items[i], CheckedItemIdxs.Contains(i));
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The indexes come in list order; with three items and the first and third checked,
            // the result is [0, 2].
            CheckedItemIdxs = lstItems.CheckedIndices.Cast<int>().ToList();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lstItems = new System.Windows.Forms.CheckedListBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new System.Drawing.Point(12, 9);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(360, 40);
            this.lblInstructions.TabIndex = 0;
            // 
            // lstItems
            // 
            this.lstItems.CheckOnClick = true;
            this.lstItems.IntegralHeight = false;
            this.lstItems.Location = new System.Drawing.Point(12, 52);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(360, 220);
            this.lstItems.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(216, 282);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(297, 282);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // dlgCheckListBox
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(384, 319);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCheckListBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.dlgCheckListBox_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These route the interface calls to Form.ShowDialog, so Load runs and the list is rebuilt
        /// on every showing.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        string IJintControlProvider.Name => Name;
    }
}
