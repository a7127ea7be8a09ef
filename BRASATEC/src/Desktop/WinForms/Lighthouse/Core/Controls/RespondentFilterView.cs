/*
 * Lists the project's filters in a grid with a checkbox on each row, keeps the names of the
 * checked rows in RespondentFilters, and shows a readable summary of the selection beside the
 * grid. Initialize must run first, because it stores the project that LoadFilterUI,
 * UpdateFilterSummary and ManageFilters read. A click on a checkbox, or on the header checkbox, is
 * committed at once and refreshes the summary. RespondentFilters itself changes only in Initialize
 * and Save. ManageFilters edits a clone of the project in a dialog and copies it back only when
 * the dialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class RespondentFilterView : UserControl
    {
        private ILighthouseProject _lighthouseProject;

        public RespondentFilterView()
        {
            InitializeComponent();

            // Column 0 gets a checkbox header cell, so one click checks or unchecks every row.
            var headerCell = new DataGridViewCheckBoxHeaderCell();
            headerCell.OnCheckBoxClicked += CheckHeaderCell_OnCheckBoxClicked;
            _filtersDataGridView.Columns[0].HeaderCell = headerCell;
        }

        private void CheckHeaderCell_OnCheckBoxClicked(bool state)
        {
            if (_filtersDataGridView.RowCount == 0) return;

            _filtersDataGridView.BeginEdit(true);
            for (int i = 0; i < _filtersDataGridView.RowCount; i++)
            {

                if (_filtersDataGridView[0, i].Selected)
                {
                    _filtersDataGridView[0, i].Selected = false;
                }

                _filtersDataGridView[0, i].Value = state;

            }

            _filtersDataGridView.EndEdit();
            // Runs after EndEdit, so GetSelectedFilters reads the new values.
            UpdateFilterSummary();
        }

        public void Initialize(ILighthouseProject lighthouseProject, IList<string> respondentFilters, bool showManageFilters)
        {
            _lighthouseProject = lighthouseProject;

            // The caller's list is kept as given; LoadFilterUI matches it against filter names,
            // and Save replaces it rather than editing it.
            RespondentFilters = respondentFilters;
            _manageFiltersButton.Visible = showManageFilters;

            LoadFilterUI();
        }

        private void Filters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Only the checkbox column should be EditMode... nothing else.
            if (_filtersDataGridView.CurrentCellAddress.X == 0)
            {
                // Without this commit the checkbox Value keeps its old state until the cell leaves
                // edit mode, so the summary would lag one click behind.
                _filtersDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                UpdateFilterSummary();
            }
        }

        private void ManageFilters_Click(object sender, EventArgs e)
        {
            ManageFilters();
        }

        public void ManageFilters()
        {
            // Saves first, so the checks made in the grid survive LoadFilterUI's rebuild, which
            // reads RespondentFilters.
            Save();

            // Clone the project so we can work on it while keeping the original untouched for now
            ILighthouseProject clonedLighthouseProject = _lighthouseProject.Clone();

            FiltersForm filtersForm = new FiltersForm();
            filtersForm.Initialize(clonedLighthouseProject);

            if(LighthouseApplicationSingleton.Instance.DialogService.Show(filtersForm, true) == true)
            {
                // Only a true dialog result copies the clone back; any other result leaves the
                // project and grid untouched.
                _lighthouseProject.UpdateFromClone(clonedLighthouseProject, true);
                LoadFilterUI();
            }
        }

        public void Save()
        {
            RespondentFilters = GetSelectedFilters();
        }

        public IList<string> RespondentFilters { get; private set; }

        private void LoadFilterUI()
        {
            _filtersDataGridView.RowCount = _lighthouseProject.FilterManager.Count;

            int rowIdx = 0;
            foreach (Filter filter in _lighthouseProject.FilterManager)
            {
                // A row is checked only if its name is in RespondentFilters. With {"A"} and
                // filters A and B, only A is checked, and names the project lacks are dropped at
                // the next Save.
                _filtersDataGridView[0, rowIdx].Value = RespondentFilters.Contains(filter.Name);
                _filtersDataGridView[1, rowIdx].Value = filter.Name;
                _filtersDataGridView[2, rowIdx].Value = filter.Logic;
                _filtersDataGridView[3, rowIdx].Value = filter.Comment;

                rowIdx++;
            }

            UpdateFilterSummary();
        }

        private List<string> GetSelectedFilters()
        {
            List<string> res = new List<string>();

            for (int rowIdx = 0; rowIdx < _filtersDataGridView.RowCount; rowIdx++)
            {
                // The cast needs every checkbox cell to hold a bool, which LoadFilterUI sets for
                // each row.
                if ((bool) _filtersDataGridView[0, rowIdx].Value == true)
                {
                    res.Add((string)_filtersDataGridView[1, rowIdx].Value);
                }
            }

            return res;
        }

        private void UpdateFilterSummary()
        {
            _filterSummaryLabel.Text = _lighthouseProject.FilterManager.FilterLogicToUserFriendly(GetSelectedFilters());
        }
    }
}
