using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    ///     This class is a user control used throughout the applications to provide access to information
    ///     about the account that a user is currently logged into.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SawtoothAccountView : UserControl
    {
        public SawtoothAccountView()
        {
            InitializeComponent();
        }
    }
}
