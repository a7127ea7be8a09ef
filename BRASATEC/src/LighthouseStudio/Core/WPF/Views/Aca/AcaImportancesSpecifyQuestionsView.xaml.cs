/*
 * Code-behind for a window holding a data grid. Once the window has loaded, it attaches a style
 * selector to the grid's ErrorMessage field and hooks a handler that selects each cell as it
 * enters edit mode. The selector picks one of three styles, taken from the window's resources,
 * according to the cell's text.
 */
using Infragistics.Windows.DataPresenter;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.Aca
{
	[ExcludeFromCodeCoverage]
	public partial class AcaImportancesSpecifyQuestionsView : Window
	{
		public AcaImportancesSpecifyQuestionsView()
		{
			InitializeComponent();
			Loaded += WindowLoaded;
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			// Each 'as' cast yields null when the key's resource is not a Style, and the selector
			// then hands that null back for the matching case.
			var errorStyle = Resources["ErrorStyle"] as Style;
			var warningStyle = Resources["WarningStyle"] as Style;
			var defaultStyle = Resources["DefaultStyle"] as Style;
			SpecifyQuestionsGrid.DefaultFieldLayout.Fields["ErrorMessage"].Settings.CellValuePresenterStyleSelector = new ErrorAndWarningCellStyleSelector(errorStyle, warningStyle, defaultStyle);

			SpecifyQuestionsGrid.EditModeStarting += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.EditModeStartingEventArgs>(this.XamDataGrid_EditModeStarting_1);
		}
		void XamDataGrid_EditModeStarting_1(object sender, Infragistics.Windows.DataPresenter.Events.EditModeStartingEventArgs e)
		{
			e.Cell.IsSelected = true;
		}


		public class ErrorAndWarningCellStyleSelector : StyleSelector
		{
			public Style DefaultStyle { get; set; }
			public Style WarningStyle { get; set; }
			public Style ErrorStyle { get; set; }

			internal ErrorAndWarningCellStyleSelector(Style errorStyle, Style warningStyle, Style defaultStyle)
			{
				DefaultStyle = defaultStyle;
				WarningStyle = warningStyle;
				ErrorStyle = errorStyle;
			}

			/// <summary>
			/// The checks run in order and are case-sensitive, so text containing both "ERROR" and
			/// "Warning:" gets ErrorStyle, while "Error" alone or a null value gets DefaultStyle.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				// This direct cast throws InvalidCastException if the container is not a
				// CellValuePresenter.
				var cvp = (CellValuePresenter)container;
				var cellValue = cvp.Value;
				if (cellValue != null)
				{
					if (cellValue.ToString().Contains("ERROR"))
					{
						return ErrorStyle;
					}
					if (cellValue.ToString().Contains("Warning:"))
					{
						return WarningStyle;
					}
				}

				return DefaultStyle;
			}
		}

	}
}
