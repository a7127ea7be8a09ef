/*
 * Builds the data column names for one exercise's respondent answers and internal values, and
 * parses the bracketed-list and JSON text those columns hold. Every key joins ExerciseName with a
 * fixed suffix. Internal keys also start with Prefix, and most index-taking keys turn a 0-based
 * index into a 1-based column number. UnpackDesigns and UnpackRejectedDesigns use GetDesignKey and
 * GetRejectedKey to walk numbered columns from 1 until the schema lacks the next one, so
 * ExerciseName must be set before they are called.
 */
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Desktop.Data.Lighthouse.Project.Abstractions;
    using Newtonsoft.Json;

    public class AcbcRespRecHelper
    {
        private const string Prefix = "sys_ACBC_";

        public AcbcRespRecHelper()
        {
            // Keys built before ExerciseName is assigned contain only their fixed parts.
            ExerciseName = "";
        }

        /// <summary>
        /// ExerciseName is read on every key call, so changing it sends later lookups to another
        /// exercise's columns.
        /// </summary>
        public string ExerciseName { get; set; }

        /// <summary>
        /// Parses a bracketed comma list such as "[1.5,2]" into doubles.
        /// </summary>
        public IList<double> DatFileArrayToDoubles(string strValue)
        {
            List<string> lstStrings = DatFileArrayToCStringArray(strValue);
            // The result has one slot per split entry, filled in the same order.
            var oReturnVals = new double[lstStrings.Count];
            for (int i = 0; i < oReturnVals.Length; i++)
            {
                oReturnVals[i] = NumericHelpers.ToDouble(lstStrings[i]);
            }
            return oReturnVals;
        }

        public List<int> DatFileArrayToCLongArray(string strValue)
        {
            // Each entry goes through Convert.ToInt32, so a non-integer entry such as "2.5"
            // throws.
            return DatFileArrayToCStringArray(strValue).Select(v => Convert.ToInt32(v)).ToList();
        }

        /// <summary>
        /// Strips the first and last character, assumed to be brackets, and splits on commas;
        /// "[a,b]" gives a and b.
        /// </summary>
        public List<string> DatFileArrayToCStringArray(string strValue)
        {
            string[] strValArr = strValue.Split(',');
            int nSize = strValArr.Length;
            var strReturnVal = new List<string>();
            // Split always yields at least one element, so only "[]" skips parsing; an empty
            // string reaches Substring(1) and throws.
            if (nSize > 0 && strValue != "[]")
            {
                strValArr[0] = strValArr[0].Substring(1);
                int lLen = strValArr[nSize - 1].Length;
                // For "[7]" the single element loses both brackets in turn: "7]" and then "7".
                strValArr[nSize - 1] = strValArr[nSize - 1].Substring(0, lLen - 1);
                for (int i = 0; i <= nSize - 1; i++)
                {
                    strReturnVal.Add(strValArr[i]);
                }
            }
            return strReturnVal;
        }

        /// <summary>
        /// Splits a nested list such as "[[1,2],[3]]" into inner bodies "1,2" and "3"; "[]" gives
        /// an empty list.
        /// </summary>
        public List<string> DatFileArrayArrayToCStringArray(string strValue)
        {
            var oRetVal = new List<string>();

            if (strValue == "[]")
            {
                return oRetVal;
            }

            // Trace for "[[1,2],[3]]": dropping two leading characters gives "1,2],[3]]", dropping
            // two trailing gives "1,2],[3", and splitting on "],[" gives the two bodies.
            strValue = strValue.Substring(2);
            strValue = strValue.Substring(0, strValue.Length - 2);
            var strValArr = strValue.Split(new[] { "],[" }, StringSplitOptions.None);
            // This equals the array length, and Split returns at least one element, so the check
            // always passes.
            int nSize = strValArr.GetUpperBound(0) + 1;
            if (nSize > 0)
            {
                for (int i = 0; i < nSize; i++)
                {
                    oRetVal.Add(strValArr[i]);
                }
            }
            return oRetVal;
        }

        /// <summary>
        /// Merges design columns 1, 2 and so on until a column name is missing. Rows in later
        /// columns whose design number, in column 0, is already present replace that 1-based entry;
        /// the rest are appended. Returns null when column 1 is absent or empty.
        /// </summary>
        public List<double[]> UnpackDesigns(ILighthouseProject lighthouseProject, RespondentRecord oRespRec)
        {
            string sKey = GetDesignKey(1);
            if (!lighthouseProject.DataManager.Schema.Columns.Contains(sKey) || oRespRec.IsEmpty(sKey))
            {
                return null;
            }

            // Column 1 sets the base list, and later design numbers replace its rows at position
            // number minus 1.
            var lastRows = JsonConvert.DeserializeObject<IList<double[]>>(oRespRec.GetString(sKey));
            var result = lastRows.ToList();

            sKey = GetDesignKey(2);
            int designNum = 2;
            // Column numbers must be contiguous: the first missing number ends the merge, while a
            // present but empty column is skipped.
            while (lighthouseProject.DataManager.Schema.Columns.Contains(sKey))
            {
                if (oRespRec.NotEmpty(sKey))
                {
                    var rows = JsonConvert.DeserializeObject<double[][]>(oRespRec.GetString(sKey));
                    if (rows.Length != 0)
                    {
                        // i is kept after the loop so that Skip(i) appends exactly the rows not
                        // used as replacements.
                        int i = 0;
                        // Only the leading run of rows that fit inside the list is treated as
                        // replacements; everything from the first larger number onward is
                        // appended.
                        for (; i < rows.Length && rows[i][0] <= result.Count; i++)
                        {
                            double[] dRow = rows[i];
                            // Example: with 5 rows merged and later rows numbered 3, 6, 4, row 3
                            // replaces index 2, then 6 exceeds 5, so rows 6 and 4 are both
                            // appended.
                            result[(int)dRow[0] - 1] = dRow;
                        }

                        result.AddRange(rows.Skip(i));
                    }
                }

                designNum++;
                sKey = GetDesignKey(designNum);
            }

            return result;
        }

        /// <summary>
        /// Collects rejected design numbers from every portion column, sorted and without
        /// duplicates.
        /// </summary>
        public int[] UnpackRejectedDesigns(ILighthouseProject lighthouseProject, RespondentRecord oRespRec)
        {
            var result = new SortedSet<int>();

            // The key is rebuilt on each pass, so the first missing portion number ends the scan;
            // empty portions are skipped without ending it.
            for (int portion = 1; lighthouseProject.DataManager.Schema.Columns.Contains(GetRejectedKey(portion)); portion++)
            {
                if (oRespRec.NotEmpty(GetRejectedKey(portion)))
                {
                    var rejected = JsonConvert.DeserializeObject<int[]>(oRespRec.GetString(GetRejectedKey(portion)));
                    foreach (int i in rejected)
                    {
                        result.Add(i);
                    }
                }
            }

            return result.ToArray();
        }

        public string GetByoKey(int lAttIdx)
        {
            // Respondent answer columns carry no system prefix, while the sys_ACBC_ columns hold
            // internal data.
            return ExerciseName + "_BYO_" + (lAttIdx + 1);
        }

        public string GetSysByoKey()
        {
            return Prefix + ExerciseName + "_byo";
        }

        public string GetByoPricesKey(int lAttIdx)
        {
            // Uses the same 1-based number as GetByoKey, so attribute index 0 maps to both the
            // _BYO_1 answer and the _BYO_1_prices column.
            return Prefix + ExerciseName + "_BYO_" + (lAttIdx + 1) + "_prices";
        }

        public string GetCalibKey(int lCalibIdx)
        {
            return ExerciseName + "_Calibration" + (lCalibIdx + 1);
        }

        public string GetCalibSeenKey(int lCalidIdx)
        {
            // Seen keys append "_shown" to the answer key, as GetTournamentSeenKey does.
            return GetCalibKey(lCalidIdx) + "_shown";
        }

        public string GetChoiceTaskKey(int lTaskNum)
        {
            // Takes the task number unchanged, so GetChoiceTaskKey(1) equals GetTournamentKey(0).
            return ExerciseName + "_ChoiceTask" + lTaskNum;
        }

        public string GetDesignPrefix()
        {
            return Prefix + ExerciseName + "_design";
        }

        public string GetDesignKey(int lNum)
        {
            // The number is used unchanged; UnpackDesigns starts at 1.
            return GetDesignPrefix() + lNum;
        }

        public string GetMustHaveKey(int lMustHaveIdx)
        {
            return ExerciseName + "_MustHave" + (lMustHaveIdx + 1);
        }

        public string GetRejectedKey(int lNum)
        {
            // Used unchanged, and UnpackRejectedDesigns starts its portions at 1.
            return Prefix + ExerciseName + "_rejected" + lNum;
        }

        public string GetPriceLevelsKey(int iNum)
        {
            return Prefix + ExerciseName + "_pricelevels" + iNum;
        }

        public string GetScreenerKey(int lTaskIdx, int lConceptIdx)
        {
            // Both indexes become 1-based: task 0, concept 2 gives _Screener1_3.
            return ExerciseName + "_Screener" + (lTaskIdx + 1) + "_" + (lConceptIdx + 1);
        }

        public string GetScreenersSeenKey(int lTaskIdx)
        {
            // Shares the _Screener stem with GetScreenerKey but ends in _shown instead of a
            // concept number.
            return ExerciseName + "_Screener" + (lTaskIdx + 1) + "_shown";
        }

        public string GetSysAttsKey()
        {
            return Prefix + ExerciseName + "_atts";
        }

        public string GetTournamentPrefix()
        {
            return ExerciseName + "_ChoiceTask";
        }

        public string GetTournamentKey(int lTaskIdx)
        {
            // Adds 1, so task index 0 reads the ChoiceTask1 column.
            return GetTournamentPrefix() + (lTaskIdx + 1);
        }

        public string GetTournamentSeenKey(int lTaskIdx)
        {
            return GetTournamentKey(lTaskIdx) + "_shown";
        }

        public string GetUnacceptableKey(int lUnacceptableIdx)
        {
            return ExerciseName + "_Unacceptable" + (lUnacceptableIdx + 1);
        }
    }
}
