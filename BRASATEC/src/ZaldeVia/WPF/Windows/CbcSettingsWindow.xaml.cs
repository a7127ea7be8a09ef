/*
 * Settings window that takes the shared default font, loads its markup, then calls
 * RegisterMVVMHandlers.Register on every construction.
 */
using System.Windows;
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.Helpers;
using Prism.Commands;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.Windows 
{ internal partial class CbcSettingsWindow : Window
    { 
        public CbcSettingsWindow()
        {
            FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
            FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();

            BRASATEC.Desktop.Wpf.AltSpecRules.RegisterMVVMHandlers.Register();
        }

        /// <summary>
        /// Gives the sending control a reference to this window through its Tag; the sender must be
        /// a UserControl or the cast throws.
        /// </summary>
        private void SetTagToMe(object sender, RoutedEventArgs e)
        {
            ((UserControl)sender).Tag = this;
        }

    }
}
