using System;
using System.Windows;
using BRASATEC.LighthouseStudio.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    public partial class WebPreviewWindow : Window
    {
        public WebPreviewWindow()
        {
            InitializeComponent();
            // The browser opens the view model's preview address once the view model is set.
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is WebPreviewViewModel viewModel && !string.IsNullOrEmpty(viewModel.PreviewSource))
                {
                    webView2.Source = new Uri(viewModel.PreviewSource);
                }
            };
        }
    }
}
