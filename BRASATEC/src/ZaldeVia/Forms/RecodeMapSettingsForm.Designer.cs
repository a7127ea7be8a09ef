namespace BRASATEC.ZaldeVia.Forms
{
    partial class RecodeMapSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecodeMapSettingsForm));
            FarPoint.Win.Spread.CellType.NumberCellType numberCellType1 = new FarPoint.Win.Spread.CellType.NumberCellType();
            FarPoint.Win.Spread.CellType.NumberCellType numberCellType2 = new FarPoint.Win.Spread.CellType.NumberCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            this.lblRecodeName = new System.Windows.Forms.Label();
            this.txtRecodeName = new System.Windows.Forms.TextBox();
            this.chkOtherSpecify = new System.Windows.Forms.CheckBox();
            this.txtOtherSpecify = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.chkNoneoftheAbove = new System.Windows.Forms.CheckBox();
            this.txtNoneoftheAbove = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.tvRecode = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.fraCurrentList = new System.Windows.Forms.GroupBox();
            this.fpRecodedValues = new FarPoint.Win.Spread.FpSpread();
            this.fpRecodedValues_Sheet = new FarPoint.Win.Spread.SheetView();
            this.lblListNameText = new System.Windows.Forms.Label();
            this.lblListName = new System.Windows.Forms.Label();
            this.cmdClear = new System.Windows.Forms.Button();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.fraItemsToRecode = new System.Windows.Forms.GroupBox();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.fraCurrentList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpRecodedValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpRecodedValues_Sheet)).BeginInit();
            this.fraItemsToRecode.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRecodeName
            // 
            this.lblRecodeName.AutoSize = true;
            this.lblRecodeName.Location = new System.Drawing.Point(6, 14);
            this.lblRecodeName.Name = "lblRecodeName";
            this.lblRecodeName.Size = new System.Drawing.Size(100, 13);
            this.lblRecodeName.TabIndex = 0;
            this.lblRecodeName.Text = "Recode Map Name";
            // 
            // txtRecodeName
            // 
            this.txtRecodeName.Location = new System.Drawing.Point(112, 11);
            this.txtRecodeName.Name = "txtRecodeName";
            this.txtRecodeName.Size = new System.Drawing.Size(223, 20);
            this.txtRecodeName.TabIndex = 1;
            // 
            // chkOtherSpecify
            // 
            this.chkOtherSpecify.AutoSize = true;
            this.chkOtherSpecify.Location = new System.Drawing.Point(9, 44);
            this.chkOtherSpecify.Name = "chkOtherSpecify";
            this.chkOtherSpecify.Size = new System.Drawing.Size(218, 17);
            this.chkOtherSpecify.TabIndex = 2;
            this.chkOtherSpecify.Text = "Set all \"Other Specify\" member values to";
            this.chkOtherSpecify.UseVisualStyleBackColor = true;
            this.chkOtherSpecify.CheckedChanged += new System.EventHandler(this.chkOtherSpecify_CheckedChanged);
            // 
            // txtOtherSpecify
            // 
            this.txtOtherSpecify.AllowNegative = true;
            this.txtOtherSpecify.Location = new System.Drawing.Point(236, 43);
            this.txtOtherSpecify.Name = "txtOtherSpecify";
            this.txtOtherSpecify.Size = new System.Drawing.Size(60, 20);
            this.txtOtherSpecify.TabIndex = 3;
            this.txtOtherSpecify.Text = "0";
            this.txtOtherSpecify.Leave += new System.EventHandler(this.txtOtherSpecify_Leave);
            // 
            // chkNoneoftheAbove
            // 
            this.chkNoneoftheAbove.AutoSize = true;
            this.chkNoneoftheAbove.Location = new System.Drawing.Point(9, 78);
            this.chkNoneoftheAbove.Name = "chkNoneoftheAbove";
            this.chkNoneoftheAbove.Size = new System.Drawing.Size(244, 17);
            this.chkNoneoftheAbove.TabIndex = 4;
            this.chkNoneoftheAbove.Text = "Set all \"None of the Above\" member values to";
            this.chkNoneoftheAbove.UseVisualStyleBackColor = true;
            this.chkNoneoftheAbove.CheckedChanged += new System.EventHandler(this.chkNoneoftheAbove_CheckedChanged);
            // 
            // txtNoneoftheAbove
            // 
            this.txtNoneoftheAbove.AllowNegative = true;
            this.txtNoneoftheAbove.Location = new System.Drawing.Point(261, 76);
            this.txtNoneoftheAbove.Name = "txtNoneoftheAbove";
            this.txtNoneoftheAbove.Size = new System.Drawing.Size(60, 20);
            this.txtNoneoftheAbove.TabIndex = 5;
            this.txtNoneoftheAbove.Text = "0";
            this.txtNoneoftheAbove.Leave += new System.EventHandler(this.txtNoneoftheAbove_Leave);
            // 
            // tvRecode
            // 
            this.tvRecode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvRecode.HideSelection = false;
            this.tvRecode.ImageIndex = 0;
            this.tvRecode.ImageList = this.imageList;
            this.tvRecode.Location = new System.Drawing.Point(7, 19);
            this.tvRecode.Name = "tvRecode";
            this.tvRecode.SelectedImageIndex = 0;
            this.tvRecode.Size = new System.Drawing.Size(245, 249);
            this.tvRecode.TabIndex = 6;
            this.tvRecode.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRecode_AfterSelect);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "grey.ico");
            this.imageList.Images.SetKeyName(1, "red16.ico");
            // 
            // fraCurrentList
            // 
            this.fraCurrentList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraCurrentList.Controls.Add(this.fpRecodedValues);
            this.fraCurrentList.Controls.Add(this.lblListNameText);
            this.fraCurrentList.Controls.Add(this.lblListName);
            this.fraCurrentList.Controls.Add(this.cmdClear);
            this.fraCurrentList.Controls.Add(this.cmdPaste);
            this.fraCurrentList.Controls.Add(this.cmdCopy);
            this.fraCurrentList.Location = new System.Drawing.Point(269, 113);
            this.fraCurrentList.Name = "fraCurrentList";
            this.fraCurrentList.Size = new System.Drawing.Size(388, 279);
            this.fraCurrentList.TabIndex = 7;
            this.fraCurrentList.TabStop = false;
            this.fraCurrentList.Text = "Selected List";
            // 
            // fpRecodedValues
            // 
            this.fpRecodedValues.AccessibleDescription = "fpRecodedValues, Sheet";
            this.fpRecodedValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpRecodedValues.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpRecodedValues.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpRecodedValues.EditModeReplace = true;
            this.fpRecodedValues.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpRecodedValues.Location = new System.Drawing.Point(6, 45);
            this.fpRecodedValues.Name = "fpRecodedValues";
            this.fpRecodedValues.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpRecodedValues.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpRecodedValues_Sheet});
            this.fpRecodedValues.Size = new System.Drawing.Size(375, 189);
            this.fpRecodedValues.TabIndex = 8;
            this.fpRecodedValues.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpRecodedValues.EditModeOn += fpRecodedValues_EditModeOn;
            this.fpRecodedValues.ClipboardPasted += new FarPoint.Win.Spread.ClipboardPastedEventHandler(this.fpRecodedValues_ClipboardPasted);
            this.fpRecodedValues.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpRecodedValues_Change);
            this.fpRecodedValues.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpRecodedValues_KeyDown);
            this.fpRecodedValues.InterfaceRenderer = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
            // 
            // fpRecodedValues_Sheet
            // 
            this.fpRecodedValues_Sheet.Reset();
            this.fpRecodedValues_Sheet.SheetName = "Sheet";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpRecodedValues_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpRecodedValues_Sheet.ColumnCount = 3;
            this.fpRecodedValues_Sheet.RowCount = 0;
            this.fpRecodedValues_Sheet.ActiveColumnIndex = -1;
            this.fpRecodedValues_Sheet.ActiveRowIndex = -1;
            this.fpRecodedValues_Sheet.AllowNoteEdit = false;
            this.fpRecodedValues_Sheet.AutoCalculation = false;
            this.fpRecodedValues_Sheet.AutoGenerateColumns = false;
            this.fpRecodedValues_Sheet.AutoSortFrozenRows = false;
            this.fpRecodedValues_Sheet.AutoSortTrailingFrozenRows = false;
            this.fpRecodedValues_Sheet.AutoUpdateNotes = false;
            this.fpRecodedValues_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Recoded Value";
            this.fpRecodedValues_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "List Value";
            this.fpRecodedValues_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "List Label";
            numberCellType1.DecimalPlaces = 0;
            numberCellType1.EnableSubEditor = false;
            numberCellType1.FixedPoint = false;
            numberCellType1.MaximumValue = 999999999D;
            numberCellType1.MinimumValue = -999999999D;
            this.fpRecodedValues_Sheet.Columns.Get(0).CellType = numberCellType1;
            this.fpRecodedValues_Sheet.Columns.Get(0).Label = "Recoded Value";
            this.fpRecodedValues_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
            this.fpRecodedValues_Sheet.Columns.Get(0).Width = 100F;
            numberCellType2.DecimalPlaces = 0;
            numberCellType2.FixedPoint = false;
            numberCellType2.ReadOnly = true;
            numberCellType2.Static = true;
            this.fpRecodedValues_Sheet.Columns.Get(1).CellType = numberCellType2;
            this.fpRecodedValues_Sheet.Columns.Get(1).Label = "List Value";
            this.fpRecodedValues_Sheet.Columns.Get(1).Locked = true;
            this.fpRecodedValues_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
            this.fpRecodedValues_Sheet.Columns.Get(1).Width = 100F;
            textCellType1.ReadOnly = true;
            textCellType1.Static = true;
            this.fpRecodedValues_Sheet.Columns.Get(2).CellType = textCellType1;
            this.fpRecodedValues_Sheet.Columns.Get(2).Label = "List Label";
            this.fpRecodedValues_Sheet.Columns.Get(2).Locked = true;
            this.fpRecodedValues_Sheet.Columns.Get(2).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
            this.fpRecodedValues_Sheet.Columns.Get(2).Width = 171F;
            this.fpRecodedValues_Sheet.RowHeader.Columns.Default.Resizable = false;
            this.fpRecodedValues_Sheet.RowHeader.Visible = false;
            this.fpRecodedValues_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblListNameText
            // 
            this.lblListNameText.AutoSize = true;
            this.lblListNameText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblListNameText.Location = new System.Drawing.Point(50, 19);
            this.lblListNameText.Name = "lblListNameText";
            this.lblListNameText.Size = new System.Drawing.Size(0, 13);
            this.lblListNameText.TabIndex = 37;
            // 
            // lblListName
            // 
            this.lblListName.AutoSize = true;
            this.lblListName.Location = new System.Drawing.Point(5, 19);
            this.lblListName.Name = "lblListName";
            this.lblListName.Size = new System.Drawing.Size(38, 13);
            this.lblListName.TabIndex = 36;
            this.lblListName.Text = "Name:";
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClear.Enabled = false;
            this.cmdClear.Location = new System.Drawing.Point(293, 248);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(89, 25);
            this.cmdClear.TabIndex = 11;
            this.cmdClear.Text = "Clear Changes";
            this.cmdClear.UseVisualStyleBackColor = true;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Enabled = false;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(45, 240);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 10;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Enabled = false;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(6, 240);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 9;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(562, 443);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 14;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(467, 443);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 13;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblComment
            // 
            this.lblComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(6, 411);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(51, 13);
            this.lblComment.TabIndex = 41;
            this.lblComment.Text = "Comment";
            // 
            // txtComment
            // 
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.Location = new System.Drawing.Point(78, 408);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(578, 20);
            this.txtComment.TabIndex = 12;
            // 
            // fraItemsToRecode
            // 
            this.fraItemsToRecode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fraItemsToRecode.Controls.Add(this.tvRecode);
            this.fraItemsToRecode.Location = new System.Drawing.Point(5, 113);
            this.fraItemsToRecode.Name = "fraItemsToRecode";
            this.fraItemsToRecode.Size = new System.Drawing.Size(258, 279);
            this.fraItemsToRecode.TabIndex = 42;
            this.fraItemsToRecode.TabStop = false;
            this.fraItemsToRecode.Text = "Items to recode";
            // 
            // RecodeMapSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(661, 480);
            this.ControlBox = false;
            this.Controls.Add(this.fraItemsToRecode);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.fraCurrentList);
            this.Controls.Add(this.txtNoneoftheAbove);
            this.Controls.Add(this.chkNoneoftheAbove);
            this.Controls.Add(this.txtOtherSpecify);
            this.Controls.Add(this.chkOtherSpecify);
            this.Controls.Add(this.txtRecodeName);
            this.Controls.Add(this.lblRecodeName);
            this.MinimumSize = new System.Drawing.Size(669, 486);
            this.Name = "RecodeMapSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Recode Map";
            this.Load += new System.EventHandler(this.RecodeMapSettingsForm_Load);
            this.fraCurrentList.ResumeLayout(false);
            this.fraCurrentList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpRecodedValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpRecodedValues_Sheet)).EndInit();
            this.fraItemsToRecode.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblRecodeName;
        private System.Windows.Forms.TextBox txtRecodeName;
        private System.Windows.Forms.CheckBox chkOtherSpecify;
        private ZaldeVia.Components.NumericTextBox txtOtherSpecify;
        private System.Windows.Forms.CheckBox chkNoneoftheAbove;
        private ZaldeVia.Components.NumericTextBox txtNoneoftheAbove;
        private System.Windows.Forms.TreeView tvRecode;
        private System.Windows.Forms.GroupBox fraCurrentList;
        private System.Windows.Forms.Button cmdClear;
        private System.Windows.Forms.Button cmdPaste;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Label lblListNameText;
        private System.Windows.Forms.Label lblListName;
        private FarPoint.Win.Spread.FpSpread fpRecodedValues;
        private FarPoint.Win.Spread.SheetView fpRecodedValues_Sheet;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox fraItemsToRecode;
        private System.Windows.Forms.ToolTip ToolTipMain;

    }
}
