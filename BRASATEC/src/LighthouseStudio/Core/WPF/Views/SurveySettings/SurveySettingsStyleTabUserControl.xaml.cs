/*
 * Style tab control whose WebView2 browser gets a fixed user-data folder under the system temp
 * path once the markup is built. This is the same folder the security headers window uses.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
  [ExcludeFromCodeCoverage]
  internal partial class SurveySettingsStyleTabUserControl : UserControl
  {
    public SurveySettingsStyleTabUserControl()
    {
      InitializeComponent();

      var creationProperties = new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties() {
        UserDataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ZaldeViaView2UserData")
      };

      _webBrowser.CreationProperties = creationProperties;
    }
  }
}
