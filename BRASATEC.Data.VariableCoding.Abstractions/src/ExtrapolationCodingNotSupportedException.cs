using System;

namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>
    /// Exception raised when a variable coder does not support extrapolation coding.
    /// </summary>
    public class ExtrapolationCodingNotSupportedException : Exception
    {
        /// <summary>
        /// Create an <see cref="ExtrapolationCodingNotSupportedException"/>.
        /// </summary>
        /// <param name="message"></param>
        public ExtrapolationCodingNotSupportedException(string message) : base(message)
        {
        }
    }
}
