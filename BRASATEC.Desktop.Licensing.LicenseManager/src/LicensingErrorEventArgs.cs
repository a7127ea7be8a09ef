/*
 * Carries an error message as event data. The message is set once in the constructor and cannot be
 * changed from outside the class.
 */
using System;

#pragma warning disable CS1591
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class LicensingErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; private set; }

        public LicensingErrorEventArgs(string errormessage)
        {
            ErrorMessage = errormessage;
        }
    }
}
