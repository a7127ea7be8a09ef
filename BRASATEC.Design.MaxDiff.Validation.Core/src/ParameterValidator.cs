/*
 * Checks requested MaxDiff design parameters against upper limits held in settable properties.
 * Validate runs each check in turn, and a failing check overwrites the error code and message set
 * by any earlier one, so when several fail the result describes the last of them. Only when some
 * check failed does it build a failed MaxDiffDesignerResult and return false; otherwise the out
 * result stays null and it returns true.
 */
using System.Collections.Generic;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Validation.Abstractions;

namespace BRASATEC.Design.MaxDiff.Validation.Core
{
    public class ParameterValidator
    {
        public int MaximumItemCount { get; set; } = 2000;

        public int MaximumSetCount { get; set; } = 200;

        public int MaximumItemsPerSet { get; set; } = 100;

        public int MaximumVersionCount { get; set; } = 10000;

        /// <summary>
        /// Null by default, which turns off the iteration check in Validate.
        /// </summary>
        public int? MaximumIterationCount { get; set; }

        /// <summary>
        /// Null turns off the design time check; the default allows up to 5 seconds.
        /// </summary>
        public double? MaximumDesignTimeInSeconds { get; set; } = 5;

        public bool Validate(IList<int> items, int setCount, int itemsPerSet, IList<double> weights, int? versions, int? iterations, double? maxDesignTime, out MaxDiffDesignerResult error)
        {
            error = null;
            // Undefined means that no check has failed so far; the final test relies on it.
            ValidationError validError = ValidationError.Undefined;
            string validErrorMessage = null;

            // A null item list skips this check rather than failing.
            if (items != null && items.Count > MaximumItemCount)
            {
                validError = ValidationError.ItemCountTooHigh;
                validErrorMessage = ValidationMessages.ItemCountTooHighMessage(MaximumItemCount);
            }

            if (setCount > MaximumSetCount)
            {
                validError = ValidationError.SetCountTooHigh;
                validErrorMessage = ValidationMessages.SetCountTooHighMessage(MaximumSetCount);
            }

            if (itemsPerSet > MaximumItemsPerSet)
            {
                validError = ValidationError.ItemsPerSetTooHigh;
                validErrorMessage = ValidationMessages.ItemsPerSetTooHighMessage(MaximumItemsPerSet);
            }

            // Any non-null list fails, even an empty one, so callers must pass null here.
            if(weights != null) // Not yet implemented
            {
                validError = ValidationError.WeightsNotSupported;
                validErrorMessage = "Weights are not supported at this time.";
            }
            if (versions.HasValue && versions.Value > MaximumVersionCount)
            {
                validError = ValidationError.VersionCountTooHigh;
                validErrorMessage = ValidationMessages.VersionCountTooHighMessage(MaximumVersionCount);
            }
            // Both the limit and the request must be set; for example, a limit of 500 with 600
            // iterations fails, while no limit passes any count.
            if(MaximumIterationCount.HasValue && iterations.HasValue)
            {
                if(iterations.Value > MaximumIterationCount.Value)
                {
                    validError = ValidationError.IterationCountTooHigh;
                    validErrorMessage = ValidationMessages.IterationCountTooHighMessage(MaximumIterationCount.Value);
                }
            }
            if(MaximumDesignTimeInSeconds.HasValue && maxDesignTime.HasValue)
            {
                if(maxDesignTime.Value > MaximumDesignTimeInSeconds.Value)
                {
                    validError = ValidationError.DesignTimeTooHigh;
                    validErrorMessage = ValidationMessages.MaximumDesignTimeTooHighMessage(MaximumDesignTimeInSeconds.Value);
                }
            }
            // A value equal to its limit passes, since every check compares with strictly greater
            // than.
            if (validError != ValidationError.Undefined)
            {
                error = new MaxDiffDesignerResult()
                {
                    Success = false,
                    ErrorType = validError,
                    ErrorMessage = validErrorMessage
                };

                return false;
            }
            else return true;
        }
    }
}
