// Stand-in for Infragistics.Controls.Menus: the menu and its items are the plain WPF menu and menu
// items, which open, run their commands and raise Click.
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
    public class XamMenu : Menu
    {
    }

    public class XamMenuItem : MenuItem
    {
    }
}
