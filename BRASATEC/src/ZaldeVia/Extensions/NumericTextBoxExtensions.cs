/*
 * Validates the text of a NumericTextBox against numeric or range rules, building a fresh
 * NumericValidator for each call from the box's AllowDecimal, AllowNegative and AllowEmpty
 * settings and its current text. Each check returns true on success. On failure, every overload
 * except one shows the validator's LastError through the application's dialog service and returns
 * false. The VerifyIsNumeric overload with an out parameter shows nothing and hands the error text
 * back instead, so the caller decides how to report it.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class NumericTextBoxExtensions
    {
        public static bool VerifyBetween(this NumericTextBox numericTextBox, string caption, double min, double max)
        {
            // The validator captures the box's text at this moment, so calling again after the
            // text changes checks the new value.
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyBetween(min, max))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public static bool VerifyGreaterThan(this NumericTextBox numericTextBox, string caption, double value)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyGreaterThan(value))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public static bool VerifyGreaterThanOrEqual(this NumericTextBox numericTextBox, string caption, double value)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyGreaterThanOrEqual(value))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public static bool VerifyLessThan(this NumericTextBox numericTextBox, string caption, double value)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyLessThan(value))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public static bool VerifyLessThanOrEqual(this NumericTextBox numericTextBox, string caption, double value)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyLessThanOrEqual(value))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public static bool VerifyIsNumeric(this NumericTextBox numericTextBox, string caption)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.Verify())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets error to null on success; on failure, error holds the validator's LastError and
        /// nothing is shown.
        /// </summary>
        public static bool VerifyIsNumeric(this NumericTextBox numericTextBox, string caption, out string error)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.Verify())
            {
                error = validator.LastError;
                return false;
            }

            error = null;
            return true;
        }

        public static bool VerifyZeroOrBetween(this NumericTextBox numericTextBox, string caption, double min, double max)
        {
            var validator = CreateValidator(numericTextBox, caption);

            if (!validator.VerifyZeroOrBetween(min, max))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The caption becomes the validator's Description, the three Allow flags are copied from
        /// the box, and AllowScript is fixed at false for every check, whatever the box's settings.
        /// </summary>
        private static NumericValidator CreateValidator(NumericTextBox numericTextBox, string caption)
        {
            return new NumericValidator()
            {
                AllowDecimal = numericTextBox.AllowDecimal,
                AllowNegative = numericTextBox.AllowNegative,
                AllowEmpty = numericTextBox.AllowEmpty,
                Text = numericTextBox.Text,
                Description = caption,
                AllowScript = false
            };
        }
    }
}
