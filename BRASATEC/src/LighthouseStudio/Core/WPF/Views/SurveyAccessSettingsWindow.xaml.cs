/*
 * Code-behind for the survey access settings window. It scrolls the surrounding scroll viewer to
 * the bottom whenever the access items control grows taller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    [SavesWindowStateInfo]
    [ExcludeFromCodeCoverage]
    public partial class SurveyAccessSettingsWindow : Window
    {
        public SurveyAccessSettingsWindow()
        {
            InitializeComponent();

            accessItemsControl.SizeChanged += SizeChangedEvent;
        }

        private void SizeChangedEvent(object sender, SizeChangedEventArgs args)
        {
            if (args.HeightChanged)
            {
                // Shrinking leaves the scroll position alone; only growth, such as an added row,
                // brings the bottom into view.
                if (args.NewSize.Height > args.PreviousSize.Height)
                {
                    variableScrollViewer.ScrollToBottom();
                }
            }
        }
    }
}
