/*
 * Pairs a display name with a none-option value for binding in a selection list.
 */
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcNoneOptionViewModel
    {
        public string Name { get; set; }
        public CbcChoiceTaskNoneOption NoneAlternative { get; set; }
    }
}
