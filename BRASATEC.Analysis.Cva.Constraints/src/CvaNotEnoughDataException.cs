/*
 * Thrown when the constraints keep changing utilities through every permitted pass.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cva.Constraints
{
    [ExcludeFromCodeCoverage]
    public class CvaNotEnoughDataException : Exception
    {
        public CvaNotEnoughDataException(string message) : base(message) { }
    }
}
