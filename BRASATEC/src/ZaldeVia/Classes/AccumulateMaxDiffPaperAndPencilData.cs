/*
 * Checks and converts one MaxDiff exercise's paper-and-pencil best, worst and anchor answers
 * during accumulation. Initialize reads the binary design file and the answer type, after the
 * exercise has been set. For each respondent, PrepRespondent resets the version and the recorded
 * answers. Verify then runs for each name, starting with the version column that
 * NamesInAccumulateFile lists first, and FinishRespondentVerify checks item-number answers against
 * the sets in that respondent's version. CsvValueToDatValue maps alternative positions to item
 * numbers through the same version, so it relies on VerifyVersion having run for the respondent.
 */
#nullable disable

#region Using Directives

using System.Collections.Generic;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Implements IProvidePaperAndPencilData for accumulation of paper-and-pencil MaxDiff answers
/// </summary>
public class AccumulateMaxDiffPaperAndPencilData : IProvidePaperAndPencilData
{
    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Stays AlternativeIndices until Initialize sets the chosen type.
    /// </summary>
    private MaxDiffPaperAndPencilResponseType m_enumMaxDiffAnsType = MaxDiffPaperAndPencilResponseType.AlternativeIndices;
    /// <summary>
    /// Design read by Initialize. AdditionalData reads its header, and the item lookups read its
    /// versions.
    /// </summary>
    private MaxDiffDesignBinaryFileReadResult designResult;

    // helper variables for verification
    private Dictionary<string, string> m_dictNameValue;
    private MaxDiffExercise m_oExercise;
    /// <summary>
    /// The respondent's version from VerifyVersion, or -1 after PrepRespondent while none has been
    /// given. Lookups into the design are skipped while it is below 1.
    /// </summary>
    private int m_lRespVersion;

    public AccumulateMaxDiffPaperAndPencilData(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
    }

    public IExercise Exercise
    {
        set => m_oExercise = (MaxDiffExercise)value;
    }

    public void AdditionalData(ref string strName, ref string strValue)
    {
        // add the MXD design id
        strName = $"sys_MXDDesignID_{m_oExercise.Name}";

        // Example: ExerciseId "MXD7" is kept as is, while "7" becomes "MXD7". The design ID and
        // designer version from the design header follow it.
        var strPrefix = m_oExercise.ExerciseId.StartsWith("MXD") ? "" : "MXD";
        strValue = $"{strPrefix}{m_oExercise.ExerciseId}_{designResult.HeaderInfo.DesignId}_{designResult.HeaderInfo.DesignerVersion}";

        // the version number will be added in the response data since that changes
    }

    public string CsvValueToDatValue(string strName, string strValue)
    {
        // Only non-blank, non-version values in alternative-index mode are converted. Item-number
        // answers and the version are returned as given.
        return strValue != "" && strName != GetVersionName() &&
               m_enumMaxDiffAnsType == MaxDiffPaperAndPencilResponseType.AlternativeIndices ?
            AlternativeToItemNumber(strName, strValue) :
            strValue;
    }

    public string FinalMessage()
    {
        return "";
    }

    public void FinishRespondentVerify(ref string strError)
    {
        strError = "";
        // Only item-number answers need this end-of-respondent check, because alternative
        // positions are already limited to the items of their own set.
        if (m_enumMaxDiffAnsType == MaxDiffPaperAndPencilResponseType.ItemNumbers)
            VerifyItemNumbersFinal(ref strError);
    }

    public void Initialize(CvaPaperAndPencilResponseType enumCvaAnsType, MaxDiffPaperAndPencilResponseType enumMaxDiffAnsType)
    {
        // load the design file
        // initialize internal data
        m_dictNameValue = new Dictionary<string, string>();
        // The CVA answer type is not used here.
        m_enumMaxDiffAnsType = enumMaxDiffAnsType;

        // Read using the binary file reader
        var reader = new MaxDiffDesignBinaryFileReader();
        // The design path comes from the exercise, so Exercise must be set before this call.
        designResult = reader.ReadDesignFile(m_oExercise.GetDesignFilePath(false, null, null));
    }

    public List<string> NamesInAccumulateFile()
    {
        var listNames = new List<string> { GetVersionName() };

        var strExercisePrefix = m_oExercise.Name + "_";

        // get all questions for this exercise prefix
        // for each, build the names plus answer name
        var nIdxQ = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(strExercisePrefix);
        while (nIdxQ >= 0)
        {
            // Example: with best and worst asked and indirect scaling, question Ex_1 yields
            // Ex_1_b, Ex_1_w and Ex_1_anchor.
            if (m_oExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly ||
                m_oExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst)
                listNames.Add(_lighthouseProject.QuestionManager[nIdxQ].Name + "_b");

            if (m_oExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst ||
                m_oExercise.MaxDiffResponseType == MaxDiffIncludedResponses.WorstOnly)
                listNames.Add(_lighthouseProject.QuestionManager[nIdxQ].Name + "_w");

            if (m_oExercise.UseIndirectScaling)
                listNames.Add(_lighthouseProject.QuestionManager[nIdxQ].Name + "_anchor");

            nIdxQ = _lighthouseProject.QuestionManager.GetNextIdxWithPrefix(strExercisePrefix, nIdxQ);
        }

        return listNames;
    }

    public void PrepRespondent()
    {
        // -1 marks that no version has been given yet for this respondent.
        m_lRespVersion = -1;

        // clear the internal data
        m_dictNameValue.Clear();
    }

    public bool Verify(string strName, string strValue, ref string strReason)
    {
        var bRC = false;
        strReason = "";
        // The version is checked even when blank, since VerifyVersion accepts an empty value.
        if (strName == GetVersionName()) return VerifyVersion(strValue, ref strReason);
        if (strValue == "") return true; // no reason to verify

        // Best and worst answers are first range-checked for the answer type, then compared with
        // their partner and recorded.
        if (strName.EndsWith("_b") || strName.EndsWith("_w"))
        {
            switch (m_enumMaxDiffAnsType)
            {
                case MaxDiffPaperAndPencilResponseType.AlternativeIndices:
                    bRC = VerifyAlternatives(strValue, ref strReason);
                    break;

                case MaxDiffPaperAndPencilResponseType.ItemNumbers:
                    bRC = VerifyItemNumbers(strValue, ref strReason);
                    break;
            }

            if (bRC) return VerifyUniqueValue(strName, strValue, ref strReason);
        }
        else if (strName.EndsWith("_anchor"))
        {
            // Anchor answers are accepted only as the exact strings 1, 2 or 3.
            if (strValue == "1" || strValue == "2" || strValue == "3") return true;
            strReason = "The value must be an integer between 1 and 3.  Use a blank value for missing data.";
        }

        // Failed checks and names with none of the three suffixes end here. An answer type outside
        // the switch also fails, with no reason given.
        return false;
    }

    private string AlternativeToItemNumber(string name, string value)
    {
        // Without a version the design cannot be consulted. Best and worst answers become blank,
        // while anchor values pass through.
        if (m_lRespVersion < 1)
            return name.EndsWith("_anchor") ? value : ""; // no version, so the item cannot be looked up in the design
        var task = designResult.Designs.Versions[m_lRespVersion - 1]; // internal versions are 1-based
        var strExercisePrefix = m_oExercise.Name + "_";
        if (name.EndsWith("_anchor"))
            return value;

        // The task index is the integer between the exercise prefix and the two-character _b or _w
        // suffix, made zero-based. Example: with prefix Ex_, name Ex_3_b gives task index 2, value
        // 4 picks position 3 in that task, and an item stored there as 8 is returned as "9".
        var nQ = int.Parse(name.Substring(strExercisePrefix.Length, name.Length - strExercisePrefix.Length - 2)) - 1;
        var n = int.Parse(value) - 1; // put in zero-based numbering
        return (task.Tasks[nQ].Items[n] + 1).ToString(); // internal is zero-based
    }

    private string GetVersionName()
    {
        return $"sys_MXDVersion_{m_oExercise.Name}";
    }

    private bool VerifyAlternatives(string strValue, ref string strReason)
    {
        var validator = new NumericValidator
        {
            AllowDecimal = false,
            AllowEmpty = false,
            AllowNegative = false,
            AllowScript = false,
            Text = strValue
        };

        // The allowed range is 1 to the number of items per set.
        if (!validator.VerifyBetween(1, m_oExercise.DesignParams.NumItemsPerSet))
        {
            strReason =
                $"The value (alternative) must be an integer between 1 and {m_oExercise.DesignParams.NumItemsPerSet}.  Use a blank value for missing data.";
            return false;
        }

        return true;
    }

    private bool VerifyItemNumbers(string strValue, ref string strReason)
    {
        // Item numbers are bounded by the size of the exercise's list, found by its list name.
        // Without the list, no answer can pass.
        var oPredefinedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(m_oExercise.ListName);
        if (oPredefinedList == null)
        {
            strReason = "The value (item number) cannot be verified because a list is missing.";
            return false;
        }

        var numItems = oPredefinedList.Count;
        var validator = new NumericValidator
        {
            AllowDecimal = false,
            AllowEmpty = false,
            AllowNegative = false,
            AllowScript = false,
            Text = strValue
        };

        if (!validator.VerifyBetween(1, numItems))
        {
            strReason = $"The value (item number) must be an integer between 1 and {numItems}.  Use a blank value for missing data.";
            return false;
        }

        return true;
    }

    private void VerifyItemNumbersFinal(ref string strError)
    {
        if (m_lRespVersion < 1)
            return; // no version, so the shown items cannot be looked up
        var task = designResult.Designs.Versions[m_lRespVersion - 1]; // internal versions are 1-based

        // in this function, we loop over our arrays and verify that the shown item number is actually in the respondents' designs
        var aryItemNumbers = new HashSet<string>();

        var strExercisePrefix = m_oExercise.Name + "_";

        var aryNames = new string[m_dictNameValue.Count];
        m_dictNameValue.Keys.CopyTo(aryNames, 0);
        foreach (var strName in aryNames)
        {
            aryItemNumbers.Clear();
            var strKey = strName;
            var strValue = m_dictNameValue[strKey];
            // The task index is derived the same way as in AlternativeToItemNumber.
            var nQ = int.Parse(strKey.Substring(strExercisePrefix.Length, strKey.Length - strExercisePrefix.Length - 2)) -
                     1;
            // Collects the one-based item numbers shown in that task for the respondent's version,
            // as strings, so they can be compared with the recorded answer text.
            for (var i = 0; i < m_oExercise.DesignParams.NumItemsPerSet; i++)
                aryItemNumbers.Add((task.Tasks[nQ].Items[i] + 1).ToString());

            if (!aryItemNumbers.Contains(strValue))
            {
                strError = $"The value for {strKey} was not an item number in that set.";
                // Checking stops at the first answer not found in its set, so at most one error is
                // reported per respondent.
                break;
            }
        }
    }

    private bool VerifyUniqueValue(string strName, string strValue, ref string strReason)
    {
        // in this function, we track the names and values to make sure it's unique
        var strPartnerName = "";

        // The partner check runs only when both best and worst are asked. Answers are always
        // recorded for the final item-number check.
        if (m_oExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst)
        {
            // build the names to use for tracking
            if (strName.EndsWith("_b"))
                strPartnerName = strName.Substring(0, strName.Length - 2) + "_w";
            else if (strName.EndsWith("_w")) strPartnerName = strName.Substring(0, strName.Length - 2) + "_b";

            // verify that the partner best/worst value doesn't exist or that it exists but it's a different value
            // and add it too
            if (m_dictNameValue.ContainsKey(strPartnerName) && m_dictNameValue[strPartnerName] == strValue)
            {
                // Rejects a best and a worst answer for the same task that hold the same value.
                // The check fires on whichever of the pair is verified second.
                strReason = $"The values for {strName} and {strPartnerName} are the same.  These values must be different.";
                return false;
            }

        }

        // Add throws if the same name is verified twice for one respondent, so each field must be
        // verified only once between PrepRespondent calls.
        m_dictNameValue.Add(strName, strValue);

        return true;
    }

    private bool VerifyVersion(string strValue, ref string strReason)
    {
        var validator = new NumericValidator
        {
            AllowDecimal = false,
            AllowEmpty = true,
            AllowNegative = false,
            AllowScript = false,
            Text = strValue
        };

        // The allowed range is 1 to NumVersions, and a blank value passes.
        if (!validator.VerifyBetween(1, m_oExercise.DesignParams.NumVersions))
        {
            strReason =
                $"The version number must be empty or an integer between 1 and the current number of versions which is {m_oExercise.DesignParams.NumVersions}.";
            return false;
        }

        // A blank version leaves m_lRespVersion at -1. Conversion then blanks best and worst
        // answers, and the final item check is skipped.
        if (strValue != "")
            m_lRespVersion = int.Parse(strValue);
        return true;
    }
}
