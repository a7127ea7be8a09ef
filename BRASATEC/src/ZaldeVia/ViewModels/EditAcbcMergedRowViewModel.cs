/*
 * Merged-row edit dialog model for the Acbc variant. It adds nothing to EditMergedRowViewModel and
 * passes the group being edited, the labels, placeholder indices, summed price index and dialog
 * service straight through.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class EditAcbcMergedRowViewModel : EditMergedRowViewModel
    {
        public EditAcbcMergedRowViewModel(MergedRowGroup mergedRowGroup,
            List<string> newAttLabels,
            List<int> placeholderIdxs,
            int summedPriceIdx,
            IDialogService dialogService)
        : base(mergedRowGroup, newAttLabels, placeholderIdxs, summedPriceIdx, dialogService)
        {

        }
    }
}
