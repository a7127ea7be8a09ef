/*
 * Builds the data for the license list dialog. The constructor starts an async load that refreshes
 * licenses from the license manager and groups them by licensing mode, and exposes that task as
 * AllLicenses for binding. HasLicenses is set only when the load finishes, after the groups exist.
 * Each license becomes a LicenseViewModel whose Size getter turns two stored size labels into
 * display names.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    ///     View model for LicenseListWindow.
    /// </summary>
    internal class LicenseListWindowViewModel : BindableBase
    {
        private readonly ILicenseManager _licenseManager;
        private bool _hasLicenses;

        public LicenseListWindowViewModel(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
            // Calling GetLicenses here starts the license refresh as soon as the view model is
            // constructed, before any window shows it.
            AllLicenses = new NotifyTaskCompletion<IEnumerable<LicensesByTypeViewModel>>(GetLicenses());
        }

        private async Task<IEnumerable<LicensesByTypeViewModel>> GetLicenses()
        {
            await _licenseManager.UpdateLicensesAsync();
            // Demo mode is left out of the list, so HasLicenses is false when demo is the only
            // mode.
            var licenseViewModels = _licenseManager.LicensingModes
                .Where(licenseMode => licenseMode != LicensingMode.Demo)
                .Select(licenseMode => new LicensesByTypeViewModel
                {
                    LicenseType = licenseMode.ToDescription(),
                    Licenses = _licenseManager.GetLicensesForMode(licenseMode)
                        .Select(licenseInfo => new LicenseViewModel
                        {
                            Product = licenseInfo.Product, Size = licenseInfo.Size,
                            Expiration = licenseInfo.GetLocalizedExpirationString(CultureInfo.InvariantCulture)
                        })
                })
                .ToList();
            // A non-demo mode with no licenses still yields a group, so HasLicenses is true
            // whenever any non-demo mode exists, even if every group is empty.
            HasLicenses = licenseViewModels.Any();
            return licenseViewModels;
        }

        public bool HasLicenses
        {
            get => _hasLicenses;
            set => SetProperty(ref _hasLicenses, value);
        }

        public NotifyTaskCompletion<IEnumerable<LicensesByTypeViewModel>> AllLicenses { get; }
    }

    internal class LicensesByTypeViewModel : BindableBase
    {
        public string LicenseType { get; set; }

        public IEnumerable<LicenseViewModel> Licenses { get; set; }
    }

    internal class LicenseViewModel : BindableBase
    {
        private string _size;
        private const string AcademicLabSize = "Academic";
        private const string MaxDiff500ItemsSize = "500 Items";

        public string Product { get; set; }

        public string Size
        {
            get
            {
                // The stored value is mapped only when read: "Academic" reads back as "Advanced
                // Teaching", "500 Items" as "2000 Items", and any other value, null included,
                // comes back unchanged.
                return _size switch
                {
                    AcademicLabSize => "Advanced Teaching",
                    MaxDiff500ItemsSize => "2000 Items",
                    _ => _size
                };
            }

            set => _size = value;
        }

        public string Expiration { get; set; }
    }
}
