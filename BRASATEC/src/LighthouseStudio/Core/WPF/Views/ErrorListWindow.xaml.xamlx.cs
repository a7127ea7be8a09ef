/*
 * Dialog that lists error query results and reports the user's choice through DialogResult.
 * Initialize must be called after construction to fill the list and to choose between a yes/no
 * question and a close-only form.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BRASATEC.Desktop.Application.Abstractions;

namespace LighthouseStudio.Core.WPF.Views ;

[ExcludeFromCodeCoverage]
public partial class ErrorListWindow
{
    public ErrorListWindow()
    {
        InitializeComponent();
    }

    public void Initialize(IEnumerable<ErrorQueryResult> errors, bool allowContinue = false, bool showHeader = true)
    {
        // Clearing first lets Initialize be called again without duplicating items.
        _errorQueryResults.Items.Clear();

        foreach (ErrorQueryResult error in errors)
        {
            _errorQueryResults.Items.Add(error);
        }

        // Without permission to continue, the yes button is hidden, and the no button, relabeled
        // Close, becomes the only way out and sets DialogResult to false.
        if (!allowContinue)
        {
            _header.Text = $"The following errors must be fixed before continuing:";

            _yesButton.Visibility = Visibility.Collapsed;
            _noButton.Content     = "Close";
        }

        if (!showHeader)
            _header.Visibility = Visibility.Collapsed;
    }

    private void YesButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    private void NoButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
