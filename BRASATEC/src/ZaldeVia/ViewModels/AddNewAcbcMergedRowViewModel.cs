/*
 * Merged-row add dialog model for the Acbc variant. It adds nothing to AddNewMergedRowViewModel
 * and passes the labels, placeholder indices, summed price index and dialog service through
 * unchanged.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class AddNewAcbcMergedRowViewModel : AddNewMergedRowViewModel
    {
        public AddNewAcbcMergedRowViewModel(List<string> newAttLabels, List<int> placeholderIdxs, int summedPriceIdx, IDialogService dialogService)
            : base(newAttLabels, placeholderIdxs, summedPriceIdx, dialogService)
        {

        }
    }
}
