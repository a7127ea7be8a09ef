/*
 * Code-behind for a larger syntax editor bound to a LargeSyntaxEditorControlViewModel. It loads
 * the view model's text and language when the data context changes. It pushes every document edit
 * out through SaveValFunc and FormattedTextChanged, and it copies the editor text into
 * FormattedText on focus loss. When DataContext is some other type, the handlers leave the view
 * model alone.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    /// <summary>
    /// Interaction logic for LargeSyntaxEditorControl.xaml
    /// </summary>
	public partial class LargeSyntaxEditorControl
    {
        public static readonly DependencyProperty ShowFormattingProperty =
            DependencyProperty.Register("ShowFormatting", typeof(bool), typeof(LargeSyntaxEditorControl),
                new PropertyMetadata(true));

        public bool ShowFormatting
        {
            get { return (bool) GetValue(ShowFormattingProperty); }
            set { SetValue(ShowFormattingProperty, value); }
        }
        public LargeSyntaxEditorControl()
        {
            InitializeComponent();
        }

        private void MyTextHost_LostFocus(object sender, RoutedEventArgs e)
        {
            if (DataContext is LargeSyntaxEditorControlViewModel context)
            {
                if (context.FormattedText != null)
                    context.FormattedText.Text = MyText.Text;
                context.FormattedTextChanged();
            }
            
            MyText.IntelliPrompt.ParameterInfo.Hide();
        }

        private void MyControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is LargeSyntaxEditorControlViewModel context)
            {
                MyText.Text = context.FormattedText?.Text;
                // The cast throws if the view model's Language is not a SyntaxLanguage. A null
                // language passes the cast.
                MyText.Document.Language = (SyntaxLanguage)context.Language;
            }
        }

        private void SyntaxEditorButtonControl_TextChanged(object sender, System.EventArgs e)
        {
            if (DataContext is LargeSyntaxEditorControlViewModel vm)
            {
                MyText.Text = vm.FormattedText?.Text;
            }
            // Reparse runs even without a view model, so highlighting is rebuilt for the current
            // text.
            MyText.Document.Reparse();
        }

        private void MyText_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            if (DataContext is LargeSyntaxEditorControlViewModel context)
            {
                // Runs on each document modification, so SaveValFunc receives the full text after
                // every change, not only on focus loss.
                context.SaveValFunc?.Invoke(e.Document.Text);
                context.FormattedTextChanged();
            }
        }
    }
}
