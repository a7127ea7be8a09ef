// Stand-in for Prism (Prism.Mvvm.ViewModelLocator): written from the calls this code base makes.
using System;
using System.Windows;
using Prism.Ioc;

namespace Prism.Mvvm
{
    /// <summary>
    /// Finds the view model of a view by name (<c>N.Views.XView</c> to <c>N.ViewModels.XViewModel</c> in the
    /// view's assembly) and sets it as the view's DataContext.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        public static Type GetViewModelType(Type viewType)
        {
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                return;
            }

            var viewModel = ContainerLocator.Container != null
                ? ContainerLocator.Container.Resolve(viewModelType)
                : Activator.CreateInstance(viewModelType);
            setDataContext(view, viewModel);
        }
    }

    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, AutoWireViewModelChanged));

        public static bool? GetAutoWireViewModel(DependencyObject obj) => (bool?)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool? value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Prism's own ViewModelLocator skips auto-wiring while
            // DesignerProperties.GetIsInDesignMode reports the designer; this stub has no such
            // check, so it also wires view models inside the designer.
            if ((bool?)e.NewValue == true)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(d, (view, viewModel) =>
                {
                    if (view is FrameworkElement element)
                    {
                        element.DataContext = viewModel;
                    }
                });
            }
        }
    }
}
