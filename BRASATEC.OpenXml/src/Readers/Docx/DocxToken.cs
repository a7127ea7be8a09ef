namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents an attribute piece of text read from a docx.
    /// </summary>
    public class DocxToken : DocxProcessable
    {
        /// <summary>
        /// Gets or sets the key of this attribute.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the value of this attribute.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of DocxToken.
        /// </summary>
        /// <param name="key">The key of this attribute.</param>
        /// <param name="value">The value of this attribute.</param>
        public DocxToken(string key, string value)
        {
            // The key is the tag name checked against the known tags, and the value is the setting
            // given with it.
            Key = key;
            Value = value;
        }
    }
}
