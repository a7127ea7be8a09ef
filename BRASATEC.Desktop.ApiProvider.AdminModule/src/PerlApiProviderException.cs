/*
 * Exception that carries only a message; GetStatus, SetSurveyClosed and AddPasswords throw it
 * after tracing the same text.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule;

using System;
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class PerlApiProviderException : Exception
{
    public PerlApiProviderException(string message)
        : base(message)
    {
    }
}
