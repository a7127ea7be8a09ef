/*
 * Code-behind for a user control whose help command opens a fixed help topic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.Aca
{
    [ExcludeFromCodeCoverage]
    public partial class AcaSettingsDesignTabView: UserControl
    {

        public AcaSettingsDesignTabView()
        {
            InitializeComponent();
        }

        public void F1HelpCommand_Executed(object sender, RoutedEventArgs e)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("aca-control-parameters");
            // Handling the event keeps it from reaching outer help handlers as it bubbles.
            e.Handled = true;
        }

    }
}
