/*
 * One shelf row with an editable count. RowText is Index plus one, so Index 0 shows "Shelf 1", and
 * setting Index also notifies RowText so that bindings refresh both.
 */
using Prism.Mvvm;

namespace BRASATEC.ZaldeVia.ViewModels
{
	public class NumConceptsPerRowViewModel : BindableBase
	{
		private int _value;

		private int _index;

		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
				RaisePropertyChanged(nameof(Index));
				RaisePropertyChanged(nameof(RowText));
			}
		}

		public string RowText
		{
			get
			{
				return $"Shelf {Index + 1}";
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				RaisePropertyChanged(nameof(Value));
			}
		}
	}
}
