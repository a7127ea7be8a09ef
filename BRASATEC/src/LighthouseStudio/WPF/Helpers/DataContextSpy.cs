/*
 * Exposes the DataContext at its position so that XAML objects outside the visual tree, such as
 * resources, can bind to it. Being a Freezable lets it receive the inherited context. The
 * constructor binds its own DataContext to that context, and coercion may swap a collection for
 * the current item of its default view.
 */
using System.Windows;
using System.Windows.Data;

namespace BRASATEC.LighthouseStudio.WPF.Helpers
{
    [System.Obsolete("May want to refactor to Desktop.Wpf.Application.BindingProxy")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class DataContextSpy : Freezable
    {
        /// <summary>
        /// Reuses FrameworkElement's DataContext property with a coerce callback, so every incoming
        /// value passes through OnCoerceDataContext.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(
                typeof(DataContextSpy),
                new PropertyMetadata(null, null, OnCoerceDataContext));

        public DataContextSpy()
        {
            // A Binding with no path yields the whole inherited DataContext.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
            IsSynchronizedWithCurrentItem = true;
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }

        private static object OnCoerceDataContext(DependencyObject depObj, object value)
        {
            DataContextSpy spy = depObj as DataContextSpy;
            if (spy == null)
                return value;
            if (spy.IsSynchronizedWithCurrentItem)
            {
                System.ComponentModel.ICollectionView? cv = CollectionViewSource.GetDefaultView(value);
                // When no default view is returned, the value passes through unchanged.
                if (cv != null)
                    return cv.CurrentItem;
            }

            return value;
        }

        /// <summary>
        /// Freezable needs this to create copies. The new instance runs the constructor again and
        /// so sets up its own binding.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
