namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Indicates the severity level of a continue able state found in a docx questionnaire.
    /// </summary>
    public enum AlertSeverity
    {
        /// <summary>
        /// The reader could not continue reading the questionnaire.
        /// </summary>
        Error,

        /// <summary>
        /// The reader can continue reading the questionnaire.
        /// </summary>
        Warning,
    }
}
