/*
 * Loads the data for the license list window. The constructor starts GetLicenses at once and wraps
 * the running task in AllLicenses, so bindings can observe its result when it completes.
 * GetLicenses refreshes the license manager first, then builds one group per non-Demo mode.
 * HasLicenses is set as a side effect when loading finishes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels
{
    public class LicenseListWindowViewModel : BindableBase
    {
        private readonly ILicenseManager _licenseManager;
        private bool _hasLicenses;

        public LicenseListWindowViewModel(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
            // The task starts during construction, so the license manager must already be usable
            // when this view model is built. Callers read the result through AllLicenses rather
            // than awaiting anything here.
            AllLicenses = new NotifyTaskCompletion<IEnumerable<AllLicensesViewModel>>(GetLicenses());
        }

        private async Task<IEnumerable<AllLicensesViewModel>> GetLicenses()
        {
            // Refreshing first ensures that LicensingModes and GetLicensesForMode read current
            // data.
            await _licenseManager.UpdateLicensesAsync();

            // Demo is left out of this list. ToList forces the per-mode queries now, but each
            // inner Licenses sequence stays lazy and is evaluated when the grid reads it.
            var licenses = _licenseManager.LicensingModes.Where(licenseMode => licenseMode != LicensingMode.Demo).Select(licenseMode => new AllLicensesViewModel
            {
                LicenseType = licenseMode.ToDescription(),
                Licenses = _licenseManager.GetLicensesForMode(licenseMode).Select(licenseInfo => new LicenseViewModel { Product = licenseInfo.Product, Size = licenseInfo.Size, Expiration = licenseInfo.GetLocalizedExpirationString(CultureInfo.InvariantCulture) })
            }).ToList();

            // This counts modes, not licenses. It is true when any non-Demo mode exists, even if
            // none of those modes returns a license.
            HasLicenses = licenses.Any();

            return licenses;
        }

        public bool HasLicenses
        {
            get => _hasLicenses;
            set => SetProperty(ref _hasLicenses, value);
        }

        public NotifyTaskCompletion<IEnumerable<AllLicensesViewModel>> AllLicenses { get; }
    }
}
