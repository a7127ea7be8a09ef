namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents an error or warning found while reading a docx.
    /// </summary>
    public class DocxReaderAlert
    {
        /// <summary>
        /// Gets the severity of this alert.
        /// </summary>
        public AlertSeverity Severity { get; private set; }

        /// <summary>
        /// Gets the description of this alert.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Initializes a new instance of DocxReaderAlert.
        /// </summary>
        /// <param name="severity">The severity of this alert.</param>
        /// <param name="message">The description of this alert.</param>
        public DocxReaderAlert(AlertSeverity severity, string message)
        {
            // Both values are set only here, and the private setters keep an alert unchanged after
            // it is created.
            Severity = severity;
            Message = message;
        }
    }
}
