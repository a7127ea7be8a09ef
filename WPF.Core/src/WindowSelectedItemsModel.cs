/*
 * Pairs a WPF window with a list of selected items in two settable, nullable properties with no
 * logic.
 */
using System.Collections;
using System.Windows;

namespace WPF.Core
{
    public class WindowSelectedItemsModel
    {
        public Window? Window
        {
            get;
            set;
        }

        public IList? Items
        {
            get;
            set;
        }
    }
}
