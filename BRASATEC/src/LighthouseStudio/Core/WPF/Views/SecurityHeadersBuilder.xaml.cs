/*
 * Window hosting a WebView2 control. After the markup loads, the control's user-data folder is set
 * to a fixed folder under the system temp path, the same one the survey style tab uses.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using Microsoft.Web.WebView2.Wpf;

namespace LighthouseStudio.Core.WPF.Views
{
  [ExcludeFromCodeCoverage]
  internal partial class SecurityHeadersBuilder : Window
  {
    public SecurityHeadersBuilder()
    {
      InitializeComponent();

      var creationProperties = new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties()
      {
        UserDataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ZaldeViaView2UserData")
      };

      webView2.CreationProperties = creationProperties;
    }
  }
}
