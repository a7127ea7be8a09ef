/*
 * Builds full ids for individual survey-settings nodes by joining three segments with
 * StudyNodeVisitor.JoinIds: the root Survey Settings id, a group segment, and a leaf segment.
 * Every getter follows that root-group-leaf order, and only the root constant is public, so
 * callers reach the deeper ids solely through these methods. Nothing is cached; each call joins
 * the strings afresh.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public static class SurveySettingsNodeIds
    {
        //Node Ids
        public const string SurveySettingsId = "Survey Settings";
        /// <summary>
        /// Group segments; each getter picks one of these four as the middle part of its id, so
        /// renaming one changes every id under that group.
        /// </summary>
        private const string GeneralSurveySettingsId = "General Settings";
        private const string HeadersAndFootersId = "Headers and Footers";
        private const string ProgressBarId = "Progress Bar";
        private const string AdvancedSurveySettingsId = "Advanced";

        /// <summary>
        /// Leaf segments for the General Settings group; together with the button and
        /// graphical-control leaves below, they all join under GeneralSurveySettingsId.
        /// </summary>
        private const string BrowserTitleId = "Browser Title";
        private const string FontNameId = "Font Name";

        private const string TextNavigationSubmitButtonId = "Text Submit Button";
        private const string TextNavigationPreviousButtonId = "Text Previous Button";

        private const string GraphicalNavigationSubmitButtonId = "Graphical Submit Button";
        private const string GraphicalNavigationPreviousButtonId = "Graphical Previous Button";

        private const string RadioSelectedId = "Graphical Radio Selected";
        private const string RadioUnselectedId = "Graphical Radio Unselected";
        private const string CheckboxCheckedId = "Graphical Checkbox Selected";
        private const string CheckboxUncheckedId = "Graphical Checkbox Unselected";

        /// <summary>
        /// Leaves under HeadersAndFootersId; the HTML Head leaf shares this group but is declared
        /// locally inside GetHtmlHeadTagId.
        /// </summary>
        private const string PageHeaderId = "Page Header";
        private const string PageFooterId = "Page Footer";

        /// <summary>
        /// Leaves under ProgressBarId, used by the three progress-bar getters.
        /// </summary>
        private const string ProgressBarBeginningId = "Beginning Value";
        private const string ProgressBarEndingId = "Ending Value";
        private const string EstimatedPercentQuestionsSeenId = "Estimated Percent of Questions Seen";

        /// <summary>
        /// The only leaf under AdvancedSurveySettingsId, used by GetDoctypeId.
        /// </summary>
        private const string DoctypeId = "DOCTYPE";

        /// <summary>
        /// Example: joins "Survey Settings", "General Settings" and "Browser Title" in that order;
        /// the separator placed between them is whatever JoinIds uses.
        /// </summary>
        public static string GetBrowserTitleId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, BrowserTitleId);
        }
        public static string GetFontNameId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, FontNameId);
        }
        public static string GetTextSubmitButtonId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, TextNavigationSubmitButtonId);
        }
        public static string GetTextPreviousButtonId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, TextNavigationPreviousButtonId);
        }
        public static string GetGraphicalSubmitButtonId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, GraphicalNavigationSubmitButtonId);
        }
        public static string GetGraphicalPreviousButtonId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, GraphicalNavigationPreviousButtonId);
        }
        public static string GetGraphicalRadioSelectedId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, RadioSelectedId);
        }
        public static string GetGraphicalRadioUnselectedId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, RadioUnselectedId);
        }
        public static string GetGraphicalCheckboxCheckedId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, CheckboxCheckedId);
        }
        public static string GetGraphicalCheckboxUncheckedId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, GeneralSurveySettingsId, CheckboxUncheckedId);
        }
        /// <summary>
        /// Same pattern with the Headers and Footers group, e.g. "Survey Settings", "Headers and
        /// Footers", "Page Footer" for the footer getter below.
        /// </summary>
        public static string GetPageHeaderId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, HeadersAndFootersId, PageHeaderId);
        }
        public static string GetPageFooterId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, HeadersAndFootersId, PageFooterId);
        }
        public static string GetHtmlHeadTagId()
        {
            // Declared local to this method, so unlike the other leaves it is reachable only
            // through this getter.
            const string HtmlHeadTagId = "HTML Head";
            return StudyNodeVisitor.JoinIds(SurveySettingsId, HeadersAndFootersId, HtmlHeadTagId);
        }
        /// <summary>
        /// Progress-bar ids swap in the ProgressBarId group; Estimated Percent of Questions Seen is
        /// the third leaf there.
        /// </summary>
        public static string GetProgressBarBeginningValueId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, ProgressBarId, ProgressBarBeginningId);
        }
        public static string GetProgressBarEndingValueId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, ProgressBarId, ProgressBarEndingId);
        }
        public static string GetEstimatedPercentQuestionsSeenId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, ProgressBarId, EstimatedPercentQuestionsSeenId);
        }
        public static string GetDoctypeId()
        {
            return StudyNodeVisitor.JoinIds(SurveySettingsId, AdvancedSurveySettingsId, DoctypeId);
        }
    }
}
