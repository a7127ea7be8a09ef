/*
 * Account panel user control whose constructor loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeRex.Views
{
    /// <summary>
    /// Interaction logic for SawtoothAccountView.xaml
    /// </summary>
    public partial class SawtoothAccountView : UserControl
    {
        public SawtoothAccountView()
        {
            InitializeComponent();
        }
    }
}
