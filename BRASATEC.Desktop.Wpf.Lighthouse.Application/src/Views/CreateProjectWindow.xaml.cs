using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    /// <summary>
    /// Interaction logic for CreateProjectWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CreateProjectWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProjectWindow"/> class.
        /// </summary>
        public CreateProjectWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, EventArgs e)
        {
            // Focusing and selecting the label lets the user type a new name immediately,
            // replacing any preset text.
            if (_projectLabelMaskedInput != null)
            {
                _projectLabelMaskedInput.Focus();
                _projectLabelMaskedInput.SelectAll();
            }
        }
    }
}
