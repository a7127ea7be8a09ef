/*
 * Wraps one named checkbox choice for binding, tracks whether the user has changed it since
 * construction, and announces that through IsDirtyChanged.
 */
using System;
using Prism.Mvvm;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class CheckBoxOptionViewModel : BindableBase
    {
        #region Fields

        private bool ischecked;
        private bool isdirty;

        #endregion
        #region Properties

        public string Name { get; set; }

        public bool IsEnabled { get; set; }

        public int RealIdx { get; set; }

        /// <summary>
        /// Only a real change marks the option dirty and notifies; the constructor writes the field
        /// directly, so the initial value never counts as a change.
        /// </summary>
        public bool IsChecked
        {
            set
            {
                if(value != ischecked)
                {
                    ischecked = value;
                    IsDirty = true;

                    RaisePropertyChanged(nameof(IsChecked));
                }
            }
            get
            {
                return ischecked;
            }
        }

        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// The private setter is only ever given true here, so once set the flag stays set, and
        /// IsDirtyChanged fires on every real toggle even when the option is already dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isdirty;
            }
            private set
            {
                isdirty = value;
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
        #region Ctor

        public CheckBoxOptionViewModel(string name, bool ischecked)
        {
            Name = name;
            this.ischecked = ischecked;
        }

        #endregion

    }
}
