using System;

namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents an error state while reading a docx questionnaire.
    /// </summary>
    internal class DocxReaderException : Exception
    {
        /// <summary>
        /// Initializes a new instance of DocxReaderException.
        /// </summary>
        public DocxReaderException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of DocxReaderException.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        public DocxReaderException(string message) : base(message)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of DocxReaderException.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        /// <param name="inner">Another exception encapsulated by this exception.</param>
        public DocxReaderException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
