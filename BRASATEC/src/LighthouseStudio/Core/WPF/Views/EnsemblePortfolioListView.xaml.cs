/*
 * Code-behind for a grid of portfolio entries that reacts to grid events. A newly added record
 * gets a default Groups value. Deleting records asks the view model to refresh its entries. Each
 * cell change is committed to the active record immediately.
 */
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for EnsemblePortfolioListView.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class EnsemblePortfolioListView : UserControl
    {
        public EnsemblePortfolioListView()
        {
            InitializeComponent();
        }

        private void PortfolioEntriesGrid_RecordAdded(object sender, RecordAddedEventArgs e)
        {
            // default the Groups value to "2" if it is empty
            foreach (Field field in e.Record.FieldLayout.Fields)
            {
                if (field.Name == "Groups")
                {
                    // A cell value that is not a string turns into null through "as", so it is
                    // also overwritten with "2". A value such as "3" is kept.
                    var groups = e.Record.GetCellValue(field) as string;
                    if (groups == null || String.IsNullOrEmpty(groups))
                    {
                        e.Record.SetCellValue(field, "2");
                    }
                }
            }
        }

        private void PortfolioEntriesGrid_RecordsDeleted(object sender, RecordsDeletedEventArgs __)
        {
            (DataContext as EnsemblePortfolioListViewModel).RefreshEntries();
        }

        private void PortfolioEntriesGrid_EditModeEnded(object sender, EditModeEndedEventArgs __)
        {
        }

        private void PortfolioEntriesGrid_CellChanged(object sender, CellChangedEventArgs e)
        {
            // Committing on every cell change pushes the edit to the bound data without waiting
            // for the user to leave the record.
            _portfolioEntriesGrid.ExecuteCommand(DataPresenterCommands.CommitChangesToActiveRecord);
        }
    }
}
