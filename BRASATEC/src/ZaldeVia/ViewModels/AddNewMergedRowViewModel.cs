/*
 * Base for the add dialogs. It starts the merged-row window from a new, default MergedRowGroup
 * rather than an existing one, and fixes the window title to "Add Merged Row".
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public abstract class AddNewMergedRowViewModel : MergedRowsWindowViewModel
    {
        public AddNewMergedRowViewModel(List<string> newAttLabels,
            List<int> placeholderIdxs,
            int summedPriceIdx,
            IDialogService dialogService)
            : base(new MergedRowGroup(), newAttLabels, placeholderIdxs, summedPriceIdx, dialogService)
        {

        }

        public override string WindowTitle => "Add Merged Row";
    }
}
