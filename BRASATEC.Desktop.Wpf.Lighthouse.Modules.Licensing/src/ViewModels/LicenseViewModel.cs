/*
 * Row data for one license. The Size setter stores the raw value, and the getter swaps two
 * specific size codes for different display labels.
 */
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels
{
    public class LicenseViewModel : BindableBase
    {
        private const string AcademicLabSize = "Academic";
        private const string MaxDiff500ItemsSize = "500 Items";

        private string _size;

        public string Product { get; set; }

        public string Size
        {
            // Example: after setting "500 Items", Size reads back as "2000 Items". Any other
            // value, including null, is returned unchanged.
            get =>
                _size switch
                {
                    AcademicLabSize => "Advanced Teaching",
                    MaxDiff500ItemsSize => "2000 Items",
                    _ => _size
                };
            set => _size = value;
        }

        public string Expiration { get; set; }
    }
}
