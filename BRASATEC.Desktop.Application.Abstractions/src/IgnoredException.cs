/*
 * Exception type that only forwards a message to the base Exception constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Application.Abstractions;

[ExcludeFromCodeCoverage]
public class IgnoredException : Exception
{
    public IgnoredException(string message) : base(message)
    {
    }
}
