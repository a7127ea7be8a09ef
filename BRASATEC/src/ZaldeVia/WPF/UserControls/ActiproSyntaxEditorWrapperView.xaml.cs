/*
 * Hosts a single-line syntax editor that mirrors the text of a LargeSyntaxEditorControlViewModel.
 * Text read from the view model passes through MultiToSingleLine before it is shown, and user
 * edits go back through SingleToMultiLine into vm.FormattedText and the view model's SaveValFunc.
 * The editor is refilled when the DataContext changes and when the companion button control
 * reports a text change. Losing focus only closes the parameter-info popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.WPF.UserControls {
/// <summary>
/// Interaction logic for ActiproSyntaxEditorWrapperView.xaml
/// </summary>
public partial class ActiproSyntaxEditorWrapperView : UserControl
{
    /// <summary>
    /// Defaults to true, as does ShowFormatting below.
    /// </summary>
    public static readonly DependencyProperty ShowHtmlToolbarProperty = DependencyProperty.Register(
        "ShowHtmlToolbar", typeof(bool), typeof(ActiproSyntaxEditorWrapperView), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowFormattingProperty = DependencyProperty.Register(
        "ShowFormatting", typeof(bool), typeof(ActiproSyntaxEditorWrapperView), new PropertyMetadata(true));

    /// <summary>
    /// Defaults to null until a dialog service is bound.
    /// </summary>
    public static readonly DependencyProperty DialogServiceProperty = DependencyProperty.Register(
        "DialogService", typeof(IDialogService), typeof(ActiproSyntaxEditorWrapperView), new PropertyMetadata(null));



    public ActiproSyntaxEditorWrapperView()
    {
        InitializeComponent();
        // The document holds one line only, which is why view-model text is flattened with
        // MultiToSingleLine before it is assigned.
        MyText.Document.Multiline = false;
        MyText.Document.Outlining.Mode = OutliningMode.None;
    }

    public bool ShowHtmlToolbar
    {
        get { return (bool)GetValue(ShowHtmlToolbarProperty); }
        set { SetValue(ShowHtmlToolbarProperty, value); }
    }

    public bool ShowFormatting
    {
        get { return (bool)GetValue(ShowFormattingProperty); }
        set { SetValue(ShowFormattingProperty, value); }
    }

    public IDialogService DialogService
    {
        get { return (IDialogService)GetValue(DialogServiceProperty); }
        set { SetValue(DialogServiceProperty, value); }
    }

    private void MyTextHost_LostFocus(object sender, RoutedEventArgs e)
    {
        this.MyText.IntelliPrompt.ParameterInfo.Hide();
    }

    private void MyControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Any other DataContext, including null, leaves the editor's current text and language
        // unchanged.
        if (DataContext is LargeSyntaxEditorControlViewModel vm)
        {
            // A null FormattedText and a null Text both become an empty string here.
            this.MyText.Text = (vm.FormattedText?.Text ?? string.Empty).MultiToSingleLine();     
            this.MyText.Document.Language = (SyntaxLanguage)vm.Language;
        }
    }

    private void SyntaxEditorButtonControl_TextChanged(object sender, EventArgs e)
    {
        if (DataContext is LargeSyntaxEditorControlViewModel vm)
        {
           string newText = (vm.FormattedText?.Text ?? string.Empty).MultiToSingleLine();
           // Comparing first means an already matching text neither resets the editor nor triggers
           // a reparse.
           if (MyText.Text != newText)
           {
               MyText.Text = newText;
               // Reparse runs so the language's parsing reflects the replaced text.
               MyText.Document.Reparse();
           }
        }
    }

    private void MyText_TextChanged(object sender, EventArgs e)
    {
        if (DataContext is LargeSyntaxEditorControlViewModel vm)
        {
            // Restores the multi-line form before storing. A null vm.FormattedText is skipped,
            // like the null-tolerant reads above.
            string multiLineText = MyText.Text.SingleToMultiLine();
            if (vm.FormattedText != null)
                vm.FormattedText.Text = multiLineText;
            // The save callback runs even when FormattedText is null, and is skipped only when
            // SaveValFunc itself is null.
            vm.SaveValFunc?.Invoke(multiLineText);
        }
    }
}
}
