/*
 * Builds and parses run labels of the form "run - n group (exercise)", and checks whether a
 * DataManager holds columns for an exercise.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class ConjointExerciseExtensions
    {
        /// <summary>
        /// With the default group of -1 the group part is left out: runName "Run1" and exName "Ex"
        /// give "Run1 (Ex)", while group 2 gives "Run1 - 2 group (Ex)".
        /// </summary>
        public static string GetExerciseInfoLabel(this string exName, string runName, int latentClassGroupNumber = -1)
        {
            return $"{runName} {(latentClassGroupNumber != -1 ? $"- {latentClassGroupNumber} group " : string.Empty)}({exName})";
        }

        public static string GetExerciseLabelFromRunInfoLabel(string exerciseInfoLabel)
        {
            // Because the last parenthesised text is taken, "A (x) - 2 group (Ex)" still yields
            // "Ex" even though the run name has parentheses.
            var regexPattern = "\\(([^()]*)\\)(?!.*\\()"; // This retrieves the text inside last parenthesis of a string
            var match = Regex.Match(exerciseInfoLabel, regexPattern);

            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            else
            {
                // A label with no parenthesised part throws instead of returning null.
                throw new Exception("Unexpected exercise label layout");
            }
        }

        public static bool HasDataForExercise(this DataManager dataManager, string exerciseName)
        {
            // Columns match by a case-insensitive prefix of the exercise name plus "_", so "ex_q1"
            // counts for "EX". An exercise with matching columns but no rows still returns false.
            return dataManager.ColumnNames.Any(v => v.StartsWith(exerciseName + "_", StringComparison.OrdinalIgnoreCase)) 
                && dataManager.RowCount > 0;
        }
    }
}
