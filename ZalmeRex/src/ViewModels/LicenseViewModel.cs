/*
 * Holds one license row's product, size and expiration text for display. The license list view
 * model creates these from each license's info, and the properties use plain setters, so later
 * changes raise no change notifications.
 */
using Prism.Mvvm;

namespace ZalmeRex.ViewModels
{
    public class LicenseViewModel : BindableBase
    {
        private const string AcademicLabSize = "Academic Lab";
        private const string MaxDiff500ItemsSize = "2000 Items";

        private string _size;

        public string Product { get; set; }

        public string Size
        {
            get
            {
                switch (_size)
                {
                    case AcademicLabSize:
                        return AcademicLabSize;
                    case MaxDiff500ItemsSize:
                        return MaxDiff500ItemsSize;
                    default:
                        return _size;
                }
            }
            set => _size = value;
        }

        public string Expiration { get; set; }
    }
}
