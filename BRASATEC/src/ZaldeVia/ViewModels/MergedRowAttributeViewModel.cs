/*
 * Checkbox item for one attribute in the merged-row dialog. Index is its position in the label
 * list, and every IsChecked set notifies bindings and then runs CheckChangedAction if one is set.
 */
using System;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class MergedRowAttributeViewModel : ViewModelBase
    {
        private bool _isChecked;

        public string Name { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                this.CheckChangedAction?.Invoke();
            }
        }

        public int Index { get; set; }

        public Action CheckChangedAction { get; internal set; }
    }
}
