/*
 * When the window loads, focuses the project label input and selects its text so that typing
 * replaces it. The null check skips this if the field is unset.
 */
using System;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views
{
/// <summary>
/// Interaction logic for CreateProjectWindow.xaml
/// </summary>
public partial class CreateProjectWindow
{
	public CreateProjectWindow()
	{
		InitializeComponent();
	}

	private void Window_Loaded(object sender, EventArgs e)
	{
		if (_projectLabelMaskedInput != null)
		{
			_projectLabelMaskedInput.Focus();
			_projectLabelMaskedInput.SelectAll();
		}
	}
}
}
