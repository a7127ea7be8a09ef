namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

    /// <summary>
    /// Represents the main window of this application.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public partial class ApplicationWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationWindow"/> class.
        /// </summary>
        public ApplicationWindow()
        {
            // Window state saving is requested through the SavesWindowStateInfo attribute, not by
            // code in this class.
            this.InitializeComponent();
        }
    }
}
