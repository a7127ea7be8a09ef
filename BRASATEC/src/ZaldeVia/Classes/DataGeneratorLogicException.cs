/*
 * Internal message-only exception, thrown by the respondent page checks for duplicate element ids
 * or names and for unparseable pages.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    internal class DataGeneratorLogicException : Exception
    {
        public DataGeneratorLogicException(string message)
            : base(message)
        {
        }
    }
}
