/*
 * Holds one respondent's ID and values in column order after the ID; VariableCount is 0 when
 * Variables is null.
 */
namespace BRASATEC.Desktop.Legacy.Demographics
{
    public class RespondentDemographicInfo
    {
        public string RespondentID { get; private set; }
        public double[] Variables { get; private set; }

        public int VariableCount => Variables?.Length ?? 0;

        internal RespondentDemographicInfo(string id, double[] vars)
        {
            RespondentID = id;
            Variables = vars;
        }
    }
}
