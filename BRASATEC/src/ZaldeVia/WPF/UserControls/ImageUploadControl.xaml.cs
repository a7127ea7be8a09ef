/*
 * Code-behind for the image upload control; the constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    public partial class ImageUploadControl : UserControl
    {
        public ImageUploadControl()
        {
            this.InitializeComponent();
        }
    }
}
