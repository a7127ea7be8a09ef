/*
 * Toggle button that opens a ContextMenu directly below itself while checked and closes it when
 * unchecked; closing the menu any other way unchecks the button. The menu can be assigned through
 * Menu, or built from MenuSource, which creates a ContextMenu when none exists and binds its
 * items.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BRASATEC.ZaldeVia.WPF.ViewHelpers
{
    internal class MenuButton : ToggleButton
    {
        #region MenuProperty

        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register("Menu", typeof(ContextMenu), typeof(MenuButton),
                new PropertyMetadata(null, OnMenuChanged));

        public ContextMenu Menu
        {
            get { return (ContextMenu)GetValue(MenuProperty); }
            set { SetValue(MenuProperty, value); }
        }

        private static void OnMenuChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((MenuButton)sender).OnMenuChanged(e);
        }

        /// <summary>
        /// A null menu is skipped. The handlers read the Menu property when they run, so they
        /// always act on the current menu rather than the one set here.
        /// </summary>
        private void OnMenuChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Menu == null) return;
            Menu.PlacementTarget = this;
            Menu.Placement = PlacementMode.Bottom;

            Checked += (a, b) => { Menu.IsOpen = true; };
            Unchecked += (a, b) => { Menu.IsOpen = false; };
            // Resetting IsChecked raises Unchecked, which sets IsOpen false on the menu that is
            // already closed and keeps the toggle in step with the menu.
            Menu.Closed += (a, b) => { IsChecked = false; };
        }

        #endregion

        #region MenuSourceProperty

        public static readonly DependencyProperty MenuSourceProperty =
            DependencyProperty.Register(
                "MenuSource", typeof(IEnumerable), typeof(MenuButton),
                new PropertyMetadata(null, OnMenuSourceChanged)
            );

        public IEnumerable MenuSource
        {
            get { return (IEnumerable)GetValue(MenuSourceProperty); }
            set { SetValue(MenuSourceProperty, value); }
        }

        private static void OnMenuSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((MenuButton)sender).OnMenuSourceChanged(e);
        }

        /// <summary>
        /// A menu created here is assigned through the Menu property, so OnMenuChanged sets
        /// placement and hooks up the handlers before ItemsSource is set. Setting MenuSource to
        /// null clears the items but keeps the menu.
        /// </summary>
        private void OnMenuSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Menu == null)
            {
                Menu = new ContextMenu();
            }

            Menu.ItemsSource = e.NewValue as IEnumerable;
        }

        #endregion
    }
}
