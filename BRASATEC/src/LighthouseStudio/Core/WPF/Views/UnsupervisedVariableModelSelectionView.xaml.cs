using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for UnsupervisedVariableModelSelectionView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class UnsupervisedVariableModelSelectionView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupervisedVariableModelSelectionView"/> class.
        /// </summary>
        public UnsupervisedVariableModelSelectionView()
        {
            // Loads the XAML layout; the view has no code-behind logic beyond this, so behaviour
            // lives in bindings.
            InitializeComponent();
        }

        #endregion // Constructors
        
    } // end of class
} // end of namespace
