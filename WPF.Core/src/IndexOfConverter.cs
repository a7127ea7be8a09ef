/*
 * Multi-binding converter that returns the zero-based index of an item's generated container
 * within an ItemsControl.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPF.Core
{
    public class IndexOfConverter : IMultiValueConverter
    {
        public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // values[0] must be the ItemsControl and values[1] the item; the null-forgiving use
            // below throws if values[0] is not an ItemsControl.
            var itemsControl = values[0] as ItemsControl;
            var child = values[1];

            var container = itemsControl!.ItemContainerGenerator.ContainerFromItem(child);
            // No container exists yet for an ungenerated item, so DoNothing leaves the target
            // value unchanged.
            if (container is null) return Binding.DoNothing;

            return itemsControl.ItemContainerGenerator.IndexFromContainer(container);
        }

        public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
            => targetTypes.Select(t => Binding.DoNothing).ToArray();
    }
}
