using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.UserControls
{
    /// <summary>
    /// ToolbarButton that opens a ContextMenu when clicked.
    /// </summary>
    internal class MenuToolbarButton : ToolbarButton
    {
        public static readonly DependencyProperty MenuItemsSourceProperty = DependencyProperty.Register("MenuItemsSource", typeof(IEnumerable<string>), typeof(MenuToolbarButton), new PropertyMetadata(null));
        public static readonly DependencyProperty MenuItemCommandProperty = DependencyProperty.Register("MenuItemCommand", typeof(ICommand), typeof(MenuToolbarButton), new PropertyMetadata(null));

        static MenuToolbarButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuToolbarButton), new FrameworkPropertyMetadata(typeof(MenuToolbarButton)));
        }

        public IEnumerable<string> MenuItemsSource
        {
            get => (IEnumerable<string>)GetValue(MenuItemsSourceProperty);
            set => SetValue(MenuItemsSourceProperty, value);
        }
        public ICommand MenuItemCommand
        {
            get => (ICommand)GetValue(MenuItemCommandProperty);
            set => SetValue(MenuItemCommandProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();

            // Check if there is an ItemSource to display
            // On Click, (if button is not enabled, there is no click at all) 
            // create a ContextMenu, set Command and CommandParameter for every 
            // attached action, then display it just below the button.
            if (MenuItemsSource == null)
                return;

            // A new menu is built on every click, so changes to MenuItemsSource show on the next
            // click without any change tracking.
            var menu = new ContextMenu();
            // Each menu item passes its own string as the command parameter, so one command serves
            // every entry; a null MenuItemCommand gives items that do nothing.
            foreach (string item in MenuItemsSource)
            {
                var menuItem = new MenuItem()
                {
                    Header = item,
                    Command = MenuItemCommand,
                    CommandParameter = item
                };
                menu.Items.Add(menuItem);
            }
            // Placing the menu at the bottom of the button drops it down below the button rather
            // than at the mouse position.
            menu.PlacementTarget = this;
            menu.Placement = PlacementMode.Bottom;
            menu.IsOpen = true;
        }
    }
}
