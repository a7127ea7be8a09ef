/*
 * Defines the exception type for the auto-upload code; its three constructors pass any message and
 * inner exception straight to Exception.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class AutoUploadException : Exception
    {
        public AutoUploadException()
        {
        }

        public AutoUploadException(String message)
            : base(message)
        {
        }

        public AutoUploadException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
