/*
 * An exception that carries a failure category; its message is the category's name, e.g.
 * "MaxDuplicatesAllowedReached".
 */
using System;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffDesignerException : Exception
    {
        public MaxDiffDesignerException(MaxDiffDesignerExceptionType errorType) : base(errorType.ToString())
        {
            ErrorType = errorType;
        }
            
        public MaxDiffDesignerExceptionType ErrorType { get; }
    }
}
