/*
 * Lets the user pick data variables and turn their values into filters. Initialize stores the
 * project and data items and fills the list box through LoadItems. Choosing exactly one item
 * previews its candidate filters in the spread sheet, where the user checks the rows to keep.
 * OK_Click then either creates the checked rows or, when zero or several items are selected,
 * creates every filter of each selected item without a preview. The created filters collect in
 * FilterManager for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using Fw = FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using static BRASATEC.ZaldeVia.Classes.ExportSymbol;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	[ExcludeFromCodeCoverage]
	public partial class AutoFiltersForm : Form
	{
		#region Member Variables

		/// <summary>
		/// Column layout of the filter sheet set up in the designer: the Create checkbox, then
		/// name, logic and comment text.
		/// </summary>
		private const int CreateColumnIndex = 0;
		private const int NameColumnIndex = 1;
		private const int LogicColumnIndex = 2;
		private const int CommentColumnIndex = 3;
		private readonly BindingList<DataInfo> _automaticBindingList = new BindingList<DataInfo>();
		/// <summary>
		/// Index of the single selected list item, or -1 when zero or several are selected;
		/// OK_Click uses it to choose its path.
		/// </summary>
		private int _curAutomaticFiltersSelIdx = -1;
		private ILighthouseProject _lighthouseProject;
		private Dictionary<string, DataInfo> _dataInfoItems;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Binds the list box to the binding list by DataInfo.Name and locks the name, logic and
		/// comment columns, so the Create checkbox is the only cell the user edits; skipped in
		/// design mode.
		/// </summary>
		public AutoFiltersForm()
		{
			InitializeComponent();
			if (DesignMode) return;

			_filtersSpread.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
			_createFromListBox.DataSource = _automaticBindingList;
			_createFromListBox.ValueMember = nameof(DataInfo.Name);
			_filtersSpread.ActiveSheet.Columns[NameColumnIndex].Locked = true;
			_filtersSpread.ActiveSheet.Columns[LogicColumnIndex].Locked = true;
			_filtersSpread.ActiveSheet.Columns[CommentColumnIndex].Locked = true;
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Must be called before the form is shown, because the loaders read the project; each call
		/// starts a new, empty FilterManager.
		/// </summary>
		public void Initialize(ILighthouseProject lighthouseProject, Dictionary<string, DataInfo> dataInfoItems)
		{
			_lighthouseProject = lighthouseProject;
			_dataInfoItems = dataInfoItems;

			FilterManager = new FilterList();

			LoadItems();
		}

		void LoadItems()
		{
			// Per-item notifications are suppressed while filling, then the previous setting is
			// restored and one reset makes the list box refresh once.
			var currentRaiseListChangedEventsState = _automaticBindingList.RaiseListChangedEvents;
			_automaticBindingList.RaiseListChangedEvents = false;

			// Merged variable names are matched ignoring case here.
			var mergedVariableNames = new HashSet<string>(_lighthouseProject.DataManager.MergedVariableNames, StringComparer.OrdinalIgnoreCase);
			foreach (var info in _dataInfoItems.Values)
			{
				if (info.Owner == null) continue;

				// Integer or numeric variables qualify when their owner supplies value labels.
				if (info.DataType.IsOneOf(LegacyDataType.Integer, LegacyDataType.Numeric) && info.Owner.GetValueLabels(_lighthouseProject, info.Name) != null)
				{
					_automaticBindingList.Add(info);
				}
				else if (mergedVariableNames.Contains(info.Name) && info.DBInfo.DataType == typeof(long) && _lighthouseProject.DataManager.GetRespondents().All(r => !r.IsNull(info.Name)))
				{
					// Merged variables qualify when stored as long and every respondent has a
					// value, so GetInt64 in AddRowsFromMerged has a value to read for each
					// respondent.
					_automaticBindingList.Add(info);
				}
			}

			_automaticBindingList.RaiseListChangedEvents = currentRaiseListChangedEventsState;
			_automaticBindingList.ResetBindings();
		}

		#endregion //Public Methods

		#region Public Properties

		/// <summary>
		/// Filled by OK_Click; the caller reads it after the dialog returns OK.
		/// </summary>
		public FilterList FilterManager { get; private set; }

		#endregion // Public Properties

		#region UI Event Handling

		private void AutomaticCreateFrom_SelectedValueChanged(object sender, EventArgs e)
		{
			// Reselecting the same single item returns early, which keeps the user's unchecked
			// rows; any other selection rebuilds or hides the sheet.
			if (_createFromListBox.SelectedIndices.Count == 1)
			{
				if (_createFromListBox.SelectedIndex == _curAutomaticFiltersSelIdx)
					return;

				_curAutomaticFiltersSelIdx = _createFromListBox.SelectedIndex;
			}
			else
			{
				_curAutomaticFiltersSelIdx = -1;
			}

			LoadSelectedAutomaticUI();
		}

		private void LoadSelectedAutomaticUI()
		{
			var s = _createFromListBox.SelectedItems;
			if (s.Count == 1)
			{
				// Names are suggested against a clone of the project's name manager, so each row's
				// name is distinct from existing names and from earlier rows while the project
				// stays unchanged until OK.
				var nameManagerCopy = _lighthouseProject.NameManager;
				nameManagerCopy = nameManagerCopy.Clone();

				EnableAutomaticFilterSelection(true);
				if (s[0] is not DataInfo info) return;

				if (info.DataType == LegacyDataType.Integer || info.DataType == LegacyDataType.Numeric)
				{
					var valueLabels = info.Owner.GetValueLabels(_lighthouseProject, info.Name);
					if (valueLabels != null)
					{
						// One row per value label, each checked by default.
						_filtersSpread_Sheet.Rows.Clear();
						_filtersSpread_Sheet.RowCount = valueLabels.Count;

						for (int i = 0; i < valueLabels.Count; i++)
						{
							string fullName = valueLabels[i].Label;
							string strUnused;
							string strSavedName;
							nameManagerCopy.AddUnique(fullName, NameType.Filter, out strUnused, out strSavedName);
							// For a Boolean symbol type the logic uses true or false: value 0
							// gives "X = false", any other value "X = true"; otherwise the raw
							// value is used, e.g. "X = 3". The comment is the label with line
							// breaks turned into spaces.
							if (_lighthouseProject.CalvaVelManager.DataManagerSymbolTable.TypeCheckVariableSymbol(info.Name).Types.SingleOrDefault() == CalvaVelType.Boolean)
							{
								_filtersSpread_Sheet.Cells[i, 0].Value = true;
								_filtersSpread_Sheet.Cells[i, 1].Text = strSavedName;
								var booleanEquivalent = "false";
								if (((int)valueLabels[i].Value) != 0)
								{
									booleanEquivalent = "true";
								}
								_filtersSpread_Sheet.Cells[i, 2].Text = info.Name + " = " + booleanEquivalent;
								_filtersSpread_Sheet.Cells[i, 3].Text = fullName.LineBreaksToSpaces();
							}
							else
							{
								_filtersSpread_Sheet.Cells[i, 0].Value = true;
								_filtersSpread_Sheet.Cells[i, 1].Text = strSavedName;
								_filtersSpread_Sheet.Cells[i, 2].Text = string.Format("{0} = {1}", info.Name, valueLabels[i].Value);
								_filtersSpread_Sheet.Cells[i, 3].Text = fullName.LineBreaksToSpaces();
							}
						}
					}
					else
					{
						// Without value labels the rows come from the item's distinct merged
						// values, starting at row 0.
						AddRowsFromMerged(0, nameManagerCopy, info, true);
					}

					_selectedTypeLabel.Text = "Selected type: " + info.Owner.Category.ToDescription();
				}
			}
			else
			{
				// With zero or several items selected there is no preview, so the sheet is hidden.
				EnableAutomaticFilterSelection(false);
				_selectedTypeLabel.Text = "";
			}

			return;

			void EnableAutomaticFilterSelection(bool enable)
			{
				_createLabel.Visible = enable;
				_filtersSpread.Visible = enable;
			}
		}

		private void OK_Click(object sender, EventArgs e)
		{

			var rowsAdded = 0;

			if (_curAutomaticFiltersSelIdx != -1)
			{
				var rowsToAdd = new List<int>(_filtersSpread_Sheet.RowCount);
				for (var i = 0; i < _filtersSpread_Sheet.RowCount; ++i)
				{
					if ((bool)_filtersSpread_Sheet.Cells[i, CreateColumnIndex].Value)
					{
						rowsToAdd.Add(i);
					}
				}
				// With no checked rows the dialog stays open, because DialogResult is not set.
				if (rowsToAdd.Count == 0)
				{
					var dialogService = LighthouseApplicationSingleton.Instance.DialogService;
					dialogService.Present("Please check one or more filters to create.", "Lighthouse Studio", UserInteractionOption.OK);
					_createFromListBox.Focus();
					return;
				}

				var nameManager = _lighthouseProject.NameManager;
				// Every checked name is validated against a fresh clone before anything is
				// created, so a clash with an existing name or another row stops the whole batch;
				// rows are reported 1-based, so index 2 is reported as row 3.
				var nameManagerCopy = nameManager.Clone();
				foreach (var rowIndex in rowsToAdd)
				{
					var filterName = _filtersSpread_Sheet.GetCellValue(rowIndex, NameColumnIndex, true);
					string strError;
					if (nameManagerCopy.TryAdd(filterName, NameType.Filter, out strError))
					{
						continue;
					}
					var dialogService = LighthouseApplicationSingleton.Instance.DialogService;
					dialogService.Present(string.Format("Please enter a valid name for the filter on row {0}.  {1}", rowIndex + 1, strError), "Lighthouse Studio", UserInteractionOption.OK);
					_filtersSpread.Focus();
					_filtersSpread_Sheet.SetActiveCell(rowIndex, NameColumnIndex);
					return;
				}

				// All names passed, so the filters are created and their names registered in the
				// project's real name manager.
				foreach (var rowIndex in rowsToAdd)
				{
					var savedName = _filtersSpread_Sheet.GetCellValue(rowIndex, NameColumnIndex, true);
					var filterLogic = _filtersSpread_Sheet.GetCellValue(rowIndex, LogicColumnIndex, true);
					var filterComment = _filtersSpread_Sheet.GetCellValue(rowIndex, CommentColumnIndex, true);
					var filter = new Filter(savedName, filterLogic, filterComment);
					FilterManager.Add(filter);
					string strError;
					nameManager.TryAdd(savedName, NameType.Filter, out strError);
					++rowsAdded;
				}
			}
			else
			{
				// Every value of each selected item becomes a filter, with names reserved directly
				// in the project's name manager; with nothing selected the dialog closes with OK
				// and no filters.
				foreach (var item in _createFromListBox.SelectedItems)
				{
					var info = (DataInfo)item;
					var valueLabels = info.Owner.GetValueLabels(_lighthouseProject, info.Name);
					if (valueLabels != null)
					{
						_filtersSpread_Sheet.RowCount += valueLabels.Count;
						foreach (var valueLabel in valueLabels)
						{
							var fullName = valueLabel.Label;
							string strUnused;
							string strSavedName;
							_lighthouseProject.NameManager.AddUnique(fullName, NameType.Filter, out strUnused, out strSavedName);
							var logic = info.Name + " = " + valueLabel.Value;
							if (_lighthouseProject.CalvaVelManager.DataManagerSymbolTable.TypeCheckVariableSymbol(info.Name).Types.SingleOrDefault() == CalvaVelType.Boolean)
							{
								logic = info.Name + " = " + (((int)valueLabel.Value) != 0 ? "true" : "false");
							}
							var filter = new Filter(strSavedName, logic, fullName.LineBreaksToSpaces());
							FilterManager.Add(filter);
							++rowsAdded;
						}
					}
					else
					{
						// The merged path writes sheet rows starting at rowsAdded and also adds
						// the filters; its return value becomes the new count.
						rowsAdded = AddRowsFromMerged(rowsAdded, _lighthouseProject.NameManager, info, false, true);
					}
				}
			}
			// Setting DialogResult closes a form shown with ShowDialog.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Returns createdCount advanced by one for each distinct merged value, or unchanged when
		/// the variable is not merged.
		/// </summary>
		int AddRowsFromMerged(int createdCount, NameManager nameManager, DataInfo dataInfo, bool initZero, bool addFilter = false)
		{
			if (_lighthouseProject.DataManager.MergedVariableNames.Contains(dataInfo.Name))
			{
				// Deferred query of distinct respondent values in ascending order; Count() and the
				// foreach each run it again over the respondents.
				var mergedValues = _lighthouseProject.DataManager.GetRespondents().Select(r => r.GetInt64(dataInfo.Name)).Distinct().OrderBy(l => l);
				// initZero replaces the sheet rows for a preview; otherwise rows are appended
				// after the existing ones.
				if (initZero)
				{
					createdCount = 0;
					_filtersSpread_Sheet.RowCount = mergedValues.Count();
				}
				else
				{
					_filtersSpread_Sheet.RowCount += mergedValues.Count();
				}
				foreach (var value in mergedValues)
				{
					var valueString = value.ToString();
					// The name is the variable name plus the value, e.g. values 1 and 3 of
					// "Region" suggest "Region1" and "Region3" with logic "Region = 1"; savedName
					// is the name AddUnique actually reserved.
					var filterName = dataInfo.Name + valueString;
					string unusedString;
					string savedName;
					nameManager.AddUnique(filterName, NameType.Filter, out unusedString, out savedName);
					_filtersSpread_Sheet.Cells[createdCount, CreateColumnIndex].Value = true;
					_filtersSpread_Sheet.Cells[createdCount, NameColumnIndex].Text = savedName;
					_filtersSpread_Sheet.Cells[createdCount, LogicColumnIndex].Text = dataInfo.Name + " = " + valueString;
					// The sheet comment stays empty, but a filter created here gets filterName as
					// its comment.
					_filtersSpread_Sheet.Cells[createdCount, CommentColumnIndex].Text = "";
					// If we are adding the filter directly from the merged variable drop downs, we add the filter immediately
					if(addFilter)
					{
						var filter = new Filter(savedName, dataInfo.Name + " = " + valueString, filterName.LineBreaksToSpaces());
						FilterManager.Add(filter);
					}
					createdCount++;
				}
			}
			return createdCount;
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			// The designer gives the Cancel button DialogResult Cancel, so a ShowDialog caller
			// sees Cancel and FilterManager is not meant to be used.
			Close();
		}


		#endregion // UI Event Handling

		#region IDisposable Implementation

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

		#endregion // IDisposable Implementation
	}
}
