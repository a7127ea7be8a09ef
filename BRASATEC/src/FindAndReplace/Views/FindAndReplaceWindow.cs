/*
 * Code-behind for the find-and-replace dialog. It focuses the Find control once the window loads,
 * and OK sets DialogResult to true, which closes a modally shown window.
 */
using System.Windows;
using System.Windows.Controls;

namespace FindAndReplace.Views
{
	[BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.SavesWindowStateInfoAttribute]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage] 
	internal partial class FindAndReplaceWindow 
	{
		public FindAndReplaceWindow() =>
			InitializeComponent();

		private void FindAndReplaceWindow_Loaded(object sender, RoutedEventArgs e) =>
			Find.Focus();

		private void Ok_Click(object sender, RoutedEventArgs e) =>
			DialogResult = true;
	}
}
