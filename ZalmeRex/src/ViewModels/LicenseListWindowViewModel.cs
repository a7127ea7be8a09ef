using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Mvvm;
using ZalmeRex.Core;
using BRASATEC.Extensions.Core;
using static BRASATEC.Desktop.Licensing.LicenseManager.PrideNexLicenseExtensions;
using WPF.Core;
using BRASATEC.Desktop.Wpf.Application;

namespace ZalmeRex.ViewModels
{
    public class LicenseListWindowViewModel : BindableBase
    {
        private readonly ILicenseManager _licenseManager;
        private readonly IEventAggregator _eventAggregator;

        private bool _hasLicenses;

        public LicenseListWindowViewModel(ILicenseManager licenseManager, IEventAggregator eventAggregator)
        {
            _licenseManager = licenseManager;
            _eventAggregator = eventAggregator;

            // Loading starts as soon as the view model is built; the window binds to this wrapper
            // to show the result once the task finishes.
            AllLicenses = new NotifyTaskCompletion<IEnumerable<AllLicensesViewModel>>(GetLicenses());
        }


        private async Task<IEnumerable<AllLicensesViewModel>> GetLicenses()
        {
            // Licenses are refreshed before reading the modes, so the list reflects the latest
            // server state rather than cached data.
            await _licenseManager.UpdateLicenses();

            // The Demo mode is left out. The inner Select is lazy and is evaluated again each
            // time a group's Licenses is enumerated.
            var licenses = _licenseManager.LicensingModes.Where(licenseMode => licenseMode != LicensingMode.Demo)
                    .Select(licenseMode => new AllLicensesViewModel
                    {
                        LicenseType = licenseMode.ToDescription(),
                        Licenses = _licenseManager.GetLicensesForMode(licenseMode).Select(licenseInfo => new LicenseViewModel
                        {
                            Product = licenseInfo.Product,
                            Size = licenseInfo.Size,
                            Expiration = licenseInfo.GetLocalizedExpirationString(CultureInfo.InvariantCulture)
                        })
                    }).ToList();

            // This is set from inside the task, so it is false until loading completes. It is also
            // false when the only mode is Demo.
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
