namespace BRASATEC.Desktop.Wpf.Lighthouse.Core.Views {
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;
    using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

    /// <summary>
    /// Interaction logic for SpellCheckerSettingsWindow.xaml
    /// </summary>
    [SavesWindowStateInfo]
    [ExcludeFromCodeCoverage]
    public partial class SpellCheckerSettingsWindow {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpellCheckerSettingsWindow"/> class.
        /// </summary>
        public SpellCheckerSettingsWindow() {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is only cleared, so there is nothing to
            // scroll to.
            if (e.AddedItems.Count > 0)
            {
                ((ListBox)sender).ScrollIntoView(e.AddedItems[0]);
            }
        }
    }
}
