using System;

namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>
    /// Exception raised when a variable coder does not support interpolation coding.
    /// </summary>
    public class InterpolationCodingNotSupportedException : Exception
    {
        /// <summary>
        /// Create an <see cref="InterpolationCodingNotSupportedException"/>.
        /// </summary>
        /// <param name="message"></param>
        public InterpolationCodingNotSupportedException(string message) : base(message)
        {
        }
    }
}
