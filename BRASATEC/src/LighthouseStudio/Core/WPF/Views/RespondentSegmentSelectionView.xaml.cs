using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for RespondentSegmentSelectionView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RespondentSegmentSelectionView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentSegmentSelectionView"/> class.
        /// </summary>
        public RespondentSegmentSelectionView()
        {
            // Loads the XAML layout; the view has no code-behind logic beyond this.
            InitializeComponent();
        }

        #endregion // Constructors
        
    } // end of class
} // end of namespace
