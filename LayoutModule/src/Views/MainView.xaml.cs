namespace LayoutModule.Views
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : IMainView
    {
        /// <summary>
        /// Private field from windows system for properly showing tool menus.
        /// </summary>
        private static readonly FieldInfo _menuDropAlignmentField;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainView"/> class.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the control is loaded, fixes the visibility of the toolbar overflow button.
        /// </summary>
        /// <param name="sender">The object, which called event.</param>
        /// <param name="e">The event parameters.</param>
        private void MainViewControl_Loaded(object sender, RoutedEventArgs e)
        {
            FixToolBarOverflowVisibility(MenuIconsToolbar);
        }

        /// <summary>
        /// Fixes a bug where the overflow button is always visible, even when all toolbar buttons are present
        /// inside the main toolbar area. Instead, the overflow button is only shown when it is enabled.
        /// </summary>
        /// <param name="toolBar">The tool bar that needs fixing.</param>
        private void FixToolBarOverflowVisibility(ToolBar toolBar)
        {
            // The overflow button exists only after the template is applied, so the lookup is
            // deferred into this action.
            Action fix = () =>
                         {
                             // A custom template without an element of this name yields null, and
                             // the toolbar is then left unchanged.
                             var overflowButton = (ButtonBase)toolBar.Template.FindName("OverflowButton", toolBar);
                             if (overflowButton != null)
                             {
                                 // Name is not part of the object model! But we can bind to the property instead, making
                                 // sure this is bound to "IsEnabled", which means that the overflow button is enabled if
                                 // there are items in the overflow list. With this, the overflow button is only visible
                                 // if the list actually has items
                                 // <WPF4 hack>
                                 overflowButton.SetBinding(
                                        VisibilityProperty,
                                        new Binding("IsEnabled")
                                        {
                                            RelativeSource = RelativeSource.Self,
                                            Converter = new BooleanToVisibilityConverter()
                                        });

                                 // </WPF4 hack>
                             }
                         };

            // either execute immediately or schedule to right after loaded, at which point the template is applied, so we have the
            // required name named object from the template hierarchy
            if (toolBar.IsLoaded)
            {
                fix();
            }
            else
            {
                RoutedEventHandler handler = null;
                // The handler detaches itself so the binding is set once, even if the toolbar is
                // unloaded and loaded again.
                handler = (sender, e) =>
                          {
                              fix();
                              toolBar.Loaded -= handler;
                          };
                toolBar.Loaded += handler;
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="MainView"/> class.
        /// </summary>
        static MainView()
        {
            try
            {
                // Reads a non-public static field through reflection; if no field has this name
                // the result is null, and the alignment change is skipped rather than failing.
                _menuDropAlignmentField = typeof(SystemParameters)
                       .GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);

                // Applied once when the type is first used, and again on every system parameter
                // change, since the platform can restore the user's setting later.
                EnsureStandardPopupAlignment();
                // This static subscription is never removed, so it lasts for the life of the
                // process.
                SystemParameters.StaticPropertyChanged += SystemParameters_StaticPropertyChanged;
            }
            catch (Exception ex)
            {
                // A failure here only leaves the system alignment in place; startup of the view
                // continues.
                Trace.WriteLine($"{DateTime.Now} - Setting window drop down to the right failed: {ex}");
            }
        }

        /// <summary>
        /// System's static properties changed event handler for windows.
        /// </summary>
        /// <param name="sender">The object, which called event.</param>
        /// <param name="e">The event parameters.</param>
        private static void SystemParameters_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EnsureStandardPopupAlignment();
        }

        /// <summary>
        /// Ensures that menus drop down with the standard alignment instead of the right-handed one.
        /// </summary>
        private static void EnsureStandardPopupAlignment()
        {
            try
            {
                // Writes only when the current value is true, so repeated calls while it is
                // already false do nothing.
                if (SystemParameters.MenuDropAlignment && _menuDropAlignmentField != null)
                {
                    // Null is the target because the field is static; this changes menu alignment
                    // for the whole process, not just this view.
                    _menuDropAlignmentField.SetValue(null, false);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Setting window drop down to the right failed: {ex}");
            }
        }
    }
}
