/*
 * Pairs a licensing mode's display name with the license rows listed under it.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace ZalmeRex.ViewModels
{
    public class AllLicensesViewModel : BindableBase
    {
        public string LicenseType { get; set; }
        public IEnumerable<LicenseViewModel> Licenses { get ; set; }
    }
}
