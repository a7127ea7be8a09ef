/*
 * Code-behind for a spell-check window that tries to keep the run held in _highlightedRun visible
 * each time the rich text box's text changes.
 */
namespace BRASATEC.Desktop.Wpf.Lighthouse.Core.Views {
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

    /// <summary>
    /// Interaction logic for SpellCheckerWindow.xaml
    /// </summary>
    [SavesWindowStateInfo]
    [ExcludeFromCodeCoverage]
    public partial class SpellCheckerWindow {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpellCheckerWindow"/> class.
        /// </summary>
        public SpellCheckerWindow() {
            InitializeComponent();
        }

        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is scrolled while no run is set.
            if (_highlightedRun != null)
            {
                // GetCharacterRect gives the rectangle of the run's first character. Its Y
                // coordinate is passed straight to ScrollToVerticalOffset.
                Rect runPos = _highlightedRun.ContentStart.GetCharacterRect(System.Windows.Documents.LogicalDirection.Forward);
                _richTextBox.ScrollToVerticalOffset(runPos.Y);

                // After the offset jump, BringIntoView also asks the enclosing scrolling host to
                // show the run.
                _highlightedRun.BringIntoView();
            }
        }
    }
}
