/*
 * Edits a prohibition as a grid with one row per attribute and one column per concept. Each cell
 * is a dropdown of that row attribute's levels, with a blank first entry. The caller sets AttMgr,
 * MaxConcepts, Prohib and optionally DialogCaption before showing the dialog. Load reads these
 * values, sizes the grid from the prohibition's concept count and copies its stored entries into
 * cells. The radio buttons and the concept count list both lead to SetNumConcepts, and OK runs
 * Verify and then Save, which rewrites the prohibition from the cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using LighthouseStudio.Core.Properties;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public class dlgEditProhibition: Form
	{
		/// <summary>
		/// Upper bound for the concept count list, which offers 2 through this value; below 2 the
		/// within/between choice is hidden.
		/// </summary>
		private int m_lMaxConcepts;
		/// <summary>
		/// Supplies the row count, each row's level labels and the tooltip text; Load dereferences
		/// it, so it must be set before the dialog is shown.
		/// </summary>
		private AttributeManager m_oAttMgr;
		/// <summary>
		/// Save calls Clear and AddAttLev on this same object, so the instance the caller passed in
		/// is changed when OK succeeds.
		/// </summary>
		private Prohibition m_oProhib;
		/// <summary>
		/// Set while Load fills the controls so the change handlers do not resize the grid or
		/// prompt mid-setup.
		/// </summary>
		private bool m_bIgnoreEvents;
		/// <summary>
		/// Copied to the form's Text only in Load, so setting DialogCaption after Load has no
		/// visible effect.
		/// </summary>
		private string m_strDialogCaption = "Edit Prohibition";
		/// <summary>
		/// Shows the tip, the confirmation prompt and every validation error.
		/// </summary>
		private readonly IDialogService _dialogService;

		public dlgEditProhibition(IDialogService dialogService)
		{
			_dialogService = dialogService;
			InitializeComponent();
		}

		public AttributeManager AttMgr
		{
			set
			{
				m_oAttMgr = value;
			}
		}

		public string DialogCaption
		{
			set
			{
				m_strDialogCaption = value;
			}
		}

		public int MaxConcepts
		{
			set
			{
				m_lMaxConcepts = value;
			}
		}

		public Prohibition Prohib
		{
			get
			{
				return m_oProhib;
			}
			set
			{
				m_oProhib = value;
			}
		}

		/// <summary>
		/// Passed to the help system from HelpRequested; it stays null unless the caller sets it.
		/// </summary>
		public string HelpContextId { get; set; }

		/// <summary>
		/// List entry i stands for i + 2 concepts, so index 0 is two concepts.
		/// </summary>
		private void cboNumConcepts_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}

			SetNumConcepts(cboNumConcepts.SelectedIndex + 2);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// cmdOK has no designer DialogResult, so a failed Verify leaves the dialog open with
			// the offending row selected.
			if (!Verify())
			{
				return;
			}

			Save();

			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Rows are attributes and columns are concepts. A stored count of 0 or 1 opens in
		/// within-concept mode with one column; 2 or more selects list entry count - 2.
		/// </summary>
		private void dlgEditProhibition_Load(object sender, EventArgs e)
		{
			int lRow = 0;
			int lColumn = 0;
			int lConcept = 0;
			int lNumConcepts = m_oProhib.GetNumConcepts();

			// Set before the radio buttons and the list are assigned, because those assignments
			// raise the change handlers, which would otherwise call SetNumConcepts before the grid
			// has rows.
			m_bIgnoreEvents = true;

			Text = m_strDialogCaption;

			// With MaxConcepts 4 this adds "2 Concepts", "3 Concepts" and "4 Concepts" at indexes
			// 0 to 2.
			for (int i = 2; i <= m_lMaxConcepts; i++)
			{
				cboNumConcepts.Items.Add(i + " Concepts");
			}

			if (lNumConcepts <= 1)
			{
				if (cboNumConcepts.Items.Count > 0)
				{
					cboNumConcepts.SelectedIndex = 0;
				}

				optWithinConcept.Checked = true;
				cboNumConcepts.Enabled = false;
				// Zero becomes one so the grid always has a column, which RepaintGrid divides by.
				lNumConcepts = (lNumConcepts == 0) ? 1 : lNumConcepts;
			}
			else
			{
				optBetweenConcept.Checked = true;
				// For example, a stored count of 3 selects index 1, "3 Concepts".
				cboNumConcepts.SelectedIndex = lNumConcepts - 2;
			}

			// Columns first get a shared combo type; InitializeConcept then gives each cell its
			// own.
			fpProhib_Sheet.Columns.Clear();
			fpProhib_Sheet.ColumnCount = lNumConcepts;

			for (int i = 0; i < lNumConcepts; i++)
			{
				fpProhib_Sheet.Columns[i].CellType = new ComboBoxCellType();
			}

			// Rows must exist before InitializeConcept, which writes a cell in every row.
			fpProhib_Sheet.RowCount = m_oAttMgr.Count;
			                      
			for (int i = 0; i < lNumConcepts; i++)
			{
				InitializeConcept(i);
			}

			if (m_lMaxConcepts < 2)
			{
				optWithinConcept.Visible = false;
				optBetweenConcept.Visible = false;
				cboNumConcepts.Visible = false;
				imgNumConceptsTip.Visible = false;
			}

			// Stored level indexes are shifted up by one because combo entry 0 is the blank item;
			// level 0 is shown as value 1.
			m_oProhib.InitializeIterator();

			// SetValue takes the row first, so the second reference value selects the attribute
			// row and the first selects the concept column; the third is the level, stored plus
			// one.
			while (m_oProhib.GetNext(ref lRow, ref lColumn, ref lConcept))
			{
				fpProhib_Sheet.SetValue(lColumn, lRow, lConcept + 1);
			}

			// A zero delay with a fixed policy shows the attribute tip as soon as the pointer
			// rests on a cell.
			fpProhib.TextTipDelay = 0;
			fpProhib.TextTipPolicy = TextTipPolicy.Fixed;

			// Widths depend on the final column count, so the repaint comes after all columns
			// exist.
			RepaintGrid();

			// Cleared last so that later user changes reach SetNumConcepts.
			m_bIgnoreEvents = false;
		}

		/// <summary>
		/// The tip names the row's attribute, since column headers only read "Concept".
		/// </summary>
		private void fpProhib_TextTipFetch(object sender, TextTipFetchEventArgs e)
		{
			e.ShowTip = true;
			// e.Row indexes the attribute manager directly, because Load builds one grid row per
			// attribute in the same order.
			e.TipText = "Attribute: " + m_oAttMgr[e.Row].DisplayText;
		}

		private void imgNumConceptsTip_Click(object sender, EventArgs e)
		{
			var tipText = "You may have a between-concept prohibition involving up to the number of concepts defined in the study.";
			_dialogService.Present(tipText, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information, null);
		}

		private void optBetweenConcept_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				if (optBetweenConcept.Checked)
				{
					cboNumConcepts.Enabled = true;
					// Reuses the list's current selection, so index 1 gives three columns again.
					SetNumConcepts(cboNumConcepts.SelectedIndex + 2);
				}
			}
		}

		private void optWithinConcept_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				if (optWithinConcept.Checked)
				{
					cboNumConcepts.Enabled = false;
					// Going to one column drops columns 1 onward, with a prompt if any of them
					// holds data.
					SetNumConcepts(1);
				}
			}
		}

        private void dlgEditProhibition_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled keeps it from going on to the parent form.
            hlpevent.Handled = true;
        }

		/// <summary>
		/// Resets cells to the blank entry (value 0) and puts the active cell back where the user
		/// had it.
		/// </summary>
		private void ClearConceptData()
		{
			int lRow = 0;
			int lColumn = 0;

			if ((fpProhib_Sheet.RowCount > 0) && (fpProhib_Sheet.ColumnCount > 0))
			{
				lRow = fpProhib_Sheet.ActiveRowIndex;
				lColumn = fpProhib_Sheet.ActiveColumnIndex;

                for (int i = 0; i < fpProhib_Sheet.RowCount; i++)
				{
                    for (int j = 0; j < fpProhib_Sheet.ColumnCount; j++)
					{                                              
						// Value 0 selects the blank combo entry, which Save skips.
						fpProhib_Sheet.Cells[i, j].Value = 0;						
					}
				}

				fpProhib_Sheet.SetActiveCell(lRow, lColumn);
			}
		}


		/// <summary>
		/// True as soon as any row in the column holds a value of 1 or more, meaning a chosen
		/// level. The active cell is restored before returning.
		/// </summary>
		private bool ConceptHasData(int lConcept)
		{
			int lRow = fpProhib_Sheet.ActiveRowIndex;
			int lColumn = fpProhib_Sheet.ActiveColumnIndex;
			bool bReturn = false;

			for (int i = 0; i < fpProhib_Sheet.RowCount; i++)
			{
				// Value - 1 >= 0 is the same as Value >= 1; a blank cell holds 0 and fails the
				// test.
				if (((int)fpProhib_Sheet.Cells[i, lConcept].Value - 1) >= 0)
				{
					bReturn = true;
					break;
				}
			}
			
			fpProhib_Sheet.SetActiveCell(lRow, lColumn);

			return bReturn;
		}

		/// <summary>
		/// Each row gets its own combo type because every attribute has its own level list.
		/// EditorValue.Index makes a cell's Value the int index, which Save, Verify and
		/// ConceptHasData cast directly. Entry 0 is blank, so a new column starts empty.
		/// </summary>
		private void InitializeConcept(int lConcept)
		{
			// -1 marks that there is no active cell; the values are used only when ActiveCell is
			// non-null, which is checked again after the loop.
			int lRow = -1;
			int lColumn = -1;

			if (fpProhib_Sheet.ActiveCell != null)
			{
				lRow = fpProhib_Sheet.ActiveRowIndex;
				lColumn = fpProhib_Sheet.ActiveColumnIndex;
			}

			// Every header reads "Concept" with no number, since the designer sets the automatic
			// header text to blank.
			fpProhib_Sheet.ColumnHeader.Cells[0, lConcept].Text = "Concept";

			for (int i = 0; i < m_oAttMgr.Count; i++)
			{
				ComboBoxCellType oComboBoxCellType = new ComboBoxCellType();
				List<string> arlComboBoxStrings = new List<string>();

				arlComboBoxStrings.Add("");

				for (int j = 0; j < m_oAttMgr[i].LevelCount; j++)
				{
                    arlComboBoxStrings.Add(m_oAttMgr[i].GetLevel(j).FriendlyLabelOrDisplayTextIfNone);
				}

				oComboBoxCellType.EditorValue = EditorValue.Index;
				oComboBoxCellType.Items = arlComboBoxStrings.ToArray();
				fpProhib_Sheet.Cells[i, lConcept].CellType = oComboBoxCellType;
				fpProhib_Sheet.Cells[i, lConcept].VerticalAlignment = CellVerticalAlignment.Center;
				fpProhib_Sheet.Cells[i, lConcept].Value = 0;
			}

			if (fpProhib_Sheet.ActiveCell != null)
			{
				fpProhib_Sheet.SetActiveCell(lRow, lColumn);
			}
		}

		/// <summary>
		/// Rebuilds the prohibition from scratch. A cell value v of 1 or more is saved as level v -
		/// 1 for attribute row j; for example value 3 becomes level 2. Blank cells are skipped.
		/// </summary>
		private void Save()
		{
			// Clearing first means that blanked cells and removed columns leave no stale entries
			// behind.
			m_oProhib.Clear();

			for (int i = 0; i < fpProhib_Sheet.ColumnCount; i++)
			{
				// AddAttLev receives only the attribute row and the level, so entries arrive
				// column by column, top to bottom within each column.
				for (int j = 0; j < fpProhib_Sheet.RowCount; j++)
				{
					if (((int)fpProhib_Sheet.Cells[j, i].Value - 1) >= 0)
					{
						m_oProhib.AddAttLev(j, ((int)fpProhib_Sheet.Cells[j, i].Value - 1));
					}
				}
			}
		}

		/// <summary>
		/// Dropping columns that hold data asks first and clears on Yes. Adding columns initializes
		/// only the new ones, so existing choices stay.
		/// </summary>
		private void SetNumConcepts(int lNumConcepts)
		{
			bool bHasData = false;
			int lPrevConceptCount = 0;
			bool bInitConcepts = false;

			if (lNumConcepts < fpProhib_Sheet.ColumnCount)
			{
				// Only the columns being dropped are scanned; going from 3 to 1 checks columns 1
				// and 2.
				bHasData = false;

				//manage confirmation messages
				for (int i = lNumConcepts; i < fpProhib_Sheet.ColumnCount; i++)
				{
					if (ConceptHasData(i))
					{
						bHasData = true;
						break;
					}
				}

				if (bHasData)
				{
					var result = _dialogService.Present(
						"Warning: Decreasing the number of concepts will delete ALL the data in the prohibition. If you would like to keep this data, click 'No' and make changes on the Advanced Prohibitions tab.\n\nAre you sure you want to continue and delete ALL the data in this prohibition?",
						"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning, null);

                    switch (result)
					{
                        case UserInteractionResult.Yes:
                            break;

                        // Puts the radio and list back to the current column count. This fires the
                        // change handlers again, but with an unchanged count SetNumConcepts does
                        // nothing.
                        case UserInteractionResult.No:
							if (fpProhib_Sheet.ColumnCount >= 2)
							{
								optBetweenConcept.Checked = true;
							}

							cboNumConcepts.SelectedIndex = fpProhib_Sheet.ColumnCount - 2;
							
                            return;
					}

					// Clears every column, including the ones that are kept, as the warning says.
					ClearConceptData();
				}

				// Extra columns are removed even when they were empty, without a prompt.
				fpProhib_Sheet.ColumnCount = lNumConcepts;
			}
			else if (lNumConcepts > fpProhib_Sheet.ColumnCount)
			{
				// The old count is kept so that only new columns are initialized; going from 2 to
				// 4 initializes columns 2 and 3.
				lPrevConceptCount = fpProhib_Sheet.ColumnCount;
				bInitConcepts = true;
			}

			if (bInitConcepts)
			{
				fpProhib_Sheet.ColumnCount = lNumConcepts;

				for (int i = lPrevConceptCount; i < lNumConcepts; i++)
				{
					InitializeConcept(i);
				}
			}

			// Runs on every call, even when the count did not change.
			RepaintGrid();
		}

		/// <summary>
		/// A row must be either blank in every concept or set in every concept. Column 0 decides
		/// which applies. Within-concept needs at least two set rows; between-concept needs at
		/// least one.
		/// </summary>
		private bool Verify()
		{
			bool bInProhibition = false;
			int lNumAttributes;

			for (int i = 0; i < fpProhib_Sheet.RowCount; i++)
			{
				// Column 0's state is the reference for the row; a row that is set in column 0 but
				// blank in column 2 fails.
				bInProhibition = (((int)fpProhib_Sheet.Cells[i, 0].Value - 1) >= 0);

				for (int j = 0; j < fpProhib_Sheet.ColumnCount; j++)
				{
					if ((((int)fpProhib_Sheet.Cells[i, j].Value - 1) >= 0) !=
						bInProhibition)
					{
						fpProhib_Sheet.ClearSelection();
						fpProhib_Sheet.SetActiveCell(i, 0);
						// Highlights the whole offending row so the user can see which cells are
						// missing.
						fpProhib_Sheet.AddSelection(i, 0, 1, fpProhib_Sheet.ColumnCount);
						_dialogService.Present(
							$"Row {i + 1} is partially specified.  All rows must be either fully specified or blank.",
							"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
						return false;
					}
				}
			}

			// Counting column 0 alone is enough, because every row is now either fully set or
			// fully blank.
			lNumAttributes = 0;

			for (int i = 0; i < fpProhib_Sheet.RowCount; i++)
			{
				if (((int)fpProhib_Sheet.Cells[i, 0].Value - 1) >= 0)
				{
					lNumAttributes++;
				}
			}

			// Within-concept mode has a single column, so this requires two attributes set in that
			// one concept.
			if (optWithinConcept.Checked)
			{
				if (lNumAttributes < 2)
				{
					_dialogService.Present("A within-concept prohibition must involve at least two attributes.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
					return false;
				}
			}
			else
			{
				if (lNumAttributes < 1)
				{
					_dialogService.Present("Please specify a prohibition.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
					return false;
				}
			}

			return true;
		}

		private void RepaintGrid()
		{
			// Reserves 70 px for the row header and scroll bar and splits the rest evenly, with 70
			// px as the floor. For example, 497 px over 3 columns gives 142; over 8 columns it
			// gives 53, which is raised to 70 and scrolls.
			int lColumnWidth = (fpProhib.Width - 70) / fpProhib_Sheet.ColumnCount;

			lColumnWidth = Math.Max(70, lColumnWidth);

			for (int i = 0; i < fpProhib_Sheet.ColumnCount; i++)
			{
				fpProhib_Sheet.Columns[i].Width = lColumnWidth;
			}
		}

		#region "Windows Form Designer generated code"

		/// <summary>
		/// Owns the tooltip, so disposing the form releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolTip ToolTipMain;
		private RadioButton optWithinConcept;
		private RadioButton optBetweenConcept;
		private Button cmdCancel;
		private Button cmdOK;
		private ComboBox cboNumConcepts;
		private PictureBox imgNumConceptsTip;
		private FpSpread fpProhib;
		private SheetView fpProhib_Sheet;

		/// <summary>
		/// Disposes the component container before the base form releases the controls.
		/// </summary>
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

		/// <summary>
		/// Wires Load, HelpRequested, the buttons, the radios, the list and the grid tooltip to the
		/// handlers above. cmdCancel has DialogResult.Cancel and is the form's CancelButton, so
		/// Escape or Cancel closes the dialog without calling Save.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.optWithinConcept = new System.Windows.Forms.RadioButton();
			this.optBetweenConcept = new System.Windows.Forms.RadioButton();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cboNumConcepts = new System.Windows.Forms.ComboBox();
			this.imgNumConceptsTip = new System.Windows.Forms.PictureBox();
			this.fpProhib = new FarPoint.Win.Spread.FpSpread();
			this.fpProhib_Sheet = new FarPoint.Win.Spread.SheetView();
            ((System.ComponentModel.ISupportInitialize)(this.imgNumConceptsTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // optWithinConcept
            // 
            this.optWithinConcept.BackColor = System.Drawing.SystemColors.Control;
            this.optWithinConcept.Cursor = System.Windows.Forms.Cursors.Default;
            this.optWithinConcept.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optWithinConcept.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optWithinConcept.Location = new System.Drawing.Point(16, 16);
            this.optWithinConcept.Name = "optWithinConcept";
            this.optWithinConcept.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optWithinConcept.Size = new System.Drawing.Size(177, 17);
            this.optWithinConcept.TabIndex = 0;
            this.optWithinConcept.TabStop = true;
            this.optWithinConcept.Text = "Within-Concept";
            this.optWithinConcept.UseVisualStyleBackColor = true;
            this.optWithinConcept.CheckedChanged += new System.EventHandler(this.optWithinConcept_CheckedChanged);
            // 
            // optBetweenConcept
            // 
            this.optBetweenConcept.AutoSize = true;
            this.optBetweenConcept.BackColor = System.Drawing.SystemColors.Control;
            this.optBetweenConcept.Cursor = System.Windows.Forms.Cursors.Default;
            this.optBetweenConcept.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optBetweenConcept.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optBetweenConcept.Location = new System.Drawing.Point(16, 40);
            this.optBetweenConcept.Name = "optBetweenConcept";
            this.optBetweenConcept.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optBetweenConcept.Size = new System.Drawing.Size(110, 17);
            this.optBetweenConcept.TabIndex = 1;
            this.optBetweenConcept.TabStop = true;
            this.optBetweenConcept.Text = "Between-Concept";
            this.optBetweenConcept.UseVisualStyleBackColor = true;
            this.optBetweenConcept.CheckedChanged += new System.EventHandler(this.optBetweenConcept_CheckedChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(424, 448);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(320, 448);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cboNumConcepts
            // 
            this.cboNumConcepts.BackColor = System.Drawing.SystemColors.Window;
            this.cboNumConcepts.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboNumConcepts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNumConcepts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNumConcepts.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboNumConcepts.Location = new System.Drawing.Point(128, 38);
            this.cboNumConcepts.Name = "cboNumConcepts";
            this.cboNumConcepts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboNumConcepts.Size = new System.Drawing.Size(97, 21);
            this.cboNumConcepts.TabIndex = 2;
            this.cboNumConcepts.SelectedIndexChanged += new System.EventHandler(this.cboNumConcepts_SelectedIndexChanged);
            // 
            // imgNumConceptsTip
            // 
            this.imgNumConceptsTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgNumConceptsTip.Image = Resources.info_24;
            this.imgNumConceptsTip.Location = new System.Drawing.Point(231, 37);
            this.imgNumConceptsTip.Name = "imgNumConceptsTip";
            this.imgNumConceptsTip.Size = new System.Drawing.Size(24, 24);
            this.imgNumConceptsTip.TabIndex = 6;
            this.imgNumConceptsTip.TabStop = false;
            this.imgNumConceptsTip.Click += new System.EventHandler(this.imgNumConceptsTip_Click);
            // 
            // fpProhib
            // 
            this.fpProhib.AccessibleDescription = "fpProhib, Sheet1, Row 0, Column 0, ";
            this.fpProhib.AllowUserZoom = false;
            this.fpProhib.CellNoteIndicatorVisible = false;
            this.fpProhib.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpProhib.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpProhib.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpProhib.Location = new System.Drawing.Point(16, 64);
            this.fpProhib.Name = "fpProhib";
            this.fpProhib.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpProhib.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpProhib_Sheet});
            this.fpProhib.Size = new System.Drawing.Size(497, 369);
            this.fpProhib.TabIndex = 3;
            this.fpProhib.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.fpProhib_TextTipFetch);
            // 
            // fpProhib_Sheet
            // 
            this.fpProhib_Sheet.Reset();
            this.fpProhib_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpProhib_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpProhib_Sheet.AllowNoteEdit = false;
            this.fpProhib_Sheet.AutoCalculation = false;
            this.fpProhib_Sheet.AutoGenerateColumns = false;
            this.fpProhib_Sheet.AutoSortFrozenRows = false;
            this.fpProhib_Sheet.AutoSortTrailingFrozenRows = false;
            this.fpProhib_Sheet.AutoUpdateNotes = false;
            this.fpProhib_Sheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            this.fpProhib_Sheet.DataAutoCellTypes = false;
            this.fpProhib_Sheet.DataAutoHeadings = false;
            this.fpProhib_Sheet.DataAutoSizeColumns = false;
            this.fpProhib_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // dlgEditProhibition
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(530, 484);
            this.ControlBox = false;
            this.Controls.Add(this.fpProhib);
            this.Controls.Add(this.optWithinConcept);
            this.Controls.Add(this.optBetweenConcept);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboNumConcepts);
            this.Controls.Add(this.imgNumConceptsTip);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgEditProhibition";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Prohibition";
            this.Load += new System.EventHandler(this.dlgEditProhibition_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgEditProhibition_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.imgNumConceptsTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
	}
}
