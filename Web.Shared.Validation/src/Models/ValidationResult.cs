/*
 * Holds a validation outcome: a validity flag, a summary message and lists of error messages per
 * key. The three-argument constructor builds one key with one message and leaves IsValid false.
 */
using System;
using System.Collections.Generic;

namespace Web.Shared.Validation.Models
{
    public class ValidationResult
    {
        /// <summary>
        /// Leaves ValidationErrors null and IsValid false until they are set.
        /// </summary>
        public ValidationResult()
        { }

        /// <summary>
        /// All three arguments are required; a null throws ArgumentNullException before any
        /// property is set.
        /// </summary>
        public ValidationResult(string validationMessage, string validationErrorKey, string validationErrorMessage) : this()
        {
            if (validationErrorKey == null)
            {
                throw new ArgumentNullException(nameof(validationErrorKey));
            }

            if (validationErrorMessage == null)
            {
                throw new ArgumentNullException(nameof(validationErrorMessage));
            }

            ValidationMessage = validationMessage ?? throw new ArgumentNullException(nameof(validationMessage));
            ValidationErrors = new Dictionary<string, IList<string>>
            {
                { validationErrorKey, new List<string>{ validationErrorMessage } },
            };
        }

        public bool IsValid { get; set; }

        public string ValidationMessage { get; set; }

        public IDictionary<string, IList<string>> ValidationErrors { get; set; }
    }
}
