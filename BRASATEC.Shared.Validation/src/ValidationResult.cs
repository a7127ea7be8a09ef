/*
 * Carries a validation outcome: a validity flag, a summary and error messages grouped by key. The
 * three-argument constructor seeds one key with one message.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.Validation
{
    [ExcludeFromCodeCoverage]
    public class ValidationResult
    {
        public ValidationResult() { }

        public ValidationResult(string validationMessage, string validationErrorKey, string validationErrorMessage) : this()
        {
            // Any null argument throws ArgumentNullException, with the key and error message
            // checked before the summary message.
            if (validationErrorKey == null)
            {
                throw new System.ArgumentNullException(nameof(validationErrorKey));
            }
 
            if (validationErrorMessage == null)
            {
                throw new System.ArgumentNullException(nameof(validationErrorMessage));
            }

            ValidationMessage = validationMessage ?? throw new System.ArgumentNullException(nameof(validationMessage));

            ValidationErrors = new Dictionary<string, IList<string>>() { { validationErrorKey, new List<string> { validationErrorMessage} } };
        }

        /// <summary>
        /// Neither constructor sets this, so it starts false.
        /// </summary>
        public bool IsValid { get; set; }

        public string ValidationMessage { get; set; }

        /// <summary>
        /// Left null by the parameterless constructor.
        /// </summary>
        public IDictionary<string, IList<string>> ValidationErrors { get; set; }
    }
}
