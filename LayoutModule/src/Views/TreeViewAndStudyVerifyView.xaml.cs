/*
 * Code-behind that takes its view model through the constructor and makes it the data context once
 * the XAML is loaded.
 */
namespace LayoutModule.Views
{
    using LayoutModule.ViewModels;

    /// <summary>
    /// Interaction logic for TreeViewAndStudyVerifyView.xaml
    /// </summary>
    public partial class TreeViewAndStudyVerifyView : ITreeViewAndStudyVerifyView
    {
        public TreeViewAndStudyVerifyView(TreeViewAndStudyVerifyViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
