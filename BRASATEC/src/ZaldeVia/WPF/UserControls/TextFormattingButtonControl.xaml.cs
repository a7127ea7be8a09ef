/*
 * Button control that edits a FormattedText value in a dialog. Its command opens a
 * FormatEditorForm on a clone of the bound value through the bound dialog service. Only when the
 * dialog returns true does the edited value replace FormattedText, which then flows back to the
 * binding source. Its text is also passed to the view model's SaveValFunc.
 */
using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

using Prism.Commands;
using System.Windows.Input;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.UserControls {
/// <summary>
/// Interaction logic for TextFormattingButtonControl.xaml
/// </summary>
public partial  class TextFormattingButtonControl: UserControl 
{
    /// <summary>
    /// Binds two-way by default, so the assignment after a confirmed dialog updates the bound
    /// source without Mode=TwoWay in markup.
    /// </summary>
    public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.Register(
        "FormattedText", typeof(FormattedText), typeof(TextFormattingButtonControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty ShowAlignProperty = DependencyProperty.Register(
        "ShowAlign", typeof(bool), typeof(TextFormattingButtonControl), new PropertyMetadata(true));

    /// <summary>
    /// The PropertyChangedCallback overload is chosen here, so no change callback is registered and
    /// the default value stays null.
    /// </summary>
    public static readonly DependencyProperty DialogServiceProperty = DependencyProperty.Register(
        "DialogService",typeof(IDialogService), typeof(TextFormattingButtonControl), new PropertyMetadata(default(PropertyChangedCallback)));

    public static readonly DependencyProperty ShowTextFormattingOptionsCommandProperty= DependencyProperty.Register(
        "ShowTextFormattingOptionsCommand",typeof(ICommand), typeof(TextFormattingButtonControl), new PropertyMetadata(default(PropertyChangedCallback)));

    public TextFormattingButtonControl() 
    {
        InitializeComponent();

        // Created per instance in the constructor so each control's command runs its own execute
        // method; a metadata default would be shared by all instances.
        ShowTextFormattingOptionsCommand=new DelegateCommand(ShowTextFormattingOptionsExecute);
    }

    public FormattedText FormattedText
    {
        get { return (FormattedText) GetValue(FormattedTextProperty); }
        set { SetValue(FormattedTextProperty, value); }
    }

    public bool ShowAlign
    {
        get { return (bool) GetValue(ShowAlignProperty); }
        set { SetValue(ShowAlignProperty, value); }
    }

    public IDialogService DialogService
    {
        get { return (IDialogService) GetValue(DialogServiceProperty); }
        set { SetValue(DialogServiceProperty, value); }
    }

    public ICommand ShowTextFormattingOptionsCommand
    {
        get { return (ICommand) GetValue(ShowTextFormattingOptionsCommandProperty); }
        set { SetValue(ShowTextFormattingOptionsCommandProperty, value); }
    }

    /// <summary>
    /// Both FormattedText and DialogService must be set when the command runs, since Clone and Show
    /// are called on them directly.
    /// </summary>
    private void ShowTextFormattingOptionsExecute()
    {
        using (var dlg = new FormatEditorForm())
        {
            // A clone is passed so edits made in the dialog reach the bound value only if the user
            // confirms.
            dlg.Initialize(DialogService, FormattedText.Clone(), null, ShowAlign);
            
            var result = DialogService.Show(dlg, true);
            if (result == true)
            {
                FormattedText = dlg.FormattedText;

                // The save callback receives the new text, and runs only when the DataContext is a
                // LargeSyntaxEditorControlViewModel with a non-null SaveValFunc.
                if (DataContext is LargeSyntaxEditorControlViewModel vm1)
                    vm1.SaveValFunc?.Invoke(FormattedText.Text);
            }
        }
    }
}
}
