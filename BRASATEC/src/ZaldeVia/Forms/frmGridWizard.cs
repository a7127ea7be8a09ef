/*
 * Runs a six-step dialog that builds a grid question and the label lists it uses. The constructor
 * copies the designer's per-step panels and labels into arrays indexed by step number. Load
 * creates three lists in the list manager, then shows the first step. Back and Next move
 * m_lWizardStep and repaint, and leaving the grid-size step resizes the label grids. Finish and
 * Preview call Save, which replaces m_oGridQuest with a new question built from the controls.
 * FormClosed removes the lists the result does not need: on OK only the dropdown list may go, on
 * any other result all three do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using ZalmeRex.Core;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using AldeTix.WinForms;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class frmGridWizard : Form, IJintControlProviderForm, IJintControlProvider
	{
		#region Wizard Steps
		
		/// <summary>
		/// Sizes the three step arrays below; PaintForm loops over this count and shows it in the
		/// title as "of 6".
		/// </summary>
		private const int m_lNumWizardSteps = 6;
		/// <summary>
		/// Step indices double as indexes into the step arrays and match the numeric suffix of the
		/// designer's _fraWizardStep_N and label fields.
		/// </summary>
		private const int m_lStartStep = 0;
		private const int m_lQuestDirectionStep = 1;
		private const int m_lGridSizeStep = 2;
		private const int m_lGridTypeStep = 3;
		private const int m_lGridLabelsStep = 4;
		private const int m_lFinishedStep = 5;

		/// <summary>
		/// Starts at 0. Only Back and Next change it, and neither checks bounds; PaintForm disables
		/// the buttons at either end so the value stays in 0..5.
		/// </summary>
		private int m_lWizardStep;
		/// <summary>
		/// Filled by the Initialize methods called from the constructor; PaintForm indexes all
		/// three arrays by step, so they must be filled before the first paint.
		/// </summary>
		private GroupBox[] fraWizardStep = new GroupBox[m_lNumWizardSteps];
		private Label[] lblWizardInstructions = new Label[m_lNumWizardSteps];
		private Label[] lblWizardStep = new Label[m_lNumWizardSteps];
		
		#endregion
		
		#region Win Form Designer Generated Code
		
		/// <summary>
		/// InitializeComponent must run before the three Initialize calls, because those copy
		/// designer fields that are null until it has run.
		/// </summary>
		public frmGridWizard(ILicenseManager licenseManager)
		{
			_licenseManager = licenseManager;
			InitializeComponent();
			
			// Step 1:  Initialize the Wizard step graphic labels
			InitializelblWizardStep();
			
			// Step 2:  Initialize the Wizard instructions labels
			InitializelblWizardInstructions();

			// Step 3:  Initialize the Wizard panels
			InitializefraWizardStep();
		}

	    /// <summary>
	    /// Must be set before the form loads, since Load reads its Name and VariableDir. Save
	    /// replaces this object with a new GridQuestion, so callers should read GridQuest after the
	    /// dialog returns rather than keep the instance they passed in.
	    /// </summary>
	    private BRASATEC.ZaldeVia.Classes.GridQuestion m_oGridQuest;

	    public BRASATEC.ZaldeVia.Classes.GridQuestion GridQuest
	    {
	        get { return m_oGridQuest; }
	        set { m_oGridQuest = value; }
	    }

	    /// <summary>
	    /// Must be set before Load, which adds the row, column and dropdown lists to it; FormClosed
	    /// removes some or all of them again.
	    /// </summary>
	    private BRASATEC.ZaldeVia.Classes.ListManager m_oListManager;

	    public BRASATEC.ZaldeVia.Classes.ListManager ListManager
	    {
	        get { return m_oListManager; }
	        set { m_oListManager = value; }
	    }

		/// <summary>
		/// Created once in CreateLists. FormClosed uses their names to remove them from the list
		/// manager and the name manager.
		/// </summary>
		private PredefinedList m_oColList;
		private PredefinedList m_oRowList;
		private PredefinedList m_oComboList;

	    public string HelpContextId { get; set; }
		
		//-------------------------------
		// SCREEN CONTROL EVENTS
		//-------------------------------		
		private void cboQuestDirection_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			// Index 0 is the "Rows" item. Both pictures sit at the same location, so exactly one
			// is made visible.
			if (cboQuestDirection.SelectedIndex == 0) //Vertical
			{
				picRowDirection.Visible = true;
				picColDirection.Visible = false;
			}
			else //Horizontal
			{
				picRowDirection.Visible = false;
				picColDirection.Visible = true;
			}
		}
		
		private void cmdBack_Click(System.Object sender, System.EventArgs e)
		{
			m_lWizardStep--;
			PaintForm();
		}
		
		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			// cmdCancel is also the form's CancelButton, so Escape takes this path too. FormClosed
			// then sees a non-OK result and removes all three lists.
			this.DialogResult = DialogResult.Cancel;
		}
		
		private void cmdFinish_Click(System.Object sender, System.EventArgs e)
		{
			if (!Verify())
			{
				return;
			}
			
			// The question is rebuilt before OK is returned, so the caller's GridQuest already
			// holds the result when ShowDialog comes back.
			Save();
			
			this.DialogResult = DialogResult.OK;
		}
		
		private void cmdNext_Click(System.Object sender, System.EventArgs e)
		{
			// Only leaving the grid-size step resizes the label grids, so the labels step shows
			// one row per grid row and per grid column.
			if (m_lWizardStep == m_lGridSizeStep)
			{
				RefreshLabelGrids();
			}
			
			m_lWizardStep++;
			PaintForm();
		}
		
		private void cmdPreview_Click(System.Object sender, System.EventArgs e)
		{
			// Holds the study's own list manager so the finally block can put it back after the
			// preview has used the wizard's lists.
			IListManager oTempListManager = null;
			
			try
			{
				if (!Verify())
				{
					return;
				}
				
				Save();
				// The preview works on a clone of the study with a clone of the new question
				// added, and the global list manager is swapped so the preview can resolve the
				// wizard's row, column and dropdown list names.
				Study oStudyClone = GlobalVariablesSingleton.Study.GetPreviewClone();
				oStudyClone.QuestionManager.Add(m_oGridQuest.Clone());
				
				oTempListManager = GlobalVariablesSingleton.Study.ListManager;
				GlobalVariablesSingleton.Study.ListManager = m_oListManager;
				
				PreviewManager oPM = new PreviewManager(_licenseManager);
				oPM.PreviewStudy(oStudyClone, EPreviewType.Enum.QUESTION, 0);
			}
			catch (System.Exception oException)
			{
				// Any failure in Save or the preview is reported here and the dialog stays open.
				MessageBox.Show("The following preview error occurred:\n\n" + oException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				// Null means the swap never happened, for example when Save threw, so there is
				// nothing to restore.
				if (oTempListManager != null)
				{
					GlobalVariablesSingleton.Study.ListManager = oTempListManager;
				}
			}
		}

		//-------------------------------
		// FORM CONTROL EVENTS
		//-------------------------------
		private void frmGridWizard_Load(System.Object sender, System.EventArgs e)
		{            
		    HelpContextId = "HID_WEB_GRID_INTRO";
			
			CreateLists();
			
			// ROWS selects "Rows"; any other direction selects "Columns". Setting SelectedIndex
			// raises SelectedIndexChanged, which shows the matching picture.
			if (m_oGridQuest.VariableDir == EGridDirection.Enum.ROWS)
			{
				cboQuestDirection.SelectedIndex = 0;
			}
			else
			{
				cboQuestDirection.SelectedIndex = 1;
			}
			
			cboGridType.SelectedIndex = 0;
			
			// The spinners start at 1, so each grid starts with one row and only its first cell is
			// labelled here; RefreshLabelGrids labels any rows added later.
			fpRowLabels.RowCount = (int) ctrlNumRows.Value;
			fpRowLabels[0, 0].Value = "Row 1";
			
			fpColLabels.RowCount = (int) ctrlNumCols.Value;
			fpColLabels[0, 0].Value = "Column 1";

			PaintForm();
		}
		
		private void frmGridWizard_FormClosed(object sender, FormClosedEventArgs e)
		{
			NameManager oNameManager = (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			
			if (this.DialogResult == DialogResult.OK)
			{
				// On OK the row and column lists stay in use; the dropdown list is kept only for
				// index 2 ("Dropdowns"), the one type whose variable Save points at it.
				if (cboGridType.SelectedIndex != 2) //Dropdown
				{
					// no one wants to see my evil dropdown list
					m_oListManager.RemoveByName(m_oComboList.Name);
					oNameManager.RemoveName(m_oComboList.Name);
				}
			}
			else
			{
				// Any result other than OK removes all three lists and their names, leaving the
				// list manager and name manager as they were before the wizard opened.
				m_oListManager.RemoveByName(m_oRowList.Name);
				oNameManager.RemoveName(m_oRowList.Name);
				
				m_oListManager.RemoveByName(m_oColList.Name);
				oNameManager.RemoveName(m_oColList.Name);
				
				m_oListManager.RemoveByName(m_oComboList.Name);
				oNameManager.RemoveName(m_oComboList.Name);
			}
		}
		
		private void frmGridWizard_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            // Marks the event handled after showing the topic set in Load.
            Windows.Application.HelpProvider.ShowHelpTopic( HelpContextId );
			hlpevent.Handled = true;
		}
		
		
		private void CreateLists()
		{
			ListItem oListItem = null;
			
			string strListRowSuffix = "RowList";
			string strListColSuffix = "ColList";
			string strListComboSuffix = "DropdownList";
			
			string strShortName = "";
			string strListName;
			
			// Truncates the question name so that name plus suffix fits in 24 characters.
			// "RowList" has 7 characters, so at most 17 are kept: a 20-character name is cut to
			// 17, giving a 24-character list name. "DropdownList" leaves room for only 12.
			if ((24 - strListRowSuffix.Length) >= m_oGridQuest.Name.Length)
			{
				strShortName = m_oGridQuest.Name;
			}
			else
			{
				strShortName = m_oGridQuest.Name.Substring(0, (24 - strListRowSuffix.Length));
			}
			strListName = strShortName + strListRowSuffix;
			m_oRowList = GetNewList(strListName);
			
			if ((24 - strListColSuffix.Length) >= m_oGridQuest.Name.Length)
			{
				strShortName = m_oGridQuest.Name;
			}
			else
			{
				strShortName = m_oGridQuest.Name.Substring(0, (24 - strListColSuffix.Length));
			}
			strListName = strShortName + strListColSuffix;
			m_oColList = GetNewList(strListName);
			
			if ((24 - strListComboSuffix.Length) >= m_oGridQuest.Name.Length)
			{
				strShortName = m_oGridQuest.Name;
			}
			else
			{
				strShortName = m_oGridQuest.Name.Substring(0, (24 - strListComboSuffix.Length));
			}
			strListName = strShortName + strListComboSuffix;
			m_oComboList = GetNewList(strListName);
			
			//enter a couple dummy options into the list
			for (int lIndex = 1; lIndex <= 2; lIndex++)
			{
				// Gives the dropdown list two items, "Option 1" and "Option 2", so a dropdown grid
				// has options to show.
				oListItem = new ListItem();
				oListItem.DisplayText = "Option " + lIndex;
				m_oComboList.Add(oListItem);
			}
		}
		
		//Create new list with given name and add to list manager
		private PredefinedList GetNewList(string strName)
		{
			string strMangledName = "";
		
			NameManager oNameManager = (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			
			PredefinedList oList = new PredefinedList();
			string strListName = "";
			// The name manager returns the final list name through strListName. That value, not
			// strName, becomes the list's name, so later removals by name match what was
			// registered.
			oNameManager.AddMangleIfVerified(strName, ENameType.Enum.LIST, ref strMangledName, ref strListName);
			oList.Name = strListName;
			
			m_oListManager.Add(oList);
			
			return oList;
		}
		
		//-------------------------------
		// MAIN CODE
		//-------------------------------		
		
		//Paint form based upon the current wizard step.
		private void PaintForm()
		{
			int lNumLoops = 0;
			int lNumRows = 0;
			int lNumCols = 0;
			string strGridTypeName = "";
			
			// Steps are zero-based internally, so step 2 shows as "Step 3 of 6".
			this.Text = "Grid Wizard - Step " + (m_lWizardStep + 1) + " of " + m_lNumWizardSteps;
			
			//Enable current wizard step
			for (int lIndex = 0; lIndex < m_lNumWizardSteps; lIndex++)
			{
				// Only the current step's panel is visible and only its side label is bold; every
				// other step is reset, so a step left by Back or Next does not stay highlighted.
				if (lIndex == m_lWizardStep)
				{
					lblWizardStep[lIndex].Font = new Font(lblWizardStep[lIndex].Font, FontStyle.Bold);
					fraWizardStep[lIndex].Visible = true;
				}
				else
				{
					lblWizardStep[lIndex].Font = new Font(lblWizardStep[lIndex].Font, FontStyle.Regular);
					fraWizardStep[lIndex].Visible = false;
				}
			}					
			
			//On the last step, create summary message
			if (m_lWizardStep == m_lFinishedStep)
			{
				// With Columns the spinner values swap roles for counting. For example, 3 rows and
				// 4 columns with Columns gives lNumRows 4 and lNumCols 3.
				if (cboQuestDirection.SelectedIndex == 0) //Vertical
				{
					lNumRows = (int) ctrlNumRows.Value;
					lNumCols = (int) ctrlNumCols.Value;
				}
				else //Horizontal
				{
					lNumRows = (int) ctrlNumCols.Value;
					lNumCols = (int) ctrlNumRows.Value;
				}
				
				// Radio and check grids count one data field per variable line; the other types
				// count one per cell. For 3 rows by 4 columns with Rows, radio gives 3 fields and
				// dropdown gives 12.
				switch (cboGridType.SelectedIndex)
				{
					case 0: //RADIO
						strGridTypeName = "Radio Button";
						lNumLoops = lNumRows;
						break;
					case 1: //CHECK
						strGridTypeName = "Check Box";
						lNumLoops = lNumRows;
						break;
					case 2: //DROPDOWN
						strGridTypeName = "Dropdown";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 3: //NONE-NUMERIC
						strGridTypeName = "Numeric Input";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 4: //NONE-OPENEND SINGLE-LINE
						strGridTypeName = "Fixed Entry Open-end";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 5: //NONE-OPENEND MULTI-LINE
						strGridTypeName = "Free Entry Open-end";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 6: //CONSTANT SUM
						strGridTypeName = "Constant Sum (Numeric Input)";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 7: //RANKING-NUMERIC
						strGridTypeName = "Ranking (Numeric Input)";
						lNumLoops = lNumRows * lNumCols;
						break;
					case 8: //RANKING-COMBO
						strGridTypeName = "Ranking (Dropdown)";
						lNumLoops = lNumRows * lNumCols;
						break;
				}
				
				
				// The size shown here uses the raw spinner values, not the swapped counts.
				lblWizardInstructions[m_lWizardStep].Text = "You have completed a basic " + 
															ctrlNumRows.Value + 
															" by " + ctrlNumCols.Value + " " + 
															strGridTypeName + 
															" Grid Question.  This will count against your license as " + 
															lNumLoops + " data field(s).  You may change any of these settings by clicking the \"< Back\" button." +
															"\n\nIf you like the current grid question settings, then click the \"Finish\" button.";
			}
			
			// These two lines keep Next and Back from moving the step past either end.
			cmdNext.Enabled = (m_lWizardStep < m_lNumWizardSteps - 1);
			cmdBack.Enabled = (m_lWizardStep > 0);
		}


		//Refresh grid so that they have enough cells in them to hold new questions
		private void RefreshLabelGrids()
		{
			// Growing adds rows with default labels only from the old count up, so labels the user
			// already edited are kept. For example, 2 rows raised to 4 adds "Row 3" and "Row 4".
			// Shrinking drops rows from the end.
			int lNumRows = (int) ctrlNumRows.Value;
			int lNumCols = (int) ctrlNumCols.Value;
			
			//Check if we need to make more
			if (lNumRows > fpRowLabels.RowCount)
			{
				int lOldRowCount = fpRowLabels.RowCount;
				fpRowLabels.RowCount = lNumRows;
				
				for (int lIndex = lOldRowCount; lIndex < lNumRows; lIndex++)
				{
					fpRowLabels[0, lIndex].Value = ("Row " + (lIndex + 1));
				}
			}
			//Check if we need to delete some
			else if (lNumRows < fpRowLabels.RowCount)
			{
				fpRowLabels.RowCount = lNumRows;
			}
			
			//Check if we need to make more
			if (lNumCols > fpColLabels.RowCount)
			{
				int lOldColCount = fpColLabels.RowCount;
				fpColLabels.RowCount = lNumCols;
				
				for (int lIndex = lOldColCount; lIndex < lNumCols; lIndex++)
				{
					fpColLabels[0, lIndex].Value = ("Column " + (lIndex + 1));
				}
			}
			//Check if we need to delete some
			else if (lNumCols < fpColLabels.RowCount)
			{
				fpColLabels.RowCount = lNumCols;
			}
		}
		
		//Save GUI settings to the field object
		private void Save()
		{
			// The label grids have a single column, so every label is read from column 0.
			const int COL_TEXT = 0;
			
			int lNumLoops = 0;
			ListItem oListItem = null;
			IGridVariable oGridVariable = null;
			
			//Refresh label grids b/c user might have had the chance to go forward, back, forward again if using the next button
			if (m_lWizardStep == m_lGridSizeStep)
			{
				// Finish or Preview pressed on the grid-size step would otherwise save label grids
				// whose counts were not yet refreshed.
				RefreshLabelGrids();
			}
			
			//Save the current name
			string strName = m_oGridQuest.Name;

			//Create a new Grid
			m_oGridQuest = new GridQuestion();

			//Set the name
			m_oGridQuest.Name = strName;

			//4+5. Create the rows and columns
			if (cboQuestDirection.SelectedIndex == 0) //Vertical
			{
				// lNumLoops is the number of variables to create: one per row for Rows, one per
				// column for Columns.
				m_oGridQuest.VariableDir = EGridDirection.Enum.ROWS;
				lNumLoops = (int) ctrlNumRows.Value;
			}
			else
			{
				m_oGridQuest.VariableDir = EGridDirection.Enum.COLS;
				lNumLoops = (int) ctrlNumCols.Value;
			}

			//6. Create question header
			m_oGridQuest.Header1Text.Text = txtQuestionHeader.Text;

			//7. Create row and column labels
			m_oRowList.RemoveAll();
			// The row list is emptied before it is refilled, so repeated Previews and a final
			// Finish do not pile up duplicate items in the same list.
			int lStart;
			for (lStart = 0; lStart < fpRowLabels.RowCount; lStart++)
			{
				oListItem = new ListItem();
				oListItem.DisplayText = fpRowLabels.GetCellValue(lStart, COL_TEXT, true);
				m_oRowList.Add(oListItem);
			}
			
			// The question refers to its lists by name, and the names come from the lists created
			// at Load.
			m_oGridQuest.RowListName = m_oRowList.Name;

			m_oColList.RemoveAll();
			for (lStart = 0; lStart < fpColLabels.RowCount; lStart++)
			{
				oListItem = new ListItem();
				oListItem.DisplayText = fpColLabels.GetCellValue(lStart, COL_TEXT, true);
				m_oColList.Add(oListItem);
			}
			
			m_oGridQuest.ColListName = m_oColList.Name;

			//9. Create grid element
			int lIndex = cboGridType.SelectedIndex;
			// The case numbers follow the order of the designer's cboGridType items, and
			// PaintForm's summary switch uses the same order.
			switch (lIndex)
			{
				case 0: //RADIO
					oGridVariable = new GridVariableSelect();
					((GridVariableSelect) oGridVariable).SelectType = ESelectQuestionType.Enum.RADIO;
					break;
				case 1: //CHECK
					oGridVariable = new GridVariableSelect();
					((GridVariableSelect) oGridVariable).SelectType = ESelectQuestionType.Enum.CHECK;
					break;
				case 2: //DROPDOWN
					oGridVariable = new GridVariableSelect();
					((GridVariableSelect) oGridVariable).SelectType = ESelectQuestionType.Enum.COMBO;
					((GridVariableSelect) oGridVariable).ComboList = m_oComboList.Name;
					break;
				case 3: //NONE-NUMERIC
					oGridVariable = new GridVariableNumeric();
					break;
				case 4: //NONE-OPENEND SINGLE-LINE
					oGridVariable = new GridVariableOpenEnd();
					((GridVariableOpenEnd) oGridVariable).MultiLine = false;
					break;
				case 5: //NONE-OPENEND MULTI-LINE
					oGridVariable = new GridVariableOpenEnd();
					((GridVariableOpenEnd) oGridVariable).MultiLine = true;
					break;
				case 6: //CONSTANT SUM
					oGridVariable = new GridVariableConstantSum();
					break;
				case 7: //RANKING-NUMERIC
					oGridVariable = new GridVariableRanking();
					((GridVariableRanking) oGridVariable).RankType = ERankingType.Enum.NUMERIC;
					break;
				case 8: //RANKING-COMBO
					oGridVariable = new GridVariableRanking();
					((GridVariableRanking) oGridVariable).RankType = ERankingType.Enum.COMBO;
					break;
			}

			//Populate the grid with the variables
			for (int lRow = 0; lRow < lNumLoops; lRow++)
			{
				// Each variable line gets its own clone of the prototype, so the lines do not
				// share one object. For example, 3 rows with Rows gives 3 clones.
				m_oGridQuest.Variables.Add(oGridVariable.Clone());
			}
		}
		
		//Verify entered information
		private bool Verify()
		{
			return true;
		}

        /// <summary>
        /// Yields the form and the five buttons on every step, plus the input controls of the
        /// current step only. The start and finish steps add nothing, and the labels step exposes
        /// only the header text box.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormGridWizard");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
            yield return new JintWinFormsButton(cmdBack, "ButtonBack");
            yield return new JintWinFormsButton(cmdNext, "ButtonNext");
            yield return new JintWinFormsButton(cmdFinish, "ButtonFinish");

            switch (m_lWizardStep)
            {
                case m_lQuestDirectionStep:
                    yield return new JintWinFormsComboBox(cboQuestDirection, "ComboboxDirection");
                    break;
                case m_lGridSizeStep:
                    yield return new JintWinFormsNumericUpDown(ctrlNumRows, "NumericRows");
                    yield return new JintWinFormsNumericUpDown(ctrlNumCols, "NumericColumns");
                    break;
                case m_lGridTypeStep:
                    yield return new JintWinFormsComboBox(cboGridType, "ComboboxGridType");
                    break;
                case m_lGridLabelsStep:
                    yield return new JintWinFormsTextBox(txtQuestionHeader, "TextboxQuestionHeader");
                    break;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the tooltip and the step labels
        /// created with it.
        /// </summary>
        protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		
		private IContainer components;
		private ToolTip ToolTipMain;
		private Label _lblWizardInstructions_5;
		private GroupBox _fraWizardStep_5;
		private TextBox txtQuestionHeader;
		private Label lblRowLabels;
		private Label lblQuestionHeader;
		private Label lblColLabels;
		private Label _lblWizardInstructions_4;
		private GroupBox _fraWizardStep_4;
		private Label _lblWizardInstructions_3;
		private GroupBox _fraWizardStep_3;
		private Label _lblWizardInstructions_2;
		private GroupBox _fraWizardStep_2;
		private PictureBox picColDirection;
		private Label _lblWizardInstructions_1;
		private GroupBox _fraWizardStep_1;
		private Label _lblWizardInstructions_0;
		private GroupBox _fraWizardStep_0;
		private PictureBox imgWizardSteps;
		private GroupBox fraWizard;
		private DataGridView fpRowLabels;
		private Button cmdPreview;
		private Button cmdCancel;
		private Button cmdFinish;
		private Button cmdNext;
		private Button cmdBack;
		private DataGridView fpColLabels;
		private ComboBox cboGridType;
		private Label lblGridType;
		private Label lblNumCols;
		private Label lblNumRows;
		private PictureBox picRowDirection;
		private ComboBox cboQuestDirection;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private NumericUpDown ctrlNumCols;
		private NumericUpDown ctrlNumRows;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
	    private readonly ILicenseManager _licenseManager;
		
		#region Main
		
		private TransparentLabel _lblWizardStep_5;
		private TransparentLabel _lblWizardStep_4;
		private TransparentLabel _lblWizardStep_3;
		private TransparentLabel _lblWizardStep_1;
		private TransparentLabel _lblWizardStep_2;
		private TransparentLabel _lblWizardStep_0;
		
		#endregion
	    
		#endregion
		/// <summary>
		/// Places each designer field at the array slot equal to its suffix; the order of the
		/// assignments has no effect.
		/// </summary>
		private void InitializelblWizardStep() {
			lblWizardStep[1] = _lblWizardStep_1;
			lblWizardStep[5] = _lblWizardStep_5;
			lblWizardStep[4] = _lblWizardStep_4;
			lblWizardStep[0] = _lblWizardStep_0;
			lblWizardStep[2] = _lblWizardStep_2;
			lblWizardStep[3] = _lblWizardStep_3;
		}
		private void InitializelblWizardInstructions() {
			lblWizardInstructions[5] = _lblWizardInstructions_5;
			lblWizardInstructions[4] = _lblWizardInstructions_4;
			lblWizardInstructions[3] = _lblWizardInstructions_3;
			lblWizardInstructions[2] = _lblWizardInstructions_2;
			lblWizardInstructions[1] = _lblWizardInstructions_1;
			lblWizardInstructions[0] = _lblWizardInstructions_0;
		}
		private void InitializefraWizardStep() {
			fraWizardStep[5] = _fraWizardStep_5;
			fraWizardStep[4] = _fraWizardStep_4;
			fraWizardStep[3] = _fraWizardStep_3;
			fraWizardStep[2] = _fraWizardStep_2;
			fraWizardStep[1] = _fraWizardStep_1;
			fraWizardStep[0] = _fraWizardStep_0;
		}

        /// <summary>
        /// Explicit interface members forward to the Form methods of the same name.
        /// </summary>
        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(System.Windows.Forms.IWin32Window parent)
        {
            return this.ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, which the designer sets to "frmGridWizard".
        /// </summary>
        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
        {
            get { return this.Name; }
        }
    }
}
