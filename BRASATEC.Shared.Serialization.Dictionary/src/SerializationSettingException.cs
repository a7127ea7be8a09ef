/*
 * Exception raised when a setting cannot be read, such as a missing key or a non-square matrix.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.Serialization.Dictionary
{
    [ExcludeFromCodeCoverage]
    public class SerializationSettingException : Exception
    {
        public SerializationSettingException(string message) : base(message)
        {
        }
    }
}
