/*
 * Bindable checkbox item holding a name, an index (-1 until assigned) and a checked state. Setting
 * IsChecked stores the value and then calls the optional CheckChangedAction so a parent can react.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    [ExcludeFromCodeCoverage]
    public class CbcMergedRowAttributeViewModel : BindableBase
    {
        private string _name = string.Empty;
        private int _index = -1;
        private bool _isChecked;
        private Action? _checkChangedAction;
        public string Name
        { 
            get => _name;
            set => SetProperty(ref _name, value); 
        }

        public int Index
        {
            get => _index;
            set => SetProperty(ref _index, value); 
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetProperty(ref _isChecked, value);
                // The callback runs on every set, even when the value is unchanged and SetProperty
                // raised no notification.
                CheckChangedAction?.Invoke();
            }
        }

        public Action? CheckChangedAction
        {
            get => _checkChangedAction;
            set => SetProperty(ref _checkChangedAction, value);
        }
    }
}
