/*
 * Shows a dialog for editing a prohibition as a grid with one row per attribute and one column per
 * concept. Each cell is a drop-down of that attribute's levels plus a leading blank entry.
 * Initialize must be called before the form is shown: it loads the prohibition into the grid. The
 * radio buttons and the count combo then grow or shrink the column count through SetNumConcepts.
 * On OK, Verify checks the grid and Save writes it back into the same Prohibition object, which
 * the caller reads through the property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	[ExcludeFromCodeCoverage]
	public class EditProhibitionForm : Form
	{
		public EditProhibitionForm()
		{
			InitializeComponent();
		}

		#region Properties

		public Prohibition Prohibition { get; private set; }

		#endregion

		/// <summary>
		/// The combo is filled with counts 2 through maxConcepts, so a count N sits at index N - 2.
		/// For example, with maxConcepts 4 the items are "2 Concepts", "3 Concepts" and "4
		/// Concepts", and a three-concept prohibition selects index 1.
		/// </summary>
		public void Initialize(Prohibition prohibition, AttributeManager attributeManager, int maxConcepts, string helpContextId)
		{
			Prohibition = prohibition;
			_attributeManager = attributeManager;
			_maxConcepts = maxConcepts;

			_helpContextId = helpContextId;

			try
			{
				// Setting Checked and SelectedIndex below raises the change handlers, which would
				// call SetNumConcepts against a half-built grid; the flag makes them return early
				// until the finally block clears it.
				_suppressEvents = true;

				for (var conceptIndex = 2; conceptIndex <= _maxConcepts; ++conceptIndex)
				{
					_conceptCountComboBox.Items.Add(conceptIndex + " Concepts");
				}

				var numConcepts = Prohibition.ConceptCount;
				if (numConcepts <= 1)
				{
					if (_conceptCountComboBox.Items.Count > 0)
					{
						_conceptCountComboBox.SelectedIndex = 0;
					}

					_withinConceptRadioButton.Checked = true;
					_conceptCountComboBox.Enabled = false;
					// A prohibition with no concepts is still shown as one within-concept column.
					numConcepts = numConcepts == 0 ? 1 : numConcepts;
				}
				else
				{
					_betweenConceptRadioButton.Checked = true;
					_conceptCountComboBox.SelectedIndex = numConcepts - 2;
				}

				_prohibitionsSpread_Sheet1.Columns.Clear();
				_prohibitionsSpread_Sheet1.ColumnCount = numConcepts;

				for (var conceptIndex = 0; conceptIndex < numConcepts; ++conceptIndex)
				{
					_prohibitionsSpread_Sheet1.Columns[conceptIndex].CellType = new ComboBoxCellType();
				}

				// Row i of the sheet stands for attribute i of the manager; the tooltip and Save
				// rely on this mapping.
				_prohibitionsSpread_Sheet1.RowCount = _attributeManager.Count;

				for (var conceptIndex = 0; conceptIndex < numConcepts; conceptIndex++)
				{
					InitializeConcept(conceptIndex);
				}

				if (_maxConcepts < 2)
				{
					_withinConceptRadioButton.Visible = false;
					_betweenConceptRadioButton.Visible = false;
					_conceptCountComboBox.Visible = false;
					_conceptCountPictureBox.Visible = false;
				}

				// Entries are read consecutively, AttributeCount of them per concept, concept by
				// concept, which matches the column-major order Save writes them in. Each entry's
				// first item picks the row and its second item is a level index, stored plus one
				// because cell value 0 is the blank entry.
				var numAttributes = prohibition.AttributeCount;
				for (int conceptIndex = 0, attributeNumber = 0; conceptIndex < numConcepts; conceptIndex++)
				{
					for (var attributeIndex = 0; attributeIndex < numAttributes; attributeIndex++)
					{
						_prohibitionsSpread_Sheet1.SetValue(prohibition[attributeNumber].Item1, conceptIndex, prohibition[attributeNumber].Item2 + 1);
						attributeNumber++;
					}
				}

				_prohibitionsSpread.TextTipDelay = 0;
				_prohibitionsSpread.TextTipPolicy = TextTipPolicy.Fixed;

				RepaintGrid();
			}
			finally
			{
				_suppressEvents = false;
			}
		}

		#region Event handlers

		private void EditProhibitionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_helpContextId);
			// Marking the event handled stops the help request from being passed on to parent
			// controls.
			hlpevent.Handled = true;
		}

		private void WithinConceptRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (_suppressEvents || !_withinConceptRadioButton.Checked)
			{
				return;
			}
			_conceptCountComboBox.Enabled = false;
			SetNumConcepts(1);
		}

		private void BetweenConceptRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (_suppressEvents || !_betweenConceptRadioButton.Checked)
			{
				return;
			}

			_conceptCountComboBox.Enabled = true;
			// Re-reading the combo index restores whatever between-concept count was last chosen,
			// for example index 1 gives three concepts.
			SetNumConcepts(_conceptCountComboBox.SelectedIndex + 2);
		}

		private void ConceptCountComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_suppressEvents)
			{
				return;
			}
			SetNumConcepts(_conceptCountComboBox.SelectedIndex + 2);
		}

		private void ConceptCountPictureBox_Click(object sender, EventArgs e)
		{
			var message = "You may have a between-concept prohibition involving up to the number of concepts defined in the study.";
			LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information);
		}

		private void ProhibitionsSpread_TextTipFetch(object sender, TextTipFetchEventArgs e)
		{
			e.ShowTip = true;
			// The row index doubles as the attribute index because rows were created one per
			// attribute.
			e.TipText = "Attribute: " + _attributeManager[e.Row].DisplayText;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// The dialog stays open when Verify rejects the grid. Prohibition is only rewritten
			// after it passes, and DialogResult OK is set only after Save.
			if (!Verify())
				return;

			Save();

			DialogResult = DialogResult.OK;
			Close();
		}

		#endregion

		private AttributeManager _attributeManager;
		private int _maxConcepts;
		private string _helpContextId;
		/// <summary>
		/// True only while Initialize runs; checked by the three selection handlers.
		/// </summary>
		private bool _suppressEvents;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
			this._withinConceptRadioButton = new System.Windows.Forms.RadioButton();
			this._betweenConceptRadioButton = new System.Windows.Forms.RadioButton();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._conceptCountComboBox = new System.Windows.Forms.ComboBox();
			this._conceptCountPictureBox = new System.Windows.Forms.PictureBox();
			this._prohibitionsSpread = new FarPoint.Win.Spread.FpSpread();
			this._prohibitionsSpread_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this._conceptCountPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._prohibitionsSpread)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._prohibitionsSpread_Sheet1)).BeginInit();
			this._tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _withinConceptRadioButton
			// 
			this._withinConceptRadioButton.AutoSize = true;
			this._withinConceptRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._withinConceptRadioButton.Location = new System.Drawing.Point(3, 3);
			this._withinConceptRadioButton.Name = "_withinConceptRadioButton";
			this._withinConceptRadioButton.Size = new System.Drawing.Size(110, 17);
			this._withinConceptRadioButton.TabIndex = 0;
			this._withinConceptRadioButton.TabStop = true;
			this._withinConceptRadioButton.Text = "Within-Concept";
			this._withinConceptRadioButton.UseVisualStyleBackColor = true;
			this._withinConceptRadioButton.CheckedChanged += new System.EventHandler(this.WithinConceptRadioButton_CheckedChanged);
			// 
			// _betweenConceptRadioButton
			// 
			this._betweenConceptRadioButton.AutoSize = true;
			this._betweenConceptRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._betweenConceptRadioButton.Location = new System.Drawing.Point(3, 26);
			this._betweenConceptRadioButton.Name = "_betweenConceptRadioButton";
			this._betweenConceptRadioButton.Size = new System.Drawing.Size(110, 24);
			this._betweenConceptRadioButton.TabIndex = 1;
			this._betweenConceptRadioButton.TabStop = true;
			this._betweenConceptRadioButton.Text = "Between-Concept";
			this._betweenConceptRadioButton.UseVisualStyleBackColor = true;
			this._betweenConceptRadioButton.CheckedChanged += new System.EventHandler(this.BetweenConceptRadioButton_CheckedChanged);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(475, 346);
			this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(89, 25);
			this._cancelButton.TabIndex = 5;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// _okButton
			// 
			this._okButton.Location = new System.Drawing.Point(380, 346);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(89, 25);
			this._okButton.TabIndex = 4;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// _conceptCountComboBox
			// 
			this._conceptCountComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._conceptCountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._conceptCountComboBox.Location = new System.Drawing.Point(119, 28);
			this._conceptCountComboBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._conceptCountComboBox.Name = "_conceptCountComboBox";
			this._conceptCountComboBox.Size = new System.Drawing.Size(97, 21);
			this._conceptCountComboBox.TabIndex = 2;
			this._conceptCountComboBox.SelectedIndexChanged += new System.EventHandler(this.ConceptCountComboBox_SelectedIndexChanged);
			// 
			// _conceptCountPictureBox
			// 
			this._conceptCountPictureBox.Image = global::LighthouseStudio.Core.Properties.Resources.info_24;
			this._conceptCountPictureBox.Location = new System.Drawing.Point(222, 26);
			this._conceptCountPictureBox.Name = "_conceptCountPictureBox";
			this._conceptCountPictureBox.Size = new System.Drawing.Size(24, 24);
			this._conceptCountPictureBox.TabIndex = 6;
			this._conceptCountPictureBox.TabStop = false;
			this._conceptCountPictureBox.Click += new System.EventHandler(this.ConceptCountPictureBox_Click);
			// 
			// _prohibitionsSpread
			// 
			this._prohibitionsSpread.AccessibleDescription = "fpProhib, Sheet1, Row 0, Column 0, ";
			this._prohibitionsSpread.AllowUserZoom = false;
			this._prohibitionsSpread.CellNoteIndicatorVisible = false;
			this._prohibitionsSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
			this._tableLayoutPanel.SetColumnSpan(this._prohibitionsSpread, 6);
			this._prohibitionsSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this._prohibitionsSpread.Dock = System.Windows.Forms.DockStyle.Fill;
			this._prohibitionsSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this._prohibitionsSpread.Location = new System.Drawing.Point(3, 56);
			this._prohibitionsSpread.Name = "_prohibitionsSpread";
			this._prohibitionsSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this._prohibitionsSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
			this._prohibitionsSpread_Sheet1});
			this._prohibitionsSpread.Size = new System.Drawing.Size(568, 284);
			this._prohibitionsSpread.TabIndex = 3;
			this._prohibitionsSpread.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.ProhibitionsSpread_TextTipFetch);
			// 
			// _prohibitionsSpread_Sheet1
			// 
			this._prohibitionsSpread_Sheet1.Reset();
			this._prohibitionsSpread_Sheet1.SheetName = "Sheet1";
			// Formulas and custom names must be loaded with R1C1 reference style
			this._prohibitionsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this._prohibitionsSpread_Sheet1.AllowNoteEdit = false;
			this._prohibitionsSpread_Sheet1.AutoCalculation = false;
			this._prohibitionsSpread_Sheet1.AutoGenerateColumns = false;
			this._prohibitionsSpread_Sheet1.AutoSortFrozenRows = false;
			this._prohibitionsSpread_Sheet1.AutoSortTrailingFrozenRows = false;
			this._prohibitionsSpread_Sheet1.AutoUpdateNotes = false;
			this._prohibitionsSpread_Sheet1.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
			this._prohibitionsSpread_Sheet1.DataAutoCellTypes = false;
			this._prohibitionsSpread_Sheet1.DataAutoHeadings = false;
			this._prohibitionsSpread_Sheet1.DataAutoSizeColumns = false;
			this._prohibitionsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._tableLayoutPanel.ColumnCount = 6;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.Controls.Add(this._cancelButton, 5, 3);
			this._tableLayoutPanel.Controls.Add(this._conceptCountPictureBox, 2, 1);
			this._tableLayoutPanel.Controls.Add(this._conceptCountComboBox, 1, 1);
			this._tableLayoutPanel.Controls.Add(this._betweenConceptRadioButton, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._withinConceptRadioButton, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._prohibitionsSpread, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._okButton, 4, 3);
			this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 4;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.Size = new System.Drawing.Size(574, 374);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// EditProhibitionForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(584, 384);
			this.ControlBox = false;
			this.Controls.Add(this._tableLayoutPanel);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "EditProhibitionForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Edit Prohibition";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditProhibitionForm_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this._conceptCountPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._prohibitionsSpread)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._prohibitionsSpread_Sheet1)).EndInit();
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.RadioButton _withinConceptRadioButton;
		private System.Windows.Forms.RadioButton _betweenConceptRadioButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.ComboBox _conceptCountComboBox;
		private System.Windows.Forms.PictureBox _conceptCountPictureBox;
		private FarPoint.Win.Spread.FpSpread _prohibitionsSpread;
		private FarPoint.Win.Spread.SheetView _prohibitionsSpread_Sheet1;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

		#endregion

		/// <summary>
		/// Cell values are combo indexes, so a value of 1 or more means a level is chosen and 0
		/// means blank. The first pass compares every cell with column 0 of its row. For example, a
		/// row with values 2 and 0 across two concepts is rejected, while 2 and 3 or 0 and 0 pass.
		/// The second pass counts rows set in column 0, which after the first pass equals the rows
		/// set in every column.
		/// </summary>
		private bool Verify()
		{
			// Check each of the prohibition rows in the spreadsheet
			// ensure that each row is either fully specified or has only blanks
			// if partially specified - bring up dialog box and change the to the spreadsheet to the appropriate row.

			bool foundSpecifiedAttribute;

			for (var attributeIndex = 0; attributeIndex < _prohibitionsSpread_Sheet1.RowCount; attributeIndex++)
			{

				foundSpecifiedAttribute = ((int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, 0].Value - 1 >= 0);
				for (var conceptIndex = 0; conceptIndex < _prohibitionsSpread_Sheet1.ColumnCount; conceptIndex++)
				{
					if (((int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].Value - 1 >= 0) !=
					    foundSpecifiedAttribute)
					{
						_prohibitionsSpread_Sheet1.ClearSelection();
						_prohibitionsSpread_Sheet1.SetActiveCell(attributeIndex, 0);
						_prohibitionsSpread_Sheet1.AddSelection(attributeIndex, 0, 1, _prohibitionsSpread_Sheet1.ColumnCount);
						LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Row {0} is partially specified.  All rows must be either fully specified or blank.", attributeIndex + 1), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
						return false;
					}
				}
			}

			// verify that a prohibition has been specified
			var numSpecifiedAttributes = 0;

			for (var attributeIndex = 0; attributeIndex < _prohibitionsSpread_Sheet1.RowCount; attributeIndex++)
			{
				if ((int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, 0].Value - 1 >= 0)
				{
					numSpecifiedAttributes++;
				}
			}

			// A within-concept prohibition needs at least two attributes, while a between-concept
			// one needs at least one.
			if (_withinConceptRadioButton.Checked)
			{
				if (numSpecifiedAttributes < 2)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("A within-concept prohibition must involve at least two attributes.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					return false;
				}
			}
			else
			{
				if (numSpecifiedAttributes < 1)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify a prohibition.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The old entries are removed first, then only non-blank cells are added, converting the
		/// combo index back to a level index. For example, a cell value of 3 in row 5 adds
		/// attribute 5 with level 2.
		/// </summary>
		private void Save()
		{
			Prohibition.Clear();
			for (var conceptIndex = 0; conceptIndex < _prohibitionsSpread_Sheet1.ColumnCount; conceptIndex++)
			{
				for (var attributeIndex = 0; attributeIndex < _prohibitionsSpread_Sheet1.RowCount; attributeIndex++)
				{
					if ((int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].Value - 1 >= 0)
					{
						Prohibition.Add(attributeIndex, (int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].Value - 1);
					}
				}
			}
		}

		#region Private methods

		/// <summary>
		/// Each cell gets its own ComboBoxCellType because the item list differs per attribute.
		/// EditorValue.Index makes the cell value the item position, so the leading empty string
		/// maps to 0. Every cell of the column is reset to that blank value. The active cell is
		/// saved and restored around the rebuild.
		/// </summary>
		private void InitializeConcept(int conceptIndex)
		{
			var activeRow = -1;
			var activeColumn = -1;

			if (_prohibitionsSpread_Sheet1.ActiveCell != null)
			{
				activeRow = _prohibitionsSpread_Sheet1.ActiveRowIndex;
				activeColumn = _prohibitionsSpread_Sheet1.ActiveColumnIndex;
			}

			_prohibitionsSpread_Sheet1.ColumnHeader.Cells[0, conceptIndex].Text = "Concept";

			for (var attributeIndex = 0; attributeIndex < _attributeManager.Count; attributeIndex++)
			{
				var comboBoxCellType = new ComboBoxCellType();

				var menuElements = new List<string> { "" };
				for (var attributeValueIndex = 0; attributeValueIndex < _attributeManager[attributeIndex].Count; attributeValueIndex++)
				{
					menuElements.Add(_attributeManager[attributeIndex][attributeValueIndex].GetInternalLabelOrDisplayText());
				}

				comboBoxCellType.EditorValue = EditorValue.Index;
				comboBoxCellType.Items = menuElements.ToArray();

				_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].CellType = comboBoxCellType;
				_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].VerticalAlignment = CellVerticalAlignment.Center;
				_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].Value = 0;
			}

			if (_prohibitionsSpread_Sheet1.ActiveCell != null)
			{
				_prohibitionsSpread_Sheet1.SetActiveCell(activeRow, activeColumn);
			}
		}

		/// <summary>
		/// When the count is unchanged neither branch runs, and only the column widths are
		/// recomputed.
		/// </summary>
		private void SetNumConcepts(int numConcepts)
		{
			var decreaseCheck = false;
			var numConceptsToAdd = 0;
			var numConceptsToDelete = false;

			// Cases: 
			//   Unchanged:				do nothing
			//   Increase:				add concepts
			//  Decrease w/o data:      delete concepts with no data in them
			//  Decrease w data:        ask, then clear the data and delete
			if (numConcepts < _prohibitionsSpread_Sheet1.ColumnCount)
			{
				// See if any concepts contain data between numConcepts and ColumnCount-1 (ie. the ones that would be removed)
				decreaseCheck = false;
				for (var columnIndex = numConcepts; columnIndex < _prohibitionsSpread_Sheet1.ColumnCount; columnIndex++)
					if (ConceptHasData(columnIndex))
					{
						decreaseCheck = true;
						break;
					}

				if (decreaseCheck)
				{
					// Answering No puts the radio button and combo back to the grid's current
					// column count, so the controls match the columns that remain. The grid itself
					// is left untouched.
					if (UserInteractionResult.No == LighthouseApplicationSingleton.Instance.DialogService.Present("Warning: Decreasing the number of concepts will delete ALL the data in the prohibition. If you would like to keep this data, click 'No' and make changes on the Advanced Prohibitions tab.\n\nAre you sure you want to continue and delete ALL the data in this prohibition?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning))
					{
						if (_prohibitionsSpread_Sheet1.ColumnCount >= 2)
							_betweenConceptRadioButton.Checked = true;
						_conceptCountComboBox.SelectedIndex = _prohibitionsSpread_Sheet1.ColumnCount - 2;
						return;
					}
					// Data is cleared only after the user confirms, and only when a column about
					// to be dropped holds a chosen level.
					ClearConceptData();
				}
				// Remove the concepts from the grid view
				_prohibitionsSpread_Sheet1.ColumnCount = numConcepts;
			}
			else
					if (numConcepts > _prohibitionsSpread_Sheet1.ColumnCount)
			{
				// Just add some new concepts to the grid
				numConceptsToAdd = _prohibitionsSpread_Sheet1.ColumnCount;
				numConceptsToDelete = true;
			}

			if (numConceptsToDelete)
			{
				_prohibitionsSpread_Sheet1.ColumnCount = numConcepts;
				for (var conceptIndex = numConceptsToAdd; conceptIndex < numConcepts; ++conceptIndex)
				{
					InitializeConcept(conceptIndex);
				}
			}

			RepaintGrid();
		}

		/// <summary>
		/// A column counts as having data if any row holds a combo index of 1 or more. The active
		/// cell is put back afterward.
		/// </summary>
		private bool ConceptHasData(int concept)
		{
			var tempRowIndex = _prohibitionsSpread_Sheet1.ActiveRowIndex;
			var tempColumnIndex = _prohibitionsSpread_Sheet1.ActiveColumnIndex;
			var hasData = false;

			for (var attributeIndex = 0; attributeIndex < _prohibitionsSpread_Sheet1.RowCount; attributeIndex++)
			{
				if ((int)_prohibitionsSpread_Sheet1.Cells[attributeIndex, concept].Value - 1 >= 0)
				{
					hasData = true;
					break;
				}
			}
			_prohibitionsSpread_Sheet1.SetActiveCell(tempRowIndex, tempColumnIndex);
			return hasData;
		}

		/// <summary>
		/// Setting cells to 0 selects the blank entry, which Verify, Save and ConceptHasData all
		/// treat as unspecified. Nothing is done when the sheet has no rows or no columns.
		/// </summary>
		private void ClearConceptData()
		{
			var activeRow = 0;
			var activeColumn = 0;
			if (_prohibitionsSpread_Sheet1.RowCount > 0 && _prohibitionsSpread_Sheet1.ColumnCount > 0)
			{
				activeRow = _prohibitionsSpread_Sheet1.ActiveRowIndex;
				activeColumn = _prohibitionsSpread_Sheet1.ActiveColumnIndex;

				for (var attributeIndex = 0; attributeIndex < _prohibitionsSpread_Sheet1.RowCount; attributeIndex++)
				{
					for (var conceptIndex = 0; conceptIndex < _prohibitionsSpread_Sheet1.ColumnCount - 1; conceptIndex++)
					{
						_prohibitionsSpread_Sheet1.Cells[attributeIndex, conceptIndex].Value = 0;
					}
				}

				_prohibitionsSpread_Sheet1.SetActiveCell(activeRow, activeColumn);
			}
		}

		private void RepaintGrid()
		{
			// The 70 pixels are taken off the control width before splitting the rest evenly, with
			// a floor of 70 per column. For example, a width of 568 with two columns gives (568 -
			// 70) / 2 = 249, while eight columns give 62, which is raised to 70.
			var columnWidth = (_prohibitionsSpread.Width - 70) / _prohibitionsSpread_Sheet1.ColumnCount;
			columnWidth = Math.Max(70, columnWidth);
			for (var conceptIndex = 0; conceptIndex < _prohibitionsSpread_Sheet1.ColumnCount; conceptIndex++)
				_prohibitionsSpread_Sheet1.Columns[conceptIndex].Width = columnWidth;
		}

		#endregion
	}
}
