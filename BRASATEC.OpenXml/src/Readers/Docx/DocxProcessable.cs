namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents a piece of text, token, or list item read from a docx.
    /// </summary>
    public abstract class DocxProcessable
    {
        /// <summary>
        /// Initializes a new instance of DocxProcessable.
        /// </summary>
        protected DocxProcessable()
        {
        }
    }
}
