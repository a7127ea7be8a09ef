/*
 * Pairs a display label with a SurveyStyle value, one entry per survey style choice.
 */
using BRASATEC.ZaldeVia.Modules;

namespace StudySettings.ViewModels
{
    public class SurveyStyleViewModel
    {
        public string Label { get; set; }

        public SurveyStyle Style { get; set; }

        public SurveyStyleViewModel(string label, SurveyStyle style)
        {
            Label = label;
            Style = style;
        }
    }
}
