/*
 * Supplies paper-and-pencil data handling for an exercise, which is set through the write-only
 * Exercise property and initialized with CVA and MaxDiff response types. Other methods prepare and
 * finish a respondent, verify name and value pairs and convert CSV values, with ref parameters
 * carrying names, values, reasons and errors back to the caller.
 */
using System.Collections.Generic;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IProvidePaperAndPencilData
    {
        IExercise Exercise { set; }

        void AdditionalData(ref string strName, ref string strValue);
        string CsvValueToDatValue(string strName, string strValue);
        string FinalMessage();
        void FinishRespondentVerify(ref string strError);
        void Initialize(CvaPaperAndPencilResponseType enumCvaAnsType, MaxDiffPaperAndPencilResponseType enumMaxDiffAnsType);
        void PrepRespondent();
        List<string> NamesInAccumulateFile();
        bool Verify(string strName, string strValue, ref string strReason);
    }
}
