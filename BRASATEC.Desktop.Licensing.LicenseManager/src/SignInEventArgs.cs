/*
 * Reports how a sign-in ended. Success is true exactly when the message is null or empty, so any
 * non-empty text marks a failure.
 */
using System;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SignInEventArgs : EventArgs
    {
        public bool Success { get; private set; }

        public string ErrorMessage { get; private set; }

        public SignInEventArgs(string errormessage)
        {
            Success = string.IsNullOrEmpty(errormessage);
            ErrorMessage = errormessage;
        }
    }
}
