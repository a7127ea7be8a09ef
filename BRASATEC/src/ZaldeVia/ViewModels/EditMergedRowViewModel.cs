/*
 * Base for the edit dialogs. It starts the merged-row window from the caller's existing
 * MergedRowGroup, whose values seed the form, and fixes the window title to "Edit Merged Row".
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public abstract class EditMergedRowViewModel : MergedRowsWindowViewModel
    {
        public EditMergedRowViewModel(
            MergedRowGroup mergedRowGroup,
            List<string> newAttLabels,
            List<int> placeholderIdxs,
            int summedPriceIdx,
            IDialogService dialogService)
            : base(mergedRowGroup, newAttLabels, placeholderIdxs, summedPriceIdx, dialogService)
        {

        }

        public override string WindowTitle => "Edit Merged Row";
    }
}
