/*
 * Checks and converts one CVA exercise's paper-and-pencil answers during accumulation. Once the
 * exercise is set, Initialize reads its design file and stores the chosen answer type. For each
 * respondent, PrepRespondent empties the card map, Verify runs for each name from
 * NamesInAccumulateFile, and CsvValueToDatValue turns each value into the stored one. For
 * card-number answers, the map filled while verifying is the only source of the converted values,
 * so verifying must come before converting for the same respondent.
 */
#nullable disable

#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes;

public class AccumulateCvaPaperAndPencilData : IProvidePaperAndPencilData
{
    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Per respondent, maps the exercise prefix plus a card number to that card's reversed rank.
    /// VerifyCardNumbers fills it and CsvValueToDatValue reads it.
    /// </summary>
    private Hashtable m_dictQuestionNameToDatValue;
    private CvaPaperAndPencilResponseType m_enumCvaAnsType;
    private CvaDesignFile m_oDesignFile;
    private CvaExercise m_oExercise;

    public AccumulateCvaPaperAndPencilData(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
    }

    public IExercise Exercise
    {
        set => m_oExercise = (CvaExercise)value;
    }

    /// <summary>
    /// Builds the design-ID column for the exercise. Example: ExerciseId "12", design 5 and
    /// designer version 3 give "CVA12_5_3", while an ID that already starts with "CVA" gets no
    /// second prefix. Needs Initialize to have read the design file.
    /// </summary>
    public void AdditionalData(ref string strName, ref string strValue)
    {
        strName = $"sys_CVADesignID_{m_oExercise.Name}";

        var strPrefix = m_oExercise.ExerciseId.StartsWith("CVA") ? "" : "CVA";

        strValue = $"{strPrefix}{m_oExercise.ExerciseId}_{m_oDesignFile.DesignId}_{m_oDesignFile.DesignerVersion}";
    }

    /// <summary>
    /// Blank values and the version column pass through unchanged. Rating answers are kept as
    /// typed. For card numbers, the value for question name Ex_n becomes the rank stored for card
    /// n, or blank if no answer named that card.
    /// </summary>
    public string CsvValueToDatValue(string strName, string strValue)
    {
        var strValueToUse = "";

        if (strValue != "" &&
            strName != GetVersionName())
            if (m_enumCvaAnsType == CvaPaperAndPencilResponseType.Rating)
                strValueToUse = strValue;
            else if (m_dictQuestionNameToDatValue.ContainsKey(strName))
                strValueToUse = Convert.ToString(m_dictQuestionNameToDatValue[strName]);
            else
                strValueToUse = "";
        else
            strValueToUse = strValue;

        return strValueToUse;
    }

    /// <summary>
    /// Only card-number answers produce a message, because only they are rewritten into ranks.
    /// </summary>
    public string FinalMessage()
    {
        var strMessage = "";

        if (m_enumCvaAnsType == CvaPaperAndPencilResponseType.CardNumbers)
            strMessage =
                $"Your CVA cards for exercise {m_oExercise!.Name} have been assigned integer rank values (from 1 to the number of cards) where higher values imply greater preference.  When you estimate part worths, we suggest you use Monotone Regression, with the Scale Direction as \"Highest Number Best.\"";

        return strMessage;
    }

    public void FinishRespondentVerify(ref string strError)
    {
        strError = "";
    }

    /// <summary>
    /// Reads the design file, so Exercise must already be set. The MaxDiff answer type is not used
    /// here.
    /// </summary>
    public void Initialize(CvaPaperAndPencilResponseType enumCvaAnsType, MaxDiffPaperAndPencilResponseType enumMaxDiffAnsType)
    {
        m_oDesignFile = new CvaDesignFile();
        m_oDesignFile.ReadDesignFile(m_oExercise!.GetDesignFilePath(false, null, null));
        m_enumCvaAnsType = enumCvaAnsType;
        m_dictQuestionNameToDatValue = new Hashtable();
    }

    /// <summary>
    /// The version column comes first, followed by every question whose name starts with the
    /// exercise name and an underscore, in QuestionManager index order.
    /// </summary>
    public List<string> NamesInAccumulateFile()
    {
        var listNames = new List<string> { GetVersionName() };

        var strExercisePrefix = m_oExercise!.Name + "_";

        var nIdxQ = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(strExercisePrefix);
        while (nIdxQ >= 0)
        {
            listNames.Add(_lighthouseProject.QuestionManager[nIdxQ].Name);

            nIdxQ = _lighthouseProject.QuestionManager.GetNextIdxWithPrefix(strExercisePrefix, nIdxQ);
        }

        return listNames;
    }

    public void PrepRespondent()
    {
        // Without clearing, a card used by the previous respondent would be reported as a
        // duplicate.
        m_dictQuestionNameToDatValue.Clear();
    }

    public bool Verify(string strName, string strValue, ref string strReason)
    {
        strReason = "";
        // The version is checked even when blank, because VerifyVersion accepts an empty value.
        if (strName == GetVersionName())
            return VerifyVersion(strValue, ref strReason);

        if (strValue == "")
            return true; // no reason to verify

        if (m_enumCvaAnsType == CvaPaperAndPencilResponseType.Rating)
            return VerifyRating(strValue, ref strReason);

        if (m_enumCvaAnsType == CvaPaperAndPencilResponseType.CardNumbers)
            return VerifyCardNumbers(strName, strValue, ref strReason);

        // An answer type other than Rating or CardNumbers is rejected with no reason given.
        return false;
    }

    private string GetVersionName()
    {
        return $"sys_CVAVersion_{m_oExercise!.Name}";
    }

    private bool VerifyCardNumbers(string strName, string strValue, ref string strReason)
    {
        var validator = new NumericValidator
        {
            AllowDecimal = false,
            AllowEmpty = false,
            AllowNegative = false,
            AllowScript = false,
            Text = strValue
        };

        if (!validator.VerifyBetween(1, m_oExercise!.DesignParams.TaskCount))
        {
            strReason =
                $"The value (card number) must be an integer between 1 and {m_oExercise.DesignParams.TaskCount}.  Use a blank value for missing data.";
            return false;
        }

        var strExercisePrefix = m_oExercise.Name + "_";
        var n = int.Parse(strValue);

        // A card number already in the map means two questions of this respondent named the same
        // card.
        if (m_dictQuestionNameToDatValue.ContainsKey(strExercisePrefix + n))
        {
            strReason =
                "The value is a duplicate answer.  When importing answers that are card numbers each answer must be unique.";
            return false;
        }

        // The question's position is the integer after the exercise prefix, reversed so that the
        // first position gets the highest rank. Example: with TaskCount 10, question Ex_2 answered
        // with card 7 stores key Ex_7 with rank 9.
        var q = int.Parse(strName.Substring(strExercisePrefix.Length));
        q = m_oExercise.DesignParams.TaskCount - q + 1;
        m_dictQuestionNameToDatValue.Add(strExercisePrefix + n, q);

        return true;
    }

    private bool VerifyRating(string strValue, ref string strReason)
    {
        var validator = new NumericValidator
        {
            AllowDecimal = true,
            AllowEmpty = false,
            AllowNegative = true,
            AllowScript = false,
            Text = strValue
        };

        if (!validator.Verify())
        {
            strReason = "The value must be a numeric value.";
            return false;
        }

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

        // The allowed range is 1 to VersionCount, and the validator also lets a blank version
        // through.
        if (!validator.VerifyBetween(1, m_oExercise!.DesignParams.VersionCount))
        {
            strReason =
                $"The version number must be empty or an integer between 1 and the current number of versions which is {m_oExercise.DesignParams.VersionCount}.";
            return false;
        }

        return true;
    }
}
