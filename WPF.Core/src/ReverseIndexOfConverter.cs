/*
 * Multi-binding converter that returns an item's position counted from the end of an ItemsControl,
 * via its generated container.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPF.Core
{
    public class ReverseIndexOfConverter : IMultiValueConverter
    {
        public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            var itemsControl = values[0] as ItemsControl;
            var child = values[1];

            var container = itemsControl!.ItemContainerGenerator.ContainerFromItem(child);
            // An item with no generated container yet leaves the target unchanged.
            if (container is null) return Binding.DoNothing;

            var index = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
            // With 5 items, index 0 gives 5 and index 4 gives 1, so the result is a one-based
            // position from the end.
            return itemsControl.ItemContainerGenerator.Items.Count - index;
        }

        public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
            => targetTypes.Select(t => Binding.DoNothing).ToArray();
    }
}
