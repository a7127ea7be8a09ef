/*
 * Internal exception type that carries only a message and is excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    internal class DataGeneratorHaltException : Exception
    {
        public DataGeneratorHaltException(string message)
            : base(message)
        {
        }
    }
}
