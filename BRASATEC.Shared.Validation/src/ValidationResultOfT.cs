/*
 * Adds a typed Value to the validation outcome; both constructors only forward to the base ones,
 * so Value starts as the default of T.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.Validation
{
    [ExcludeFromCodeCoverage]
    public class ValidationResult<T> : ValidationResult
    {
        public ValidationResult() { }

        public ValidationResult(string validationMessage, string validationErrorKey, string validationErrorMessage) : base(validationMessage, validationErrorKey, validationErrorMessage) { }

        public T Value { get; set; }
    }
}
