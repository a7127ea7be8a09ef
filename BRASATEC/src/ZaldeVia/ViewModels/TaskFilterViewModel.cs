/*
 * Holds the check-box options for a filter. Replacing Items notifies bindings, while changes
 * inside the collection rely on ObservableCollection's own events.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class TaskFilterViewModel : BindableBase
    {
		private ObservableCollection<CheckBoxOptionViewModel> _items;

		public ObservableCollection<CheckBoxOptionViewModel> Items
		{
			get
			{
				return _items;
			}

			set
			{
				_items = value;
				RaisePropertyChanged(nameof(Items));
			}
		}
	}
}
