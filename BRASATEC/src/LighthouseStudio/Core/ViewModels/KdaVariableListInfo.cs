using System.Diagnostics.CodeAnalysis;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
	/// <summary>
	/// Provides a holding mechanism for information about a variable list.
	/// </summary>
	/// <remarks>
	/// This class is necessary because Prism's DataTemplate implementation doesn't support adding different and unrelated ViewModel types directly to
	/// an observable collection and have them correctly render their respective view types. Without this class the KDA feature can't have separation
	/// of list and list style selection because the two lists are of different types and must be added to a singular collection. Having an intermediary
	/// type in the collection enables the separation of these lists while also implementing said separation at the UI level. Templates are configured
	/// to use these 2 properties to find the correct view to use for rendering the list.
	/// </remarks>
	[ExcludeFromCodeCoverage]
	internal class KdaVariableListInfo
	{
		/// <summary>
		/// Gets or sets the type of the list (static or dynamic).
		/// </summary>
		/// <value>
		/// The type of the list.
		/// </value>
		public QListType ListType { get; set; }

		/// <summary>
		/// Gets or sets the name of the list.
		/// </summary>
		/// <value>
		/// The name of the list.
		/// </value>
		public string ListName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show icon.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show icon]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowIcon { get; set; } = true;
	}
}
