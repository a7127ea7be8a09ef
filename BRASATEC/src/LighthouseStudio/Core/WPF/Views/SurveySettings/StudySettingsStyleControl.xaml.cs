/*
 * Loads the control's markup and then points its WebView2 browser at a user data folder under the
 * temp path.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	internal partial class StudySettingsStyleControl
	{
		#region Constructor

		public StudySettingsStyleControl()
		{
			InitializeComponent();
			// Place the user data folder somewhere isolated in the temp folder
			var creationProperties = new CoreWebView2CreationProperties
			{
				UserDataFolder = Path.Combine(Path.GetTempPath(), "ZaldeViaView2UserData")
			};
			// This has to come after InitializeComponent, which creates _webBrowser. Every
			// instance uses the same folder.
			_webBrowser.CreationProperties = creationProperties;
		}

		#endregion
	}
}
