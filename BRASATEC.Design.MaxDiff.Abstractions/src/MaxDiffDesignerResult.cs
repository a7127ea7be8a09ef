/*
 * Outcome of a designer run: a success flag, the produced design, and a validation error type with
 * its message.
 */
using BRASATEC.Design.MaxDiff.Validation.Abstractions;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffDesignerResult
    {
        public bool Success { get; set; }
        public MaxDiffDesign Design { get; set; }
        public ValidationError ErrorType { get; set; }
        public string ErrorMessage { get; set; }
    }
}
