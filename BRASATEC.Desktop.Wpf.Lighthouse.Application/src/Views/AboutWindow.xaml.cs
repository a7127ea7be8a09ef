namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Desktop.Data.Lighthouse.Application.Core;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Desktop.Licensing;
    using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

    /// <summary>
    /// Represents the about window showing version, copyright and license information.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutWindow"/> class.
        /// </summary>
        public AboutWindow()
        {
            // This creates the named text elements, so Window_Loaded has to run after it.
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // License info
            if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab)
            {
                // The notice is made visible only for academic lab licences; for other modes it
                // keeps the visibility the markup gives it.
                this._licenseInfo.Visibility = Visibility.Visible;
                this._licenseInfo.Text = "Use of this software and service is restricted to non-commercial academic use (school-sponsored field study programs are allowed). Students using this software/service must be enrolled in the accredited academic institution to which the software/service is licensed at the time of use.  Faculty of the licensed institution may use the software/service for non-commercial academic research projects subject to the license limitations.";
            }

            // Version info
            this._versionInfo.Text = "Version " + LighthouseApplicationSingleton.Instance.Version
                .FormatAsString('.', true, true, true);

            // Copyright info
            this._copyrightInfo.Text = string.Format("Copyright © {0} Example Corp. All rights reserved.", DateTime.Now.Year);
        }
    }
}
