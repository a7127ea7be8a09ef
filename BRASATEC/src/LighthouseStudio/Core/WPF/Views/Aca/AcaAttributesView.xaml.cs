/*
 * Code-behind for a user control that opens a named help topic when its help command runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.Aca
{
    [ExcludeFromCodeCoverage]
    public partial class AcaAttributesView: UserControl
    {

        public AcaAttributesView() {
            InitializeComponent();
        }

        public void HelpCommand_Executed(object sender, RoutedEventArgs e) {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("cva-attributes-and-levels");
            // Marking the event handled stops it from bubbling up to ancestor handlers.
            e.Handled = true;
        }
    }
}
