/*
 * Pairs a display name with a design generation method value for binding in a list.
 */
using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcTaskGenerationMethodViewModel
    {
        public string Name { get; set; }
        public CbcDesignGenerationMethod GenerationEnum { get; set; }
    }
}
