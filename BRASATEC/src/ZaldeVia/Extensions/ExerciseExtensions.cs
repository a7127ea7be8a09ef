/*
 * Helps with exercises: it builds a type-prefixed exercise ID, takes an exercise name from a
 * question name, and checks that an exercise has enough attributes and levels before a setting is
 * edited. It also maps exercise types to ID prefixes, with MaxDiff given its own.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class ExerciseExtensions
    {
        public static string GetExerciseIdWithType(this IExercise exercise)
        {
            // A numeric ID such as 3 on a MaxDiff exercise becomes MXD_3. Any ID that fails the
            // positive-integer test is returned unchanged.
            if (exercise.ExerciseId.IsIntegerGreaterThanZero())
            {
                return exercise.ExerciseType.ToPrefix() + "_" + exercise.ExerciseId;
            }
            else
            {
                return exercise.ExerciseId;
            }
        }

        public static string ExerciseNameFromQuestionName(this string questionName)
        {
            // strip of the last
            int lastUnderscore = questionName.LastIndexOf("_");
            // Drops the text after the last underscore, so cbc1_Random3 gives cbc1. A name with no
            // underscore comes back unchanged.
            if (lastUnderscore > -1)
            {
                return questionName.Substring(0, lastUnderscore);
            }
            return questionName;
        }

        public static bool VerifyMinimumAttributesAndLevelsBeforeEditing(this IExercise exercise, string settingToEdit)
        {
            // The exercise needs at least two attributes, each with at least two levels. The first
            // failure shows a dialog, naming the attribute by its 1-based position, and returns
            // false.
            if (exercise.AttManager.Count < 2)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present($"{settingToEdit} cannot be edited at this time.  " + $"The exercise needs a minimum of {2} attributes.", "Lighthouse Studio");
                return false;
            }

            for (int i = 0; i < exercise.AttManager.Count; i++)
            {
                if (exercise.AttManager[i].Count < 2)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"{settingToEdit} cannot be edited at this time.  " + $"Attributes need a minimum of {2} levels.  Attribute {i + 1} has too few levels.", "Lighthouse Studio");

                    return false;
                }
            }

            return true;
        }

    }

    internal static class ExerciseTypeExtensions
    {
        public static string ToPrefix(this ExerciseType exerciseType)
        {
            if (exerciseType == ExerciseType.MaxDiff)
                return "MXD";
            else
                return exerciseType.ToDescription();
        }
    }
}
