/*
 * Classifies variable names as system or exercise variables by their prefixes. The DataColumn and
 * DataInfo overloads pass their names on to the string checks.
 */
using BRASATEC.ZaldeVia.Classes;
using System.Collections.Generic;
using System.Data;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class DataExtensions
    {
        public static bool IsSystemVariable(string variableName, bool includeRespondentStatus = true)
        {
            // The respondent status variable also starts with sys_, so it is tested first and
            // counts as a system variable only when includeRespondentStatus is true.
            if (variableName == "sys_RespStatus")
            {
                return includeRespondentStatus;
            }
            else
            {
                return variableName.StartsWith("sys_");
            }
        }

        public static bool IsSystemVariable(this DataColumn dataColumn, bool includeRespondentStatus = true)
        {
            return IsSystemVariable(dataColumn.ColumnName, includeRespondentStatus);
        }

        public static bool IsSystemOrExerciseVariable(this string variableName, IEnumerable<string> exerciseNames, bool includeRespondentStatus = true)
        {
            if (IsSystemVariable(variableName, includeRespondentStatus))
            {
                return true;
            }

            foreach (var exerciseName in exerciseNames)
            {
                // With exercise cbc1, cbc1_Random1 matches. cbc1_Fixed1 does not, because it
                // contains Fixed, and cbc10_x does not, because the exercise name must be followed
                // directly by an underscore.
                if (variableName.StartsWith(exerciseName + "_") && variableName.IndexOf("Fixed") == -1)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsSystemOrExerciseVariable(this DataInfo dataInfo, IEnumerable<string> exerciseNames, bool includeRespondentStatus = true)
        {
            return IsSystemOrExerciseVariable(dataInfo.Name, exerciseNames, includeRespondentStatus);
        }
    }
}
