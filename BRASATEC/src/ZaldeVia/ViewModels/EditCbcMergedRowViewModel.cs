/*
 * Merged-row edit dialog model for the Cbc variant. It passes the group and labels along with an
 * empty placeholder list and -1 as the summed price index.
 */
using System.Collections.Generic;
using BRASATEC.LighthouseStudio.ViewModels.Cbc;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class EditCbcMergedRowViewModel : EditMergedRowViewModel
    {
        public EditCbcMergedRowViewModel(MergedRowGroup mergedRowGroup, List<string> newAttLabels, IDialogService dialogService)
            : base(mergedRowGroup, newAttLabels, new List<int>(), -1, dialogService)
        {

        }
    }
}
