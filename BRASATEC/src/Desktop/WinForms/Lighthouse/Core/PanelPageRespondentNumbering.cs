/*
 * Lists data columns in a single-select details ListView and highlights the current respondent
 * numbering field. Each row shows a column name, a variable-type label and a data-type label, and
 * carries its DataColumn in Tag, so a caller can read the chosen column from the selected item
 * through LVRespNum. The parameterless constructor only builds the empty list, while the other
 * constructor fills it from the column list and the metadata dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core
{
    /// <summary>
    /// Summary description for PanelPageRespondentNumbering.
    /// </summary>
    public class PanelPageRespondentNumbering : MultiPanelPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.GroupBox fraRespNum;
        private System.Windows.Forms.ListView lvRespNum;
        private System.Windows.Forms.ColumnHeader colVariableName;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colData;

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelPageRespondentNumbering()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            LVRespNum = this.lvRespNum;
        }

        /// <summary>
        /// This exposes the designer's list view so that callers can read the selection. Only this
        /// class can replace it.
        /// </summary>
        public ListView LVRespNum
        {
            get
            {
                return this.lvRespNum;
            }
            private set
            {
                this.lvRespNum = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelPageRespondentNumbering(Dictionary<string, DataInfo> oDataInfo, List<System.Data.DataColumn> oDataColumns, string NumberingField)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This stays null when no column name equals NumberingField, and then nothing is
            // preselected.
            ListViewItem oNumberingField = null;
            foreach (DataColumn oDataColumn in oDataColumns)
            {
                ListViewItem Item = lvRespNum.Items.Add(oDataColumn.ColumnName, oDataColumn.ColumnName);

                DataInfo oColInfo;
                // A column counts as known only when the dictionary has an entry for its name and
                // that entry has an Owner. Otherwise the row shows "Unknown" and takes its
                // data-type label from the DataColumn itself.
                if (oDataInfo.TryGetValue(oDataColumn.ColumnName, out oColInfo) && oColInfo.Owner != null)
                {
                    // Exactly two sub-items are added on both branches, so the text lines up with
                    // the Variable Type and Data Type headers.
                    Item.SubItems.Add(oColInfo.Owner.Category.ToDescription());
                    Item.SubItems.Add(oColInfo.DBInfo.DataTypeLabel());
                }
                else
                {
                    Item.SubItems.Add("Unknown");
                    Item.SubItems.Add(oDataColumn.DataTypeLabel());
                }

                // The column object is stored on the row, so the selected item leads straight back
                // to its DataColumn.
                Item.Tag = oDataColumn;
                // The name match is an exact, case-sensitive string comparison. If several columns
                // match, the last one is the one selected.
                if (oDataColumn.ColumnName == NumberingField)
                {
                    oNumberingField = Item;
                }
            }
            // Select the numbering field item
            if (oNumberingField != null)
            {
                // HideSelection is false, so the highlight stays visible without focus, and
                // EnsureVisible scrolls a long list to the preselected row.
                oNumberingField.Selected = true;
                oNumberingField.EnsureVisible();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fraRespNum = new System.Windows.Forms.GroupBox();
            this.lvRespNum = new System.Windows.Forms.ListView();
            this.colVariableName = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colData = new System.Windows.Forms.ColumnHeader();
            this.fraRespNum.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraRespNum
            // 
            this.fraRespNum.Controls.Add(this.lvRespNum);
            this.fraRespNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fraRespNum.Location = new System.Drawing.Point(0, 0);
            this.fraRespNum.Name = "fraRespNum";
            this.fraRespNum.Size = new System.Drawing.Size(523, 430);
            this.fraRespNum.TabIndex = 2;
            this.fraRespNum.TabStop = false;
            this.fraRespNum.Text = "Respondent Numbering Variable";
            // 
            // lvRespNum
            // 
            this.lvRespNum.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colVariableName,
            this.colType,
            this.colData});
            this.lvRespNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRespNum.FullRowSelect = true;
            this.lvRespNum.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvRespNum.HideSelection = false;
            this.lvRespNum.Location = new System.Drawing.Point(3, 16);
            this.lvRespNum.MultiSelect = false;
            this.lvRespNum.Name = "lvRespNum";
            this.lvRespNum.Size = new System.Drawing.Size(517, 411);
            this.lvRespNum.TabIndex = 0;
            this.lvRespNum.UseCompatibleStateImageBehavior = false;
            this.lvRespNum.View = System.Windows.Forms.View.Details;
            // 
            // colVariableName
            // 
            this.colVariableName.Text = "Variable Name";
            this.colVariableName.Width = 167;
            // 
            // colType
            // 
            this.colType.Text = "Variable Type";
            this.colType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colType.Width = 185;
            // 
            // colData
            // 
            this.colData.Text = "Data Type";
            this.colData.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colData.Width = 158;
            // 
            // PanelPageRespondentNumbering
            // 
            this.Controls.Add(this.fraRespNum);
            this.Name = "PanelPageRespondentNumbering";
            this.Size = new System.Drawing.Size(523, 430);
            this.fraRespNum.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
