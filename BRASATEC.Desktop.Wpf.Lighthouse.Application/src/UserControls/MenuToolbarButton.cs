/*
 * Toolbar button that builds a new context menu from a list of strings on each click and opens it
 * beneath itself. Every menu entry runs the same shared command and passes its own string as the
 * parameter, so the command decides what to do with the chosen entry.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.UserControls
{
    [ExcludeFromCodeCoverage]
    class MenuToolbarButton : ToolbarButton
    {
        static MenuToolbarButton()
        {
            // Points the default style lookup at this type, so a style keyed by MenuToolbarButton
            // applies instead of the base button's.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(MenuToolbarButton),
                new FrameworkPropertyMetadata(typeof(MenuToolbarButton)));
        }

        public static readonly DependencyProperty MenuItemsSourceProperty =
            DependencyProperty.Register(
                nameof(MenuItemsSource),
                typeof(IEnumerable<string>),
                typeof(MenuToolbarButton),
                new PropertyMetadata(null));

        public IEnumerable<string> MenuItemsSource
        {
            get => (IEnumerable<string>)GetValue(MenuItemsSourceProperty);
            set => SetValue(MenuItemsSourceProperty, value);
        }

        public static readonly DependencyProperty MenuItemCommandProperty =
            DependencyProperty.Register(
                nameof(MenuItemCommand),
                typeof(ICommand),
                typeof(MenuToolbarButton),
                new PropertyMetadata(null));

        public ICommand MenuItemCommand
        {
            get => (ICommand)GetValue(MenuItemCommandProperty);
            set => SetValue(MenuItemCommandProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();

            // With no items source the click does nothing more; an empty source still opens an
            // empty menu.
            if (MenuItemsSource == null) return;

            // A new menu on each click picks up any change in MenuItemsSource since the last
            // opening.
            var contextMenu = new ContextMenu();
            foreach (var item in MenuItemsSource)
            {
                var itemHeader = new MenuItem
                {
                    Header = item,
                    Command = MenuItemCommand,
                    CommandParameter = item
                };

                contextMenu.Items.Add(itemHeader);
            }

            // Anchors the menu to this button and places it below; setting IsOpen shows it
            // immediately.
            contextMenu.PlacementTarget = this;
            contextMenu.Placement = PlacementMode.Bottom;
            contextMenu.IsOpen = true;
        }
    }
}
