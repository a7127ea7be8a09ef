/*
 * Adds a typed Value payload to a validation result; both constructors only pass through to the
 * base.
 */
namespace Web.Shared.Validation.Models
{
    public class ValidationResult<T>: ValidationResult
    {
        public ValidationResult()
        { }

        public ValidationResult(string validationMessage, string validationErrorKey, string validationErrorMessage) : base(validationMessage, validationErrorKey, validationErrorMessage)
        { }

        public T Value { get; set; }
    }
}
