using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    public partial class WpfScriptTextBoxControl : UserControl
    {
        public static readonly DependencyProperty ShowHtmlToolbarProperty = DependencyProperty.Register(
            "ShowHtmlToolbar", typeof(bool), typeof(WpfScriptTextBoxControl), new PropertyMetadata(true));

        /// <summary>
        /// A single-line editor with no outlining, so it acts like a text box that has syntax
        /// colouring.
        /// </summary>
        public WpfScriptTextBoxControl()
        {
            InitializeComponent();
            MyText.Document.Multiline = false;
            MyText.Document.Outlining.Mode = OutliningMode.None;
        }

        public bool ShowHtmlToolbar
        {
            get { return (bool)GetValue(ShowHtmlToolbarProperty); }
            set { SetValue(ShowHtmlToolbarProperty, value); }
        }

        public static readonly DependencyProperty ShowFormattingProperty = DependencyProperty.Register(
            "ShowFormatting", typeof(bool), typeof(WpfScriptTextBoxControl), new PropertyMetadata(true));

        public bool ShowFormatting
        {
            get { return (bool)GetValue(ShowFormattingProperty); }
            set { SetValue(ShowFormattingProperty, value); }
        }

        // Occurs when this syntax editor box loses focus. Hide the prompt so it doesn't cover the design controls.
        private void MyTextHost_LostFocus(object sender, RoutedEventArgs e)
        {
            MyText.IntelliPrompt.ParameterInfo.Hide();
        }

        private void MyControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The DataContext must be a LargeSyntaxEditorControlViewModel, or the cast throws; a
            // null DataContext here throws a NullReferenceException.
            LargeSyntaxEditorControlViewModel viewModel = (LargeSyntaxEditorControlViewModel)DataContext;
            // Setting Text raises MyText_TextChanged, which writes the same text back to the view
            // model.
            MyText.Text = viewModel.FormattedText.Text;
            MyText.Document.Language = viewModel.Language;
        }

        private void SyntaxEditorButtonControl_TextChanged(object sender, EventArgs e)
        {
            //Called when the button control changes the text externally (like bold or italic, or insert html)
            //We have to take the new text from the button control and put it into the syntax editor.
            LargeSyntaxEditorControlViewModel viewModel = (LargeSyntaxEditorControlViewModel)DataContext;
            // The comparison stops an update from echoing back, because setting MyText.Text raises
            // TextChanged, which writes to the view model again.
            if (MyText.Text != viewModel.FormattedText.Text)
            {
                MyText.Text = viewModel.FormattedText.Text;
                // Reparse updates the highlighting after an outside change to the text.
                MyText.Document.Reparse();
            }
        }

        private void MyText_TextChanged(object sender, EventArgs e)
        {
            //Called when the text in the html editor was manually changed -- push up this change to the myPage viewmodel.
            //Pushing down to do this sets up an endless loop.
            SendTextBackToVM();
        }

        /// <summary>
        /// The editor's text is the source written to the view model on every change.
        /// </summary>
        private void SendTextBackToVM()
        {
            LargeSyntaxEditorControlViewModel viewModel = (LargeSyntaxEditorControlViewModel)DataContext;
            viewModel.FormattedText.Text = MyText.Text;
        }
    }
}
