/*
 * Edits the fixed choice-task designs of a CBC exercise in a spreadsheet grid, with one row per
 * attribute and one column per concept, where each cell is a dropdown of that attribute's levels.
 * The caller must set Exercise and CbcFixedTaskDesignManager before the form loads. Load builds
 * the grid from the first task and fills the task selector. Each change of task writes the grid
 * back into the outgoing task with SaveTask, then loads the new one with RefreshTask. OK saves the
 * shown task and, if the design differs from the clone taken when it was assigned, asks
 * Exercise.WarnInvalidateData before closing.
 */
using System.Collections;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;



namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{

	public class frmCBCFixedSettings : System.Windows.Forms.Form
	{

		/// <summary>
		/// The task shown in the grid. SaveTask writes into it, so it must still point at the
		/// outgoing task when the selection changes.
		/// </summary>
		private	LighthouseConjointTask m_oCurConjointTask;
		/// <summary>
		/// 9/26/10
		/// </summary>
		private CbcFixedTaskDesignManager _cbcFixedTaskDesignManager = null;
		/// <summary>
		/// Allows to detect data change to reset the existing data.
		/// </summary>
		private CbcFixedTaskDesignManager _cbcFixedTaskDesignManagerOrig = null;

		private System.Windows.Forms.ComboBox[] cboConcept0Attr = new System.Windows.Forms.ComboBox[9];
		private System.Windows.Forms.ComboBox[] cboConcept1Attr = new System.Windows.Forms.ComboBox[9];
		private System.Windows.Forms.ComboBox[] cboConcept2Attr = new System.Windows.Forms.ComboBox[9];
		private System.Windows.Forms.ComboBox[] cboConcept3Attr = new System.Windows.Forms.ComboBox[9];

		private System.Windows.Forms.Label[] lblAttribute = new System.Windows.Forms.Label[9];
		private System.Windows.Forms.Label[] lblConcept = new System.Windows.Forms.Label[4];

		private System.Windows.Forms.Label[] linVertical = new System.Windows.Forms.Label[4];

		/// <summary>
		/// True only while Load sets the first selection. This stops the change handler from
		/// running SaveTask before any task is shown.
		/// </summary>
		private bool m_bInitializing;
        /// <summary>
        /// Sets the exercise owner after w6 conversions.
        /// </summary>
        /// <remarks>revised 3/28/12 for w6 changes</remarks>
        public CbcExercise Exercise { private get; set; }

        /// <summary>
        /// Needs Exercise set. Outside BalancedOverlap every level list gets a leading "N/A" item,
        /// which shifts all cell indexes by one.
        /// </summary>
        public BRASATEC.Design.Cbc.Designer.Abstractions.CbcDesignGenerationMethod DesignType
		{
			get
			{
				return Exercise.CBCDesignParams.TaskGenerationMethod;
			}
		}
		/// <summary>
		/// 9/27/2010
		/// </summary>
		public CbcFixedTaskDesignManager CbcFixedTaskDesignManager
		{
			get
			{
				return _cbcFixedTaskDesignManager;
			}
			// The clone is compared with the edited manager in cmdOK_Click to detect changes. A
			// null value throws here.
			set
			{
				_cbcFixedTaskDesignManager = value;
				// Hold on to the original in the dialog.
				_cbcFixedTaskDesignManagerOrig = value.Clone();
			} // set
		}

		/// <summary>
		/// 3/18/2011
		/// </summary>
		public string HelpContextId { get; set; }

		/// <summary>
		/// The manager must hold at least one task, because index 0 is read both here and while
		/// building the grid.
		/// </summary>
		private void frmCBCFixedSettings_Load(object sender, System.EventArgs e)
		{
			HelpContextId = "HID_WEB_CBC_FIXED";


			InitializeFixedTaskDataGrid();

			String sFixedTaskPrefix = Exercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
			for ( int i = 0; i < _cbcFixedTaskDesignManager.Count; i++ )
			{
				// Labels are the exercise's fixed-task prefix plus a 1-based number, so task index
				// 2 is labelled prefix + "3".
				String sLabel = sFixedTaskPrefix + (i+1).ToString();
				cboFixedChoiceTask.Items.Add(sLabel);
			} // 	for ( int i = 0; i < _cbcFixedTaskDesignManager.Count; i++ )

            m_bInitializing = true;
			// This fires cboFixedChoiceTask_SelectedIndexChanged, which sets m_oCurConjointTask
			// and fills the grid. The flag keeps it from saving the blank grid first.
			cboFixedChoiceTask.SelectedIndex = 0;
			m_bInitializing = false;
			m_oCurConjointTask = _cbcFixedTaskDesignManager[0];
		}

		private void InitializeFixedTaskDataGrid()
		{
			SheetView oSheetView = new SheetView();
			oSheetView.SheetCorner.Cells[0, 0].Text = "Attribute";

			// The column count comes from the first task only. The sheet is not rebuilt when tasks
			// are switched, so every task is expected to have this many concepts.
			int lConceptCnt = _cbcFixedTaskDesignManager[0].Count; ;
			oSheetView.ColumnCount = lConceptCnt;
			oSheetView.RowCount = Exercise.AttManager.Count;

			for ( int i = 0; i < lConceptCnt; i++ )
				oSheetView.ColumnHeader.Cells[0, i].Text = "Concept #" + (i + 1).ToString();

			for ( int lRowIdx = 0; lRowIdx < oSheetView.RowCount; lRowIdx++ )
			{
				// Row index and attribute index are the same, in both directions, in RefreshTask
				// and SaveTask.
				Int32 lAttIdx = lRowIdx;
				oSheetView.RowHeader.Cells[lRowIdx, 0].Value = (lAttIdx + 1).ToString() + ".  " + Exercise.AttManager[lAttIdx].FriendlyLabelOrDisplayTextIfNone;
				oSheetView.RowHeader.Cells[lRowIdx, 0].HorizontalAlignment = CellHorizontalAlignment.Left;
				ArrayList oLevelList = new ArrayList();

				// For a 3-level attribute outside BalancedOverlap the items are N/A,1,2,3 at
				// indexes 0..3. Under BalancedOverlap they are 1,2,3 at indexes 0..2.
				if ( DesignType != BRASATEC.Design.Cbc.Designer.Abstractions.CbcDesignGenerationMethod.BalancedOverlap )
					oLevelList.Add("0.  N/A");

				for ( int i = 0; i < Exercise.AttManager[lAttIdx].LevelCount; i++ )
					oLevelList.Add((i + 1).ToString() + ".  " + Exercise.AttManager[lAttIdx].GetLevel(i).FriendlyLabelOrDisplayTextIfNone);

				ComboBoxCellType oRowComboType = new ComboBoxCellType();
				// Cells store the selected item's index as an int, which SaveTask casts back.
				oRowComboType.EditorValue = EditorValue.Index;
				oRowComboType.Items = (string[]) oLevelList.ToArray(typeof(string) );
				oSheetView.Rows[lRowIdx].CellType = oRowComboType;
			}

			// Splits the width evenly between the row header and the concepts. A 659-pixel grid
			// with a 17-pixel scrollbar and 3 concepts gives (659-17-5)/4 = 159. Widths are never
			// set below 100.
			int colWidth = ( fpFixedTask.Width - SystemInformation.VerticalScrollBarWidth - 5 ) / ( oSheetView.ColumnCount + 1 );
			colWidth = Math.Max( colWidth, 100 );
			oSheetView.RowHeader.Columns[0].Width = colWidth;
			oSheetView.RowHeader.Columns[0].Resizable = true;
			oSheetView.SetMultipleColumnWidths( 0, oSheetView.ColumnCount, colWidth );

			fpFixedTask.Sheets.Add( oSheetView );
		}

	

		public frmCBCFixedSettings()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region Windows Form Designer generated code 

		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.ComboBox cboFixedChoiceTask;
		private System.Windows.Forms.Label lblFixedChoiceTask;
		private FarPoint.Win.Spread.FpSpread fpFixedTask;
		private System.ComponentModel.IContainer components;

		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ToolTipMain = new System.Windows.Forms.ToolTip(components);
			cmdCancel = new System.Windows.Forms.Button();
			cmdOK = new System.Windows.Forms.Button();
			cboFixedChoiceTask = new System.Windows.Forms.ComboBox();
			lblFixedChoiceTask = new System.Windows.Forms.Label();
			fpFixedTask = new FarPoint.Win.Spread.FpSpread();
			((System.ComponentModel.ISupportInitialize)this.fpFixedTask).BeginInit();
			this.SuspendLayout();
			//
			//cmdCancel
			//
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(585, 424);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//cmdOK
			//
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(490, 424);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			//cboFixedChoiceTask
			//
			this.cboFixedChoiceTask.BackColor = System.Drawing.SystemColors.Window;
			this.cboFixedChoiceTask.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboFixedChoiceTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFixedChoiceTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboFixedChoiceTask.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboFixedChoiceTask.Location = new System.Drawing.Point(106, 9);
			this.cboFixedChoiceTask.Name = "cboFixedChoiceTask";
			this.cboFixedChoiceTask.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboFixedChoiceTask.Size = new System.Drawing.Size(241, 21);
			this.cboFixedChoiceTask.TabIndex = 1;
			this.cboFixedChoiceTask.SelectedIndexChanged += new System.EventHandler(this.cboFixedChoiceTask_SelectedIndexChanged);
			//
			//lblFixedChoiceTask
			//
			this.lblFixedChoiceTask.BackColor = System.Drawing.SystemColors.Control;
			this.lblFixedChoiceTask.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblFixedChoiceTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFixedChoiceTask.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFixedChoiceTask.Location = new System.Drawing.Point(12, 12);
			this.lblFixedChoiceTask.Name = "lblFixedChoiceTask";
			this.lblFixedChoiceTask.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblFixedChoiceTask.Size = new System.Drawing.Size(113, 17);
			this.lblFixedChoiceTask.TabIndex = 0;
			this.lblFixedChoiceTask.Text = "Fixed Choice Task";
			//
			//fpFixedTask
			//
			this.fpFixedTask.AccessibleDescription = "";
			this.fpFixedTask.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fpFixedTask.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
			this.fpFixedTask.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this.fpFixedTask.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpFixedTask.Location = new System.Drawing.Point(15, 33);
			this.fpFixedTask.Name = "fpFixedTask";
			this.fpFixedTask.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this.fpFixedTask.Size = new System.Drawing.Size(659, 385);
			this.fpFixedTask.TabIndex = 2;
			this.fpFixedTask.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpFixedTask.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpFixedTask_EnterCell);
            fpFixedTask.InterfaceRenderer = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
			//
			//frmCBCFixedSettings
			//
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(687, 456);
			this.ControlBox = false;
			this.Controls.Add(this.fpFixedTask);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cboFixedChoiceTask);
			this.Controls.Add(this.lblFixedChoiceTask);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "frmCBCFixedSettings";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CBC Fixed Choice Task Designs";
			this.Load += new System.EventHandler(this.frmCBCFixedSettings_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCBCFixedSettings_HelpRequested);
			((System.ComponentModel.ISupportInitialize)this.fpFixedTask).EndInit();
			this.ResumeLayout(false);
		}

		#endregion 

	

		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Saving first makes the comparison include edits on the task shown. If the user declines
		/// the warning, DialogResult stays unset and the dialog remains open, with the edits
		/// already written into the manager.
		/// </summary>
		private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			SaveTask();
			// Set the range warning to their satisfaction.
			if (!( _cbcFixedTaskDesignManager.Equals(_cbcFixedTaskDesignManagerOrig) ) && !( Exercise.WarnInvalidateData() ))
			{
				return;
			}

			DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// SaveTask runs against the previous task, because m_oCurConjointTask is only moved to the
		/// new selection afterwards.
		/// </summary>
		private void cboFixedChoiceTask_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if ( !m_bInitializing )
			{
				SaveTask();
			}
			m_oCurConjointTask = _cbcFixedTaskDesignManager[cboFixedChoiceTask.SelectedIndex];
			RefreshTask();
		}

		/// <summary>
		/// Fills every cell from GetAttLevIdx. A value of -1 marks an uninitialized attribute,
		/// which SaveTask reads back as uninitialized.
		/// </summary>
		private void RefreshTask()
		{

			int lRowIdx;
			for ( lRowIdx = 0; lRowIdx < fpFixedTask.Sheets[0].RowCount; lRowIdx++ )
			{
				Int32 lAttIdx = lRowIdx;
				int lColIdx;
				for ( lColIdx = 0; lColIdx < fpFixedTask.Sheets[0].ColumnCount; lColIdx++ )
				{
					Int32 lConceptIdx = lColIdx;
					int lAttLevIdx = GetAttLevIdx(lConceptIdx, lAttIdx);
					if ( lAttLevIdx >= 0 )
					{
						fpFixedTask.Sheets[0].Cells[lRowIdx, lColIdx].Value = lAttLevIdx;
					}
					else
					{
						fpFixedTask.Sheets[0].Cells[lRowIdx, lColIdx].Value = -1;

					}
				} // for lColIdx = 0; To m_oConjointCase.ConceptCount
			}
		}

		/// <summary>
		/// Reverses GetAttLevIdx. A negative value uninitializes the attribute. Outside
		/// BalancedOverlap the index is decremented, so cell 0 ("N/A") becomes -1 and hides the
		/// attribute, and cell 2 stores level 1. Under BalancedOverlap the index is stored
		/// unchanged, so hiding is never produced from the grid.
		/// </summary>
		private void SaveTask()
		{
			int lRowIdx;
			for ( lRowIdx = 0; lRowIdx < fpFixedTask.Sheets[0].RowCount; lRowIdx++ )
			{
				Int32 lAttIdx = lRowIdx;
				int lColIdx;
				for ( lColIdx = 0; lColIdx < fpFixedTask.Sheets[0].ColumnCount; lColIdx++ )
				{
					Int32 lConceptIdx = lColIdx;
					// The cast expects every cell to hold an int or be empty. RefreshTask writes
					// either a level index or -1, and an empty cell is read as -1.
					int lAttLevIdx = (int) (fpFixedTask.Sheets[0].Cells[lRowIdx, lColIdx].Value ?? -1);
					if ( lAttLevIdx >= 0 )
					{
						if ( DesignType != BRASATEC.Design.Cbc.Designer.Abstractions.CbcDesignGenerationMethod.BalancedOverlap )
						{
							lAttLevIdx--;
						}
						if ( lAttLevIdx == -1 )
						{
							m_oCurConjointTask[lConceptIdx].HideAttribute(lAttIdx);
						} // if ( lAttLevIdx == -1 ) 
						else
						{
							m_oCurConjointTask[lConceptIdx][lAttIdx] = lAttLevIdx;
						} // if ( lAttLevIdx == -1 ) 
					} // 	If lAttLevIdx >= 0 Then
					else
					{
						m_oCurConjointTask[lConceptIdx].UninitializeAttribute(lAttIdx);
					} // 	If lAttLevIdx >= 0 Then
				}//  for lColIdx = 0; To m_oConjointCase.ConceptCount
			}
		}
		/// <summary>
		/// 5/12/05, 9/25/2010
		/// </summary>
		private int GetAttLevIdx(int lConceptIdx, int lAttIdx)
		{
			// Maps a concept's attribute to a cell index. Uninitialized gives -1. Under
			// BalancedOverlap a hidden attribute also gives -1, otherwise the level itself.
			// Outside it, hidden gives 0 (the "N/A" item), otherwise level + 1, so level 1 shows
			// as cell 2.
			int lAttLevIdx;
			LighthouseConjointConcept oConcept = m_oCurConjointTask[lConceptIdx];
			if ( oConcept.IsUninitializedAttribute(lAttIdx) )
			{
				lAttLevIdx = -1;
			}
			else if ( DesignType == BRASATEC.Design.Cbc.Designer.Abstractions.CbcDesignGenerationMethod.BalancedOverlap )
			{
				if ( oConcept.IsHiddenAttribute(lAttIdx) )
				{
					lAttLevIdx = -1;
				}
				else
				{
					lAttLevIdx = oConcept[lAttIdx];
				}
			}
			else
			{
				if ( oConcept.IsHiddenAttribute(lAttIdx) )
				{
					lAttLevIdx = 0;
				}
				else
				{
					lAttLevIdx = oConcept[lAttIdx] + 1;
				}
			}
			return lAttLevIdx;
		}

		/// <summary>
		/// The input map is reset on every cell entry, so its Tab bindings depend only on the cell
		/// just entered.
		/// </summary>
		private void fpFixedTask_EnterCell(System.Object sender, FarPoint.Win.Spread.EnterCellEventArgs e)
		{
			FarPoint.Win.Spread.InputMap theInputMap = fpFixedTask.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused);

			// At the top-left cell, the grid's plain Tab binding is removed and Shift+Tab is
			// mapped to no action.
			if ( e.Row == 0 && e.Column == 0 )
			{
				theInputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None));
				theInputMap.Put(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift), FarPoint.Win.Spread.SpreadActions.None);
				return;
			}

			// At the bottom-right cell it is the reverse: plain Tab is mapped to no action and the
			// Shift+Tab binding is removed.
			if ( e.Row == fpFixedTask.Sheets[0].RowCount - 1 && e.Column == fpFixedTask.Sheets[0].ColumnCount - 1 )
			{
				theInputMap.Put(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None), FarPoint.Win.Spread.SpreadActions.None);
				theInputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift));
				return;
			}

			// At every other cell, both Tab bindings are removed.
			theInputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None));
			theInputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift));
		}

		/// <summary>
		/// 3/18/2011
		/// </summary>
		/// <remarks>TW-13659, TW-13664</remarks>
		private void frmCBCFixedSettings_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// HelpContextId is assigned in the Load handler, so help shows the fixed-task topic.
			// Marking the event handled stops further help processing.
			HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}


	}
}
