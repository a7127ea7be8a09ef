using System;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views
{
/// <summary>
/// Interaction logic for AboutWindow.xaml
/// </summary>
public partial class AboutWindow
{
	public AboutWindow()
	{
		InitializeComponent();
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		// The restriction notice is shown only in academic lab (teaching) mode; otherwise the
		// collapsed block stays hidden.
		if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == LicensingMode.AcademicLab)
		{
			_licenseInfo.Visibility = Visibility.Visible;
			_licenseInfo.Text = "Use of this software and service is restricted to non-commercial academic use (school-sponsored " +
				"field study programs are allowed). Students using this software/service must be enrolled in the accredited " +
				"academic institution to which the software/service is licensed at the time of use.  Faculty of the licensed " +
				"institution may use the software/service for non-commercial academic research projects subject to the license limitations.";
		}

		// Unlike the window title, this calls FormatAsString without includeBuild: false.
		_versionInfo.Text = "Version " + LighthouseApplicationSingleton.Instance.Version.FormatAsString();
		// The year comes from the local clock at load time.
		_copyrightInfo.Text = $"Copyright © {DateTime.Now.Year} Brightfield Labs, Inc. All rights reserved.";
	}
}
}
