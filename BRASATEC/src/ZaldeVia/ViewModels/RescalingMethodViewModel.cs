/*
 * Names a utility scaling method for display and holds its value. Clone returns a new instance
 * with the same name and value.
 */
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class RescalingMethodViewModel : Desktop.Wpf.Application.ViewModelBase
    {
        public string Name { get; set; }
        public UtilityScalingMethod Value { get; set; }
        
        public RescalingMethodViewModel Clone()
        {
            return new RescalingMethodViewModel
            {
                Name = Name,
                Value = Value
            };
        }
    }
}
