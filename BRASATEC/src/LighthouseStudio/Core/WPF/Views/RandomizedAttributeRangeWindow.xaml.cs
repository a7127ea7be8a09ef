using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for RandomizedAttributeRangeWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RandomizedAttributeRangeWindow : Window
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomizedAttributeRangeWindow"/> class.
        /// </summary>
        public RandomizedAttributeRangeWindow()
        {
            // Loads the XAML layout; the window has no code-behind logic beyond this.
            InitializeComponent();
        }

        #endregion // Constructors
        
    } // end of class
} // end of namespace
