/*
 * Validation that runs before a MaxDiff design is generated or previewed, with each check either
 * stopping the action or letting it go on. VerifyCanGenerate first runs the preview checks, then
 * the hard checks on versions, iterations and seed, then DesignCheck, so only valid settings reach
 * the advisory warnings. Each warning lets the user generate anyway or cancel back to the relevant
 * control. Last, it deals with any design file already on disk, which it may delete.
 * VerifyCanDesignPreview is a shorter chain that checks versions and lets the exercise decide
 * whether the design file may be invalidated.
 */
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using static System.Globalization.CultureInfo;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class MaxDiffExerciseForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Returns false at the first failed check or the first warning the user cancels, and true
        /// only when every step passes or is accepted.
        /// </summary>
        private bool VerifyCanGenerate()
        {
            if (!VerifyCanPreview())
            {
                return false;
            }

            // Test versions
            if (!VersionsControl.VerifyGreaterThanOrEqual(VersionsLabel.Text, 1))
            {
                // Versions, iterations and seed are advanced settings, so the tab is switched to
                // them and redrawn before the failing control gets focus.
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                VersionsControl.Focus();
                return false;
            }

            // Test iterations
            if (!IterationsControl.VerifyGreaterThanOrEqual(IterationsLabel.Text, 1))
            {
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                IterationsControl.Focus();
                return false;
            }

            // Test seed
            if (!SeedControl.VerifyGreaterThanOrEqual(SeedLabel.Text, 1))
            {
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                SeedControl.Focus();
                return false;
            }

            if (!DesignCheck())
            {
                return false;
            }

            // Added to the end of every advisory warning below, to explain the two dialog buttons.
            const string ignoreAndGenerateMessage =
                "\n\nPress 'Generate' to ignore the warning and generate the design. "
                + "Press 'Cancel' to return and make changes to your settings.";
            var sets = SetCount;
            var versions = Versions;
            string message;

            // Items per set > half of all items
            if (ItemsPerSet * 2 > NumberOfItems)
            {
                // Exactly half is still allowed: with 10 items, 5 per set gives 10 > 10, which is
                // false, while 6 per set gives 12 > 10 and warns.
                message = $"Warning: showing more than one-half the total "
                    + $"number of items in your exercise within each set is not recommended.  "
                    + $"There are currently {NumberOfItems} total items in your study "
                    + $"and you are displaying {ItemsPerSet} items per set."
                    + ignoreAndGenerateMessage;
                // Present returns the index of the pressed button, so 1 means "Cancel". Any other
                // result falls through to the next check.
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message, "Lighthouse Studio",
                    new[] { "Generate", "Cancel" }) == 1)
                {
                    ItemsPerSetControl.Focus();
                    return false;
                }
            }

            // At least 7 items / set
            if (ItemsPerSet > 6)
            {
                // Seven or more items per set warns, and six does not.
                message = "Warning: preliminary research suggests that displaying more than six items per set may not be optimal." + ignoreAndGenerateMessage;
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message, "Lighthouse Studio",
                    new[] { "Generate", "Cancel" }) == 1)
                {
                    ItemsPerSetControl.Focus();
                    return false;
                }
            }

            // The first argument is fixed at 2. The warning shows only when the configured set
            // count is below this figure.
            var recommended = RecommendedSets(2, NumberOfItems, ItemsPerSet);
            if (sets < recommended)
            {
                message = $"Warning: with default estimation using the MaxDiff, we recommend "
                    + $"asking a minimum of {recommended} sets per respondent, based on "
                    + $"the number of items in your exercise and number if items displayed per set."
                    + ignoreAndGenerateMessage;
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message, "Lighthouse Studio",
                    new[] { "Generate", "Cancel" }) == 1)
                {
                    SetsControl.Focus();
                    return false;
                }
            }

            // On cancel the advanced settings are opened as well, because the versions control is
            // one of them.
            if (versions < 10)
            {
                message = "Warning: the number of versions is less than 10."
                    + "  For computerized interviewing, we recommend many more versions.  For paper questionnaires, you’ll probably want to use eight or fewer."
                    + ignoreAndGenerateMessage;
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message, "Lighthouse Studio",
                    new[] { "Generate", "Cancel" }) == 1)
                {
                    _exercise.DesignParams.ShowAdvanced = true;
                    RefreshDesignTab();
                    VersionsControl.Focus();
                    return false;
                }
            }

            // A design file already on disk must be either replaced or kept, so the user is asked
            // before generation continues.
            var designFileName = _exercise.GetDesignFilePath();
            if (File.Exists(designFileName))
            {
                var reader = new MaxDiffDesignBinaryFileReader();

                if (reader.GetDesignType(designFileName) == DesignGenerationType.Imported)
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "The current MaxDiff design was imported into Lighthouse Studio. " +
                        " Generating a new design will invalidate the MaxDiff design file. " +
                        " If you are currently fielding your survey or have already collected" +
                        " data using this design, we recommend that you NOT make this change." +
                        "\n\nWould you like to continue and delete the MaxDiff design file?",
                        "Lighthouse Studio",
                        UserInteractionOption.YesNo, UserInteractionIcon.Question)
                        == UserInteractionResult.No)
                    {
                        return false;
                    }

                    // The file is deleted and a new design ID assigned here, during verification,
                    // before any new design exists.
                    File.Delete(designFileName);
                    _exercise.DesignParams.NewDesignID();
                }
                else if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "It appears that a current MaxDiff design file already exists for this exercise." +
                    "\n\nWould  you like to continue and regenerate the design file?",
                    "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question)
                    == UserInteractionResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks only the preview rules and versions; the exercise itself then decides whether the
        /// current design file may be invalidated.
        /// </summary>
        private bool VerifyCanDesignPreview()
        {
            if (!VerifyCanPreview())
            {
                return false;
            }

            // Test versions
            if (!VersionsControl.VerifyGreaterThanOrEqual(VersionsLabel.Text, 1))
            {
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                VersionsControl.Focus();
                return false;
            }

            if (!_exercise.AllowInvalidateDesignFile())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads primary, or fallback when primary is null. Empty text gives -1, so callers can
        /// tell a blank field from any entered value, and otherwise the control's Value is cast to
        /// int.
        /// </summary>
        internal static int ConvertTextToInt(NumericTextBox primary, NumericTextBox fallback = null)
        {
            var control = primary ?? fallback;
            return (int)(string.IsNullOrEmpty(control.Text) ? -1 : control.Value);
        }
    }
}
