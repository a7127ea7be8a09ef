/*
 * Shows an attribute model in three panes: a grid of attributes, a grid of the current attribute's
 * levels, and a list of interactions between pairs of attributes. Initialize must run before any
 * handler, since every handler reads _attributeModel. Cell edits are written straight into the
 * shared IAttributeModel and then announced as Prism events through the optional aggregator, while
 * bulk actions change the model and reload the grids from it. The _loading flag keeps the
 * CellValueChanged handlers from writing back into the model while the Load methods fill the
 * grids. Moving the current cell in the attribute grid reloads the levels grid for that row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Prism.Events;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core.Properties;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
	[ExcludeFromCodeCoverage]
	public partial class AttributeModelView : UserControl
	{
		/// <summary>
		/// Splitter distance saved when the interactions pane is collapsed; -1 means nothing saved
		/// yet, so restoring falls back to the height minus 150.
		/// </summary>
		private int _interactionsPos = -1;	// used with tsbtShowHideInteractions
		private IAttributeModel _attributeModel;
		/// <summary>
		/// Copied to a list so the Coding combo column can be rebuilt from it on every reload.
		/// </summary>
		private List<AttributeCodingMethod> _availableCodingMethods;
		private IEventAggregator _eventAggregator;
		/// <summary>
		/// True while a Load method fills a grid; both CellValueChanged handlers return at once
		/// while it is set.
		/// </summary>
		private bool _loading;
		/// <summary>
		/// Kept so a repeated Initialize can detach the previous Click handler before attaching a
		/// new one, instead of stacking both.
		/// </summary>
		private EventHandler _importLevelsHandler;

		[DefaultValue(true)]
		public bool ShowCodingMethods
		{
			get => colCoding.Visible;
			set => colCoding.Visible = value;
		}

		[DefaultValue(true)]
		public bool ShowRankOrders
		{
			get => colOrder.Visible;
			set => colOrder.Visible = value;
		}

		[DefaultValue(true)]
		public bool ShowInteractions
		{
			// The bottom panel of the outer splitter holds the interactions toolbar and list.
			get => !splitContainerAttInt.Panel2Collapsed;
			set => splitContainerAttInt.Panel2Collapsed = !value;
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			// Covers only the attribute grid; the levels grid is governed by the AllowLevel
			// properties.
			get => gridAttributes.ReadOnly;
			set => gridAttributes.ReadOnly = value;
		}

		[DefaultValue(true)]
		public bool AllowAttributeLabelEditing
		{
			// Column 0 is the label column in both grids; in the levels grid column 1 holds the
			// numeric value.
			get => !gridAttributes.Columns[0].ReadOnly;
			set => gridAttributes.Columns[0].ReadOnly = !value;
		}

		[DefaultValue(true)]
		public bool AllowLevelLabelEditing
		{
			get => !gridLevels.Columns[0].ReadOnly;
			set => gridLevels.Columns[0].ReadOnly = !value;
		}

		[DefaultValue(true)]
		public bool AllowLevelValueEditing
		{
			get => !gridLevels.Columns[1].ReadOnly;
			set => gridLevels.Columns[1].ReadOnly = !value;
		}

		public AttributeModelView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each change-all menu item is offered only if its method is in availablecodingmethods,
		/// and extra tasks are appended to the Other Tasks drop-down unless already there, so
		/// calling Initialize again adds no duplicates.
		/// </summary>
		public void Initialize(IAttributeModel modelinfo, IEnumerable<AttributeCodingMethod> availablecodingmethods, IEnumerable<ToolStripItem> colAdditionalTasks, EventHandler funcImportLevels, IEventAggregator eventAggregator)
		{
			_attributeModel = modelinfo;
			_availableCodingMethods = availablecodingmethods.ToList();
			menuChangeAllPartWorth.Available = availablecodingmethods.Contains(AttributeCodingMethod.PartWorth);
			menuChangeAllLinear.Available = availablecodingmethods.Contains(AttributeCodingMethod.Linear);
			menuChangeAllUserSpecified.Available = availablecodingmethods.Contains(AttributeCodingMethod.UserSpecified);
			menuChangeAllLogLinear.Available = availablecodingmethods.Contains(AttributeCodingMethod.LogLinear);
			menuChangeAllPiecewise.Available = availablecodingmethods.Contains(AttributeCodingMethod.Piecewise);
			menuChangeAllExcluded.Available = availablecodingmethods.Contains(AttributeCodingMethod.Excluded);

			if (colAdditionalTasks != null)
			{
				foreach (ToolStripItem additItem in colAdditionalTasks)
				{
					if (!tsbtOtherTasks.DropDownItems.Contains(additItem))
						tsbtOtherTasks.DropDownItems.Add(additItem);
				}
			}

			if (_importLevelsHandler != null)
				tsbtImportLevels.Click -= _importLevelsHandler;
			_importLevelsHandler = funcImportLevels;
			if (funcImportLevels != null)
			{
				tsbtImportLevels.Available = true;
				tsbtImportLevels.Click += funcImportLevels;
			}
			else
				tsbtImportLevels.Available = false;

			// Loading attributes also loads the levels of the current attribute row through
			// Attributes_CurrentCellChanged.
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator = eventAggregator;
		}

		/// <summary>
		/// Remembers the current row of each grid, reloads everything, then marks the label cell of
		/// the same row selected if it still exists; with row 3 current and only 2 attributes left,
		/// no row is reselected.
		/// </summary>
		public void RefreshDisplay(IAttributeModel modelinfo = null)	// in case one we started with no longer exists
		{
			if (modelinfo != null)
				_attributeModel = modelinfo;

			int attIndex = gridAttributes.CurrentCellAddress.Y;
			int levelIndex = gridLevels.CurrentCellAddress.Y;

			LoadAttributeInformation();
			LoadInteractionInformation();

			if (attIndex >= 0 && attIndex < gridAttributes.RowCount)
				gridAttributes[0, attIndex].Selected = true;
			if (levelIndex >= 0 && levelIndex < gridLevels.RowCount)
				gridLevels[0, levelIndex].Selected = true;
		}

		private void LoadAttributeInformation()
		{
			_loading = true;	// prevents heartbeat events from going nuts while we're loading

			// Both combo columns get their choices before the rows are filled, so each value
			// written below is among them: coding methods are limited to the available ones, rank
			// orders take every AttributeRankOrder value.
			DataGridViewComboBoxColumn codingMethodsCol = gridAttributes.Columns[1] as DataGridViewComboBoxColumn;
			BRASATEC.Forms.DataGridViewComboBoxHelper<AttributeCodingMethod>.CreateHelpers(ref codingMethodsCol, _availableCodingMethods);
			DataGridViewComboBoxColumn rankOrdersCol = gridAttributes.Columns[2] as DataGridViewComboBoxColumn;
			BRASATEC.Forms.DataGridViewComboBoxHelper<AttributeRankOrder>.CreateHelpers(ref rankOrdersCol, EnumerationExtensions.GetValues<AttributeRankOrder>());

			// One grid row per attribute, so grid row i is model index i; every handler relies on
			// this match. The coding method comes from the model's AttributeCodingMethods list,
			// not from the attribute.
			gridAttributes.Rows.Clear();
			int attCount = _attributeModel.Count;
			gridAttributes.RowCount = attCount;
			for (int i = 0; i < attCount; i++)
			{
				gridAttributes[0, i].Value = _attributeModel[i].Label;
				gridAttributes[1, i].Value = _attributeModel.AttributeCodingMethods[i];
				gridAttributes[2, i].Value = _attributeModel[i].RankOrder;
			}

			_loading = false;

			// Called after _loading is cleared; when the grid has no current cell, for example
			// with no attributes, the levels grid is not reloaded.
			Attributes_CurrentCellChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The levels grid follows the attribute's coding method: UserSpecified leaves it without
		/// rows and disables copy and paste, Excluded hides it, and the Value column and value
		/// pasting appear only for Linear.
		/// </summary>
		private void LoadLevelInformation(int iAtt)
		{
			_loading = true;	// prevents heartbeat events from going nuts while we're loading

			gridLevels.Rows.Clear();
			AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[iAtt];
			if (codingMethod != AttributeCodingMethod.UserSpecified)
			{
				gridLevels.Columns[1].Visible = codingMethod == AttributeCodingMethod.Linear;
				gridLevels.Visible = codingMethod != AttributeCodingMethod.Excluded;
				int levelCount = _attributeModel[iAtt].Count;
				gridLevels.RowCount = levelCount;
				for (int i = 0; i < levelCount; i++)
				{
					gridLevels[0, i].Value = _attributeModel[iAtt][i].Label;
					gridLevels[1, i].Value = _attributeModel[iAtt][i].Value;
				}
			}

			tsbtCopyLevLabels.Enabled = codingMethod != AttributeCodingMethod.UserSpecified;
			tsbtPasteLev.Enabled = codingMethod != AttributeCodingMethod.UserSpecified;
			menuPasteLevelValues.Enabled = codingMethod == AttributeCodingMethod.Linear;

			_loading = false;
		}

		private void LoadInteractionInformation()
		{
			lvInteractions.Items.Clear();
			// Each row shows both attributes' summaries and the expanded term count for
			// interaction i; the totals label stays empty when there are none.
			int interactionCount = _attributeModel.Interactions.Count;
			for (int i = 0; i < interactionCount; ++i)
			{
				AttributeInteraction interaction = _attributeModel.Interactions[i];
				lvInteractions.Items.Add(new ListViewItem(new[]
					{
						_attributeModel.GetAttributeSummary(interaction.Attribute1),
						_attributeModel.GetAttributeSummary(interaction.Attribute2),
						_attributeModel.GetInteractionTermCount(i).ToString()
					}));
			}

			if (interactionCount > 0)
				tslblInteractionTotals.Text = $"[{interactionCount} interaction(s), {_attributeModel.GetTotalInteractionTerms()} total interaction terms]";
			else
				tslblInteractionTotals.Text = string.Empty;

			// Clearing the list drops the selection, so the Edit and Remove buttons are recomputed
			// here.
			Interactions_SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Also fires when CurrentCell becomes null, as after a paste, and then the levels grid
		/// keeps its rows.
		/// </summary>
		private void Attributes_CurrentCellChanged(object sender, EventArgs e)
		{
			if (gridAttributes.CurrentCell != null)
				LoadLevelInformation(gridAttributes.CurrentCellAddress.Y);
		}

		/// <summary>
		/// Writes one edited cell back to attribute e.RowIndex; -1 is the header row. A label
		/// change rebuilds the interaction rows because they show attribute summaries, and a coding
		/// change rebuilds the levels and interactions as well.
		/// </summary>
		private void Attributes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_loading)
				return;
			int currentRow = e.RowIndex;
			if (currentRow != -1)
			{
				switch(e.ColumnIndex)
				{
					case 0:
						string label = string.Empty;
						// A null or DBNull label is stored as an empty string.
						if (gridAttributes[0, currentRow].Value != null && gridAttributes[0, currentRow].Value != DBNull.Value)
							label = (string)(gridAttributes[0, currentRow].Value);
						_attributeModel[currentRow].Label = label;
						LoadInteractionInformation();
						_eventAggregator?.GetEvent<AttributeLabelChangedEvent>().Publish();
						break;
					case 1:
						_attributeModel.AttributeCodingMethods[currentRow] = (AttributeCodingMethod)gridAttributes[1, currentRow].Value;
						LoadLevelInformation(currentRow);
						LoadInteractionInformation();
						_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
						break;
					case 2:
						_attributeModel[currentRow].RankOrder = (AttributeRankOrder) gridAttributes[2, currentRow].Value;
						_eventAggregator?.GetEvent<AttributeRankOrderChangedEvent>().Publish();
						break;
				}
			}
		}

		/// <summary>
		/// The combo columns 1 and 2 commit as soon as they turn dirty, so a new choice reaches
		/// CellValueChanged at once instead of when the cell is left; the label column commits
		/// normally.
		/// </summary>
		private void Attributes_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (gridAttributes.CurrentCell.ColumnIndex > 0)
				gridAttributes.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Every change-all handler sets one method on all attributes, reloads both panes and
		/// publishes a single event for the batch.
		/// </summary>
		private void ChangeAllPartWorth_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		private void ChangeAllLinear_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.Linear;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		private void ChangeAllUserSpecified_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.UserSpecified;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		private void ChangeAllLogLinear_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.LogLinear;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		private void ChangeAllPiecewise_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.Piecewise;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		private void ChangeAllExcluded_Click(object sender, EventArgs e)
		{
			int attCount = _attributeModel.Count;
			for (int i = 0; i < attCount; ++i)
				_attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.Excluded;
			LoadAttributeInformation();
			LoadInteractionInformation();
			_eventAggregator?.GetEvent<AttributeCodingMethodChangedEvent>().Publish();
		}

		/// <summary>
		/// One label per row joined with "\n": labels Price and Brand give "Price\nBrand".
		/// </summary>
		private void CopyAttLabels_Click(object sender, EventArgs e)
		{
			string[] labels = new string[gridAttributes.RowCount];
			for (int i = 0; i < gridAttributes.RowCount; i++)
				labels[i] = (string)gridAttributes[0, i].Value;
			Clipboard.SetText(string.Join("\n", labels), TextDataFormat.UnicodeText);
		}

		/// <summary>
		/// Splitting on both CR and LF with empty entries removed makes CRLF and blank lines
		/// produce no empty labels. Labels fill rows from the top and stop at the shorter side:
		/// with 3 rows and "A\r\nB", rows 0 and 1 change and row 2 is kept. Each assignment passes
		/// through Attributes_CellValueChanged, which updates the model.
		/// </summary>
		private void PasteAttLabels_Click(object sender, EventArgs e)
		{
			string clipText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
			if (clipText == null)
				return;
			string[] labels = clipText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < gridAttributes.RowCount && i < labels.Length; i++)
				gridAttributes[0, i].Value = labels[i];
			// With no current cell, the levels grid is not reloaded by the resulting
			// CurrentCellChanged.
			gridAttributes.CurrentCell = null;
			_eventAggregator?.GetEvent<AttributeLabelChangedEvent>().Publish();
		}

		/// <summary>
		/// The level row belongs to whichever attribute row is current; with none current the edit
		/// is not written to the model.
		/// </summary>
		private void Levels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_loading)
				return;
			int currentAttribute, currentRow;
			Point attCell = gridAttributes.CurrentCellAddress;
			currentAttribute = attCell.Y;
			if (currentAttribute != -1)
			{
				currentRow = e.RowIndex;

				switch(e.ColumnIndex)
				{
					case 0:
						string label = string.Empty;
						if (gridLevels[0, currentRow].Value != null && gridLevels[0, currentRow].Value != DBNull.Value)
							label = (string)(gridLevels[0, currentRow].Value);
						_attributeModel[currentAttribute][currentRow].Label = label;
						_eventAggregator?.GetEvent<AttributeLevelLabelChangedEvent>().Publish();
						break;
					case 1:
						_attributeModel[currentAttribute][currentRow].Value = (double) gridLevels[1, currentRow].Value;
						_eventAggregator?.GetEvent<AttributeLevelValueChangedEvent>().Publish();
						break;
				}
			}
		}

		private void Levels_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// prevent the default Level error message from being displayed
			e.Cancel = true;
			// Cancelling and not throwing leaves rejected input without a dialog or an exception.
			e.ThrowException = false;
		}

		/// <summary>
		/// Same format as the attribute labels: rows joined with "\n".
		/// </summary>
		private void CopyLevLabels_Click(object sender, EventArgs e)
		{
			string[] labels = new string[gridLevels.RowCount];
			for (int i = 0; i < gridLevels.RowCount; i++)
				labels[i] = (string)gridLevels[0, i].Value;
			Clipboard.SetText(string.Join("\n", labels), TextDataFormat.UnicodeText);
		}

		/// <summary>
		/// Same splitting and truncation as the attribute label paste; each assignment goes through
		/// Levels_CellValueChanged.
		/// </summary>
		private void PasteLevelLabels_Click(object sender, EventArgs e)
		{
			string clipText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
			if (clipText == null)
				return;
			string[] labels = clipText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < gridLevels.RowCount && i < labels.Length; i++)
				gridLevels[0, i].Value = labels[i];
			gridLevels.CurrentCell = null;
			_eventAggregator?.GetEvent<AttributeLevelLabelChangedEvent>().Publish();
		}

		/// <summary>
		/// A first pass checks every entry, even beyond the row count, and asks once per
		/// non-numeric entry; answering No cancels the whole paste before anything is written.
		/// </summary>
		private void PasteLevelValues_Click(object sender, EventArgs e)
		{
			string clipText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
			if (clipText == null)
				return;
			string[] levels = clipText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string level in levels)
			{
				double value;
				if (!double.TryParse(level, out value) && (MessageBox.Show("Some of the values on the clipboard are not numeric, and the corresponding level values will be set to zero.  Do you want to continue?", "Paste", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No))
					return;
			}
			for (int i = 0; i < gridLevels.RowCount && i < levels.Length; i++)
			{
				double value;
				// A failed parse leaves value at zero, so "1.5\nabc\n3", once confirmed, writes
				// 1.5, 0 and 3. Parsing uses the current culture.
				double.TryParse(levels[i], out value);
				gridLevels[1, i].Value = value;
			}
			gridLevels.CurrentCell = null;	// end the edit mode
			_eventAggregator?.GetEvent<AttributeLevelValueChangedEvent>().Publish();
		}

		private void ShowHideInteractions_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already flipped Checked by the time Click runs, so Checked here
			// means the pane is being shown.
			if (tsbtShowHideInteractions.Checked)
			{
				tsbtShowHideInteractions.Image = Resources.HideInteractions;
				// restore interactions list
				if (_interactionsPos != -1 && _interactionsPos < splitContainerAttInt.Height - 150)
					splitContainerAttInt.SplitterDistance = _interactionsPos;
				else
					splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - 150;
				splitContainerAttInt.IsSplitterFixed = false;
			}
			else
			{
				tsbtShowHideInteractions.Image = Resources.ShowInteractions;
				// hide/collapse interactions list: save current splitter location, then re-position the splitter back to just above that interactions tool strip
				_interactionsPos = splitContainerAttInt.SplitterDistance;
				// Leaves only the interactions toolbar visible and fixes the splitter until the
				// pane is shown again.
				splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - toolStripIntTasks.Height;
				splitContainerAttInt.IsSplitterFixed = true;
			}
		}

		private void Interactions_SizeChanged(object sender, EventArgs e)
		{
			// The two attribute columns split what the parameter column and a 20-pixel reserve
			// leave: width 800 gives (800 - 120 - 20) / 2 = 330 each.
			int wid = lvInteractions.Width - columnParameters.Width - 20;
			columnIntAtt1.Width = wid / 2;
			columnIntAtt2.Width = wid / 2;
		}

		private void AddInteraction_Click(object sender, EventArgs e)
		{
			InteractionForm dlg = new InteractionForm();
			// Index -1 asks the dialog for a new interaction; the list is rebuilt only on OK, and
			// this handler publishes nothing itself.
			dlg.Initialize(_attributeModel, _eventAggregator, -1);
			if (dlg.ShowDialog(this) == DialogResult.OK)
				LoadInteractionInformation();
		}

		private void EditInteraction_Click(object sender, EventArgs e)
		{
			// Editing needs exactly one selected interaction, matching the Edit button's enabled
			// state.
			if (lvInteractions.SelectedIndices.Count == 1)
			{
				InteractionForm dlg = new InteractionForm();
				dlg.Initialize(_attributeModel, _eventAggregator, lvInteractions.SelectedIndices[0]);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					LoadInteractionInformation();
			}
		}

		private void RemoveInteraction_Click(object sender, EventArgs e)
		{
			if (lvInteractions.SelectedIndices.Count > 0)
			{
				if (MessageBox.Show("This will remove the selected interaction(s).  Are you sure?", "Remove Interactions", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Removal runs from the last selected index down, so with items 1 and 3
					// selected, 3 is removed first and index 1 still names the right model
					// interaction.
					for (int i = lvInteractions.SelectedIndices.Count - 1; i >= 0; --i)
						_attributeModel.Interactions.RemoveAt(lvInteractions.SelectedIndices[i]);
					LoadInteractionInformation();
					_eventAggregator?.GetEvent<AttributeInteractionChangedEvent>().Publish();
				}
			}
		}

		private void Interactions_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Edit takes exactly one selection, Remove one or more.
			tsbtEditInteraction.Enabled = lvInteractions.SelectedIndices.Count == 1;
			tsbtRemoveInteraction.Enabled = lvInteractions.SelectedIndices.Count > 0;
		}

		private void Interactions_DoubleClick(object sender, EventArgs e)
		{
			// Unlike the Edit button, a double-click with several selected edits the first
			// selected interaction.
			if (lvInteractions.SelectedIndices.Count > 0)
			{
				InteractionForm dlg = new InteractionForm();
				dlg.Initialize(_attributeModel, _eventAggregator, lvInteractions.SelectedIndices[0]);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					LoadInteractionInformation();
			}
		}
	}
}
