using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for RespondentFilterSelectionView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RespondentFilterSelectionView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentFilterSelectionView"/> class.
        /// </summary>
        public RespondentFilterSelectionView()
        {
            // Loads the XAML layout; the view has no code-behind logic beyond this.
            InitializeComponent();
        }

        #endregion // Constructors
        
    } // end of class
} // end of namespace
