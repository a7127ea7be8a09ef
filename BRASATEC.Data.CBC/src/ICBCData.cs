/*
 * Contract for a configured choice data source. Callers set the file type, data and respondent
 * files, response type and none option. They then open the data, call ReadNextRespondent until it
 * returns false, and close it. DataFileChanged is raised for the data file setting.
 */
using System;
using BRASATEC.Application;

namespace BRASATEC.Data.CBC
{
    public interface ICBCData
    {
        event EventHandler DataFileChanged;

        string GetFileFilter(DataFileTypes enumType);

        DataFileTypes GetFileType();
        bool SetFileType(DataFileTypes enumType);

        string GetDataFile();
        bool SetDataFile(string strDataFile);

        string GetRespondentFile();
        bool SetRespondentFile(string strRespFile);

        ChoiceTaskResponseType GetResponseType();
        bool SetResponseType(ChoiceTaskResponseType enumType);
        ChoiceTaskNoneOption GetNoneOption();
        bool SetNoneOption(ChoiceTaskNoneOption enumNone);

        string GetSummary(IProgressMeter progress);
        string GetDataFileString();
        void OpenDataFile();
        void CloseDataFile();
        bool ReadNextRespondent(out CBCRespondent resp);
    }
}
