/*
 * Holds one licensing mode's display text and its licenses, forming one section of the license
 * list.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels
{
    public class AllLicensesViewModel : BindableBase
    {
        public string LicenseType { get; set; }
        public IEnumerable<LicenseViewModel> Licenses { get; set; }
    }
}
