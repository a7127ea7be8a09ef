/*
 * Exception raised for auto upload failures. It can carry a message and an inner cause.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    [ExcludeFromCodeCoverage]
    public class AutoUploadException : Exception
    {
        public AutoUploadException()
        {
        }

        public AutoUploadException(string message)
            : base(message)
        {
        }

        public AutoUploadException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
