using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.WPF.UserControls
{
    /// <summary>
    /// Adds a bottom margin by default
    /// </summary>
    public class StackSection : StackPanel
    {
        public StackSection()
        {
            Margin = new Thickness(0, 0, 0, 6);
        }
    }
}
