/*
 * Code-behind for a grid of respondent identifiers that fills in a default value on new rows and
 * refreshes the view model after deletions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core.ViewModels;

using Infragistics.Windows.DataPresenter.Events ;


namespace LighthouseStudio.Core.WPF.Views;

[SavesWindowStateInfo]
[ExcludeFromCodeCoverage]
public partial class RespondentIdentifiersWindow
{
    public RespondentIdentifiersWindow()
    {
        InitializeComponent();
    }

    private void IdentifierDataGrid_RecordAdded(object sender, RecordAddedEventArgs e)
    {
        foreach (var field in e.Record.FieldLayout.Fields)
        {
            if (field.Name == "Max Respondents")
            {
                var maxRespondents = e.Record.GetCellValue(field) as string;

                // A new row whose Max Respondents cell is blank, or not a string, gets the string
                // "1" as its starting value.
                if (maxRespondents == null || string.IsNullOrEmpty(maxRespondents))
                {
                    e.Record.SetCellValue(field, "1");
                }
            }
        }

    }

    private void IdentifierDataGrid_RecordsDeleted(object sender, Infragistics.Windows.DataPresenter.Events.RecordsDeletedEventArgs e)
    {
        // This handler depends on DataContext being a RespondentIdentifiersViewModel, whose
        // RefreshIdentifierData is called after the rows are deleted.
        RespondentIdentifiersViewModel vm =
            this.DataContext as RespondentIdentifiersViewModel;

        vm.RefreshIdentifierData();
    }

}
