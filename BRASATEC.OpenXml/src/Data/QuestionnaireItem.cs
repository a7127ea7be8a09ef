namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Represents a question, page break, or other entry within a questionnaire.
    /// </summary>
    public abstract class QuestionnaireItem
    {
        /// <summary>
        /// A protected constructor, so only derived item types can be created.
        /// </summary>
        protected QuestionnaireItem()
        {
        }
    }
}
