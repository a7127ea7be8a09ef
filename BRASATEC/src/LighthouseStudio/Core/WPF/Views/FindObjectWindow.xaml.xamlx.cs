/*
 * Dialog that lets the user pick one label from a sorted combo box and returns it through
 * SelectedObject with DialogResult true. Initialize sorts and stores the labels, and the Find
 * button maps the combo box index back into that same sorted array.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic ;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace LighthouseStudio.Core.WPF.Views ;

[ExcludeFromCodeCoverage]
internal partial class FindObjectWindow
{
    public FindObjectWindow()
    {
        InitializeComponent();
    }

    private string[] _objectLabels;

    public void Initialize(IEnumerable<string> objectLabels, IComparer<string> labelComparer = null, string selectedObject = null, string headerLabel = null)
    {
        // A null comparer makes OrderBy use the default string comparer; the sorted array is kept
        // so that SelectedIndex maps straight to a label.
        this._objectLabels = objectLabels.OrderBy(x => x, labelComparer).ToArray() ;

        _labelsComboBox.ItemsSource = _objectLabels;

        if (!string.IsNullOrEmpty(selectedObject))
            _labelsComboBox.SelectedIndex = _objectLabels.IndexOf(x => x == selectedObject);

        if (!string.IsNullOrEmpty(headerLabel))
            Title = headerLabel;
    }

    public string SelectedObject { get; private set; }

    private void LabelsComboBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Find is enabled only while the combo box has a selected item.
        _findButton.IsEnabled = _labelsComboBox.SelectedIndex >= 0;
    }

    private void FindButton_Click(object sender, RoutedEventArgs e)
    {
        // DialogResult is set only with a selection, so a press without one leaves the dialog open.
        if (_labelsComboBox.SelectedIndex >= 0)
        {
            SelectedObject = _objectLabels[_labelsComboBox.SelectedIndex];
            DialogResult = true;
            Close();
        }
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
