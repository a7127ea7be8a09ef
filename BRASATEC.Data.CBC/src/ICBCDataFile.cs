/*
 * Sequential respondent reader contract, implemented by LegacyChoiceFileReader.
 */
namespace BRASATEC.Data.CBC
{
    interface ICBCDataFile
    {
        void Close();
        void SeekToBegin();
        bool ReadNextRespondent(out CBCRespondent resp);
    }
}
