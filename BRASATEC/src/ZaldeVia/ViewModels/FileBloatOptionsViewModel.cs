/*
 * Turns three sets of option enums into checkbox lists under a header, keeping the order of each
 * input sequence.
 */
using BRASATEC.Desktop.Wpf.Application;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class FileBloatOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Each value's description becomes the checkbox text, and every entry is created with the
        /// same false flag. A sequence is enumerated once, and an empty one yields an empty list.
        /// </summary>
        public FileBloatOptionsViewModel(string strHeaderText, IEnumerable<ReportFileOptions> reportOptions,
            IEnumerable<UtilityFileOptions> utilityOptions, IEnumerable<MiscFileOptions> miscOptions)
        {
            HeaderText = strHeaderText;
            ReportOptions = new ObservableCollection<CheckBoxOptionViewModel>();
            foreach (var rptOpt in reportOptions)
                ReportOptions.Add(new CheckBoxOptionViewModel(rptOpt.ToDescription(), false));


            UtilityOptions = new ObservableCollection<CheckBoxOptionViewModel>();
            foreach (var utilOpt in utilityOptions)
                UtilityOptions.Add(new CheckBoxOptionViewModel(utilOpt.ToDescription(), false));

            MiscOptions = new ObservableCollection<CheckBoxOptionViewModel>();
            foreach (var miscOpt in miscOptions)
                MiscOptions.Add(new CheckBoxOptionViewModel(miscOpt.ToDescription(), false));
        }


        public ObservableCollection<CheckBoxOptionViewModel> ReportOptions { get; set; }

        public ObservableCollection<CheckBoxOptionViewModel> UtilityOptions { get; set; }

        public ObservableCollection<CheckBoxOptionViewModel> MiscOptions { get; set; }

        public string HeaderText { get; set; }
    }
}
