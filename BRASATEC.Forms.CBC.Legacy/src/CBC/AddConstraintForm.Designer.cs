using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BRASATEC;
using BRASATEC.Forms;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;

#pragma warning disable CS1591

namespace BRASATEC.Forms.CBC
{
    public class AddConstraintForm : Form
    {
        private IAttributeModel AttributeModel;
        private IConstraintInfo ConstraintInfo;

        private int[] aiAttributeIndices;
        private int[] aiIndicesToOption;
        private int[] aiIndicesToLevel2;

        #region Form Design

        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel panelTable;
        private Label lblSelectAttribute;
        private Label lblSelectOption;
        private ListBox lbSelectLevel2;
        private ListBox lbSelectAttribute;
        private ListBox lbSelectOption;

        private Label lblSummary;
        private Button btCancel;
        private Button btSave;
        private ToolTip toolTipText;

        public AddConstraintForm()
        {
            InitializeComponent();
        }
        public void Initialize(IAttributeModel attributes, IConstraintInfo constraints)
        {
            this.AttributeModel = attributes;
            this.ConstraintInfo = constraints;
        }
        private void AddConstraintForm_Load(object sender, EventArgs e)
        {
            lbSelectAttribute.Items.AddRange(CreateAttributeList());
            lbSelectAttribute_SelectedIndexChanged(this, EventArgs.Empty);
        }
        private void lbSelectAttribute_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbSelectAttribute.SelectedIndex > -1)
            {
                toolTipText.SetToolTip(lbSelectAttribute, lbSelectAttribute.Items[lbSelectAttribute.SelectedIndex].ToString());

                lbSelectOption.Enabled = true;
                lbSelectOption.Items.Clear();
                lbSelectOption.Items.AddRange(CreateOptionList());

                lbSelectOption_SelectedIndexChanged(this, EventArgs.Empty);
            }
            else
            {
                toolTipText.SetToolTip(lbSelectAttribute, string.Empty);

                this.btSave.Enabled = false;
                lbSelectOption.Enabled = false;
                lbSelectOption.Items.Clear();
                lbSelectOption.Items.Add("No attribute is selected");

                lbSelectLevel2.Enabled = false;
                lbSelectLevel2.Items.Clear();
                lbSelectLevel2.Items.Add("Not available for current option");
            }
        
            UpdateSummary();
        }
        private void lbSelectOption_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbSelectOption.SelectedIndex > -1 && lbSelectOption.Enabled)
            {
                toolTipText.SetToolTip(lbSelectOption, lbSelectOption.Items[lbSelectOption.SelectedIndex].ToString());

                if (lbSelectOption.SelectedIndex < 2)   // The fixed option 'Worst to Best', 'Best to Worst'
                {
                    this.btSave.Enabled = true;
                    lbSelectLevel2.Enabled = false;
                    lbSelectLevel2.Items.Clear();
                    lbSelectLevel2.Items.Add("Not available for current option");
                }
                else
                {
                    int iAtt = IdxToAtt(lbSelectAttribute.SelectedIndex);

                    if (AttributeModel.GetAttributeCodingMethod(iAtt) == AttributeCodingMethod.Categorical)
                    {
                        lbSelectLevel2.Enabled = true;
                        lbSelectLevel2.Items.Clear();
                        lbSelectLevel2.Items.AddRange(CreateLevel2List());

                        lbSelectLevel2_SelectedIndexChanged(this, EventArgs.Empty);
                    }
                    else
                    {
                        this.btSave.Enabled = true;
                        lbSelectLevel2.Enabled = false;
                        lbSelectLevel2.Items.Clear();
                        lbSelectLevel2.Items.Add("Not available for current option");
                    }
                }
            }
            else
            {
                toolTipText.SetToolTip(lbSelectOption, string.Empty);

                this.btSave.Enabled = false;
                lbSelectLevel2.Enabled = false;
                lbSelectLevel2.Items.Clear();
                lbSelectLevel2.Items.Add("Not available for current option");
            }

            UpdateSummary();
        }
        private void lbSelectLevel2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbSelectLevel2.Enabled)
            {
                if (lbSelectLevel2.SelectedIndex > -1)
                {
                    this.btSave.Enabled = true;
                    toolTipText.SetToolTip(lbSelectLevel2, lbSelectLevel2.Items[lbSelectLevel2.SelectedIndex].ToString());
                }
                else
                {
                    this.btSave.Enabled = false;
                    toolTipText.SetToolTip(lbSelectLevel2, string.Empty);
                }
            }
            else
            {
                toolTipText.SetToolTip(lbSelectLevel2, string.Empty);
            }

            UpdateSummary();
        }
        private void btSave_Click(object sender, System.EventArgs e)
        {
            bool bAddedConstraints = false;

            if (lbSelectAttribute.SelectedIndex > -1)
            {
                int iAttribute = IdxToAtt(lbSelectAttribute.SelectedIndex);
                AttributeCodingMethod method = AttributeModel.GetAttributeCodingMethod(iAttribute);
                int iLevels = AttributeModel.GetAttributeLevelCount(iAttribute);

                if (lbSelectOption.SelectedIndex >= 2)      // The option after the fixed options ('Worst to Best', 'Best to Worst')
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        if (lbSelectLevel2.SelectedIndex > -1)
                        {
                            int iLevel = aiIndicesToOption[lbSelectOption.SelectedIndex];
                            int iLevel2 = aiIndicesToLevel2[lbSelectLevel2.SelectedIndex];
                            bAddedConstraints |= ConstraintInfo.AddLevelConstraint(iAttribute, iLevel, iLevel2);
                        }
                    }
                    else
                    {
                        int iPreferred = aiIndicesToOption[lbSelectOption.SelectedIndex];
                        bAddedConstraints |= ConstraintInfo.AddTwoLinearsConstraint(iAttribute, ConstraintComparator.ManyToOne, iPreferred);
                    }
                }
                else if (lbSelectOption.SelectedIndex == 1) // 'Worst to Best'
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        for (int iLevel = 0; iLevel < iLevels - 1; iLevel++)
                            bAddedConstraints |= ConstraintInfo.AddLevelConstraint(iAttribute, iLevel + 1, iLevel);
                    }
                    else
                    {
                        bAddedConstraints |= ConstraintInfo.AddLinearZeroConstraint(iAttribute, ConstraintComparator.OneToMany);
                    }
                }
                else if (lbSelectOption.SelectedIndex == 0) // 'Best to Worst'
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        for (int iLevel = 0; iLevel < iLevels - 1; iLevel++)
                            bAddedConstraints |= ConstraintInfo.AddLevelConstraint(iAttribute, iLevel, iLevel + 1);
                    }
                    else
                    {
                        bAddedConstraints |= ConstraintInfo.AddLinearZeroConstraint(iAttribute, ConstraintComparator.ManyToOne);
                    }
                }
            }

            this.Close();
        }

        private void btCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        private string[] CreateAttributeList()
        {
            int iAttributes = AttributeModel.AttributeCount;
            aiAttributeIndices = new int[iAttributes];

            List<string> aAttributes = new List<string>();
            int iIdx = 0;
            for (int iAttribute = 0; iAttribute < iAttributes; iAttribute++)
            {
                string sAttribute = AttributeModel.GetAttributeLabel(iAttribute);
                AttributeCodingMethod eMethod = AttributeModel.GetAttributeCodingMethod(iAttribute);
                switch (eMethod)
                {
                    case AttributeCodingMethod.Categorical:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.PiecewiseLinear:
                        aAttributes.Add(string.Format("{0} [{1}]", sAttribute, eMethod.ToDescription()));
                        aiAttributeIndices[iAttribute] = iIdx++;
                        break;

                    case AttributeCodingMethod.None_Ignored:
                        aiAttributeIndices[iAttribute] = -1;
                        break;
                }
            }

            return aAttributes.ToArray();
        }
        private string[] CreateOptionList()
        {
            if (lbSelectAttribute.SelectedIndex == -1)
                return null;

            int iAtt = IdxToAtt(lbSelectAttribute.SelectedIndex);

            string[] asOption = null;

            AttributeCodingMethod method = AttributeModel.GetAttributeCodingMethod(iAtt);
            if (method == AttributeCodingMethod.Categorical)
            {
                int iLevels = AttributeModel.GetAttributeLevelCount(iAtt);
                asOption = new string[iLevels + 2];
                aiIndicesToOption = new int[iLevels + 2];

                asOption[0] = "Constrain best-to-worst";
                aiIndicesToOption[0] = -1;
                asOption[1] = "Constrain worst-to-best";
                aiIndicesToOption[1] = -1;

                for (int iLevel = 0; iLevel < iLevels; iLevel++)
                {
                    asOption[iLevel + 2] = string.Format("Prefer '{0}' to", AttributeModel.GetAttributeLevelLabel(iAtt, iLevel));
                    aiIndicesToOption[iLevel + 2] = iLevel;
                }
            }
            else if (method == AttributeCodingMethod.Linear || method == AttributeCodingMethod.PiecewiseLinear)
            {
                int iAttributes = AttributeModel.AttributeCount;

                int iCount = 0;
                List<int> aiIndices = new List<int>();
                for (int iAttribute = 0; iAttribute < iAttributes; iAttribute++)
                {
                    if (iAttribute != iAtt)
                    {
                        AttributeCodingMethod eMethod = AttributeModel.GetAttributeCodingMethod(iAttribute);
                        if (eMethod == AttributeCodingMethod.Linear || eMethod == AttributeCodingMethod.PiecewiseLinear)
                        {
                            iCount++;
                            aiIndices.Add(iAttribute);
                        }
                    }
                }

                asOption = new string[iCount + 2];
                aiIndicesToOption = new int[iCount + 2];

                asOption[0] = "Constrain greater than zero";
                aiIndicesToOption[0] = -1;
                asOption[1] = "Constrain less than zero";
                aiIndicesToOption[1] = -1;

                for (int iIdx = 0; iIdx < iCount; iIdx++)
                {
                    int iIdx2 = aiIndices[iIdx];
                    asOption[iIdx + 2] = string.Format("Prefer to '{0}'", AttributeModel.GetAttributeLabel(iIdx2));
                    aiIndicesToOption[iIdx + 2] = iIdx2;
                }
            }

            return asOption;
        }
        private string[] CreateLevel2List()
        {
            if (lbSelectAttribute.SelectedIndex == -1)
                return null;

            if (lbSelectOption.SelectedIndex < 2)
                return null;

            int iAtt = IdxToAtt(lbSelectAttribute.SelectedIndex);
            if (AttributeModel.GetAttributeCodingMethod(iAtt) != AttributeCodingMethod.Categorical)
                return null;

            int iLevel = lbSelectOption.SelectedIndex - 2;

            string[] asOption = null;

            AttributeCodingMethod method = AttributeModel.GetAttributeCodingMethod(iAtt);
            if (method == AttributeCodingMethod.Categorical)
            {
                List<int> aiIndices = new List<int>();

                int iLevels = AttributeModel.GetAttributeLevelCount(iAtt);
                for (int iLevel2 = 0; iLevel2 < iLevels; iLevel2++)
                {
                    if (iLevel2 != iLevel)
                        aiIndices.Add(iLevel2);
                }

                asOption = new string[iLevels - 1];
                aiIndicesToLevel2 = new int[iLevels - 1];

                for (int iIdx = 0; iIdx < iLevels - 1; iIdx++)
                {
                    int iLevel2 = aiIndices[iIdx];
                    asOption[iIdx] = AttributeModel.GetAttributeLevelLabel(iAtt, iLevel2);
                    aiIndicesToLevel2[iIdx] = iLevel2;
                }
            }

            return asOption;
        }
        private int AttToIdx(int iAtt)
        {
            return aiAttributeIndices[iAtt];
        }
        private int IdxToAtt(int iIdx)
        {
            int iAttributes = AttributeModel.AttributeCount;
            for (int iAtt = 0; iAtt < iAttributes; iAtt++)
            {
                if (AttToIdx(iAtt) == iIdx)
                    return iAtt;
            }

            return -1;
        }
        private void UpdateSummary()
        {
            if (lbSelectAttribute.SelectedIndex > -1)
            {
                int iAtt = IdxToAtt(lbSelectAttribute.SelectedIndex);
                string attributeLabel = AttributeModel.GetAttributeLabel(iAtt);
                AttributeCodingMethod method = AttributeModel.GetAttributeCodingMethod(iAtt);
                int iLevels = AttributeModel.GetAttributeLevelCount(iAtt);

                if (lbSelectOption.SelectedIndex >= 2)      // The option after the fixed options ('Worst to Best', 'Best to Worst')
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        int iLevel = aiIndicesToOption[lbSelectOption.SelectedIndex];

                        if (lbSelectLevel2.SelectedIndex > -1)
                        {
                            int iLevel2 = aiIndicesToLevel2[lbSelectLevel2.SelectedIndex];
                            lblSummary.Text = string.Format("For '{0}', '{1}' will be preferred to '{2}'.",
                                attributeLabel,
                                AttributeModel.GetAttributeLevelLabel(iAtt, iLevel),
                                AttributeModel.GetAttributeLevelLabel(iAtt, iLevel2)
                            );
                        }
                        else
                        {
                            lblSummary.Text = string.Format("Please select an option for constraining '{0}', '{1}'.",
                                attributeLabel,
                                AttributeModel.GetAttributeLevelLabel(iAtt, iLevel)
                            );
                        }
                    }
                    else
                    {
                        int iPreferred = aiIndicesToOption[lbSelectOption.SelectedIndex];
                        lblSummary.Text = string.Format("'{0}' will be preferred to '{1}'.",
                            attributeLabel,
                            AttributeModel.GetAttributeLabel(iPreferred)
                        );
                    }
                }
                else if (lbSelectOption.SelectedIndex == 1) // 'Worst to Best'
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        lblSummary.Text = string.Format("'{0}' will be constrained worst-to-best, creating {1} constraint(s).",
                            attributeLabel,
                            iLevels - 1
                        );
                    }
                    else
                    {
                        lblSummary.Text = string.Format("'{0}' will be constrained to be less than zero.",
                            attributeLabel
                        );
                    }
                }
                else if (lbSelectOption.SelectedIndex == 0) // 'Best to Worst'
                {
                    if (method == AttributeCodingMethod.Categorical)
                    {
                        lblSummary.Text = string.Format("'{0}' will be constrained best-to-worst, creating {1} constraint(s).",
                            attributeLabel,
                            iLevels - 1
                        );
                    }
                    else
                    {
                        lblSummary.Text = string.Format("'{0}' will be constrained to be greater than zero.",
                            attributeLabel
                        );
                    }
                }
                else
                {
                    lblSummary.Text = string.Format("Please select an option for constraining '{0}'.",
                        attributeLabel
                    );
                }
            }
            else
            {
                lblSummary.Text = "Please select an attribute to constrain.";
            }

            toolTipText.SetToolTip(lblSummary, lblSummary.Text);

        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTable = new System.Windows.Forms.TableLayoutPanel();
            this.lblSelectAttribute = new System.Windows.Forms.Label();
            this.lblSelectOption = new System.Windows.Forms.Label();
            this.lbSelectLevel2 = new System.Windows.Forms.ListBox();
            this.lbSelectAttribute = new System.Windows.Forms.ListBox();
            this.lbSelectOption = new System.Windows.Forms.ListBox();
            this.lblSummary = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btSave = new System.Windows.Forms.Button();
            this.toolTipText = new System.Windows.Forms.ToolTip( this.components);
            this.panelTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTable
            // 
            this.panelTable.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTable.ColumnCount = 3;
            this.panelTable.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 33.33F));
            this.panelTable.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 33.33F));
            this.panelTable.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 33.34F));
            this.panelTable.Controls.Add( this.lblSelectAttribute, 0, 0);
            this.panelTable.Controls.Add( this.lblSelectOption, 1, 0);
            this.panelTable.Controls.Add( this.lbSelectLevel2, 2, 1);
            this.panelTable.Controls.Add( this.lbSelectAttribute, 0, 1);
            this.panelTable.Controls.Add( this.lbSelectOption, 1, 1);
            this.panelTable.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.panelTable.Location = new System.Drawing.Point( 12, 12);
            this.panelTable.Name = "panelTable";
            this.panelTable.RowCount = 2;
            this.panelTable.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 16F));
            this.panelTable.RowStyles.Add( new System.Windows.Forms.RowStyle());
            this.panelTable.Size = new System.Drawing.Size( 710, 302);
            this.panelTable.TabIndex = 0;
            // 
            // lblSelectAttribute
            // 
            this.lblSelectAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectAttribute.Location = new System.Drawing.Point( 0, 0);
            this.lblSelectAttribute.Margin = new System.Windows.Forms.Padding( 0);
            this.lblSelectAttribute.Name = "lblSelectAttribute";
            this.lblSelectAttribute.Size = new System.Drawing.Size( 236, 16);
            this.lblSelectAttribute.TabIndex = 0;
            this.lblSelectAttribute.Text = "Select Attribute";
            // 
            // lblSelectOption
            // 
            this.lblSelectOption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectOption.Location = new System.Drawing.Point( 236, 0);
            this.lblSelectOption.Margin = new System.Windows.Forms.Padding( 0);
            this.lblSelectOption.Name = "lblSelectOption";
            this.lblSelectOption.Size = new System.Drawing.Size( 236, 16);
            this.lblSelectOption.TabIndex = 1;
            this.lblSelectOption.Text = "Options";
            // 
            // lbSelectLevel2
            // 
            this.lbSelectLevel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSelectLevel2.Enabled = false;
            this.lbSelectLevel2.HorizontalScrollbar = true;
            this.lbSelectLevel2.IntegralHeight = false;
            this.lbSelectLevel2.Items.AddRange( new object[] {
            "Not available for current option"});
            this.lbSelectLevel2.Location = new System.Drawing.Point( 472, 16);
            this.lbSelectLevel2.Margin = new System.Windows.Forms.Padding( 0);
            this.lbSelectLevel2.Name = "lbSelectLevel2";
            this.lbSelectLevel2.Size = new System.Drawing.Size( 238, 286);
            this.lbSelectLevel2.TabIndex = 4;
            this.lbSelectLevel2.SelectedIndexChanged += new System.EventHandler(this.lbSelectLevel2_SelectedIndexChanged);
            // 
            // lbSelectAttribute
            // 
            this.lbSelectAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSelectAttribute.HorizontalScrollbar = true;
            this.lbSelectAttribute.IntegralHeight = false;
            this.lbSelectAttribute.Location = new System.Drawing.Point( 0, 16);
            this.lbSelectAttribute.Margin = new System.Windows.Forms.Padding( 0);
            this.lbSelectAttribute.Name = "lbSelectAttribute";
            this.lbSelectAttribute.Size = new System.Drawing.Size( 236, 286);
            this.lbSelectAttribute.TabIndex = 2;
            this.lbSelectAttribute.SelectedIndexChanged += new System.EventHandler(this.lbSelectAttribute_SelectedIndexChanged);
            // 
            // lbSelectOption
            // 
            this.lbSelectOption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSelectOption.Enabled = false;
            this.lbSelectOption.HorizontalScrollbar = true;
            this.lbSelectOption.IntegralHeight = false;
            this.lbSelectOption.Items.AddRange( new object[] {
            "No attribute is selected"});
            this.lbSelectOption.Location = new System.Drawing.Point( 236, 16);
            this.lbSelectOption.Margin = new System.Windows.Forms.Padding( 0);
            this.lbSelectOption.Name = "lbSelectOption";
            this.lbSelectOption.Size = new System.Drawing.Size( 236, 286);
            this.lbSelectOption.TabIndex = 3;
            this.lbSelectOption.SelectedIndexChanged += new System.EventHandler(this.lbSelectOption_SelectedIndexChanged);
            // 
            // lblSummary
            // 
            this.lblSummary.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblSummary.Location = new System.Drawing.Point( 12, 317);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size( 550, 40);
            this.lblSummary.TabIndex = 1;
            this.lblSummary.Text = "This will create xx constraints for this attribute.  " +
    "This test must be very long so that we can test the length of text that can fit " +
    "into this label control.";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point( 642, 331);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size( 72, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btSave
            // 
            this.btSave.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btSave.Location = new System.Drawing.Point( 564, 331);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size( 72, 23);
            this.btSave.TabIndex = 2;
            this.btSave.Text = "Add";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // AddConstraintForm
            // 
            this.AcceptButton = this.btSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size( 734, 366);
            this.Controls.Add( this.panelTable);
            this.Controls.Add( this.lblSummary);
            this.Controls.Add( this.btCancel);
            this.Controls.Add( this.btSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 750, 400);
            this.Name = "AddConstraintForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Constraint";
            this.Load += new System.EventHandler(this.AddConstraintForm_Load);
            this.panelTable.ResumeLayout( false);
            this.ResumeLayout( false);

        }

        #endregion
    }
}

#pragma warning restore CS1591
