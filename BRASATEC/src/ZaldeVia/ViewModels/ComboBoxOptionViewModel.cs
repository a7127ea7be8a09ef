/*
 * Holds one combo box choice: a display name plus an enabled flag that notifies the view on every
 * set. Clone copies both into a new instance.
 */
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ComboBoxOptionViewModel : ViewModelBase
    {
        bool isenabled;
        public string Name { get; set; }
        public bool IsEnabled
        {
            get { return isenabled; }
            set { isenabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        public ComboBoxOptionViewModel Clone()
        {
            return new ComboBoxOptionViewModel { IsEnabled = IsEnabled, Name = Name };
        }
    }
}
