using System;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;

namespace LighthouseStudio.Core.Wpf.Windows
{
    public partial class AboutWindow
    {
        private ILicenseManager _licenseManager;

        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the window loads. Window_Loaded dereferences _licenseManager
        /// directly, so loading without this call throws a NullReferenceException.
        /// </summary>
        public void Initialize(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_licenseManager.CurrentLicensingMode == LicensingMode.AcademicLab)
            {
                // The license text is collapsed in the markup. It is shown only for the
                // academic lab license.
                _licenseInfo.Visibility = Visibility.Visible;
                _licenseInfo.Text = "Use of this software and service is restricted to non-commercial academic use (school-sponsored field study programs are allowed). Students using this software/service must be enrolled in the accredited academic institution to which the software/service is licensed at the time of use.  Faculty of the licensed institution may use the software/service for non-commercial academic research projects subject to the license limitations.";
            }

            _versionInfo.Text = $"Version {LighthouseApplicationSingleton.Instance.Version.FormatAsString('.', true)}";
            // The year is read from the local clock each time the window loads, so it is not fixed
            // into the text.
            _copyrightInfo.Text = $"Copyright © {DateTime.Now.Year} Contoso Labs. All rights reserved.";
        }
    }
}
