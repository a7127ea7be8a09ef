using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Base of the view models that raise their property changes themselves.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
