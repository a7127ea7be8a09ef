/*
 * Pairs a display name with an AttributeRankOrder value so a view can offer ranking choices as
 * text.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class AprioriRankingViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public AttributeRankOrder RankingEnum { get; set; }
    }
}
