// Stand-in for Infragistics.Windows.Controls.XamTabControl: the plain WPF tab control, which shows
// its tabs and the selected tab's content.
using System.Windows.Controls;

namespace Infragistics.Windows.Controls
{
    public class XamTabControl : TabControl
    {
    }
}
