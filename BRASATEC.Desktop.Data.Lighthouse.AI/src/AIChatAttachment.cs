namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;

    /// <summary>
    /// Represents a file attachment to include in a user chat message (images, PDFs, text files).
    /// </summary>
    public class AIChatAttachment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIChatAttachment"/> class.
        /// </summary>
        /// <param name="fileName">The original file name (used for display and context).</param>
        /// <param name="mediaType">The MIME media type (e.g., "image/png", "application/pdf", "text/plain").</param>
        /// <param name="content">The raw file content bytes.</param>
        /// <param name="filePath">The optional full file path for tools that need path-based access.</param>
        public AIChatAttachment(string fileName, string mediaType, byte[] content, string filePath = null)
        {
            // File name, media type and content are required up front, so the wrappers can branch
            // on MediaType and encode Content without null checks.
            this.FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            this.MediaType = mediaType ?? throw new ArgumentNullException(nameof(mediaType));
            this.Content = content ?? throw new ArgumentNullException(nameof(content));
            // The path stays optional and is never checked; a null here only means no path-based
            // access is offered.
            this.FilePath = filePath;
        }

        /// <summary>
        /// Gets the original file name.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Gets the MIME media type.
        /// </summary>
        public string MediaType { get; }

        /// <summary>
        /// Gets the raw file content bytes.
        /// </summary>
        public byte[] Content { get; }

        /// <summary>
        /// Gets the full file path, if available.
        /// </summary>
        public string FilePath { get; }
    }
}
