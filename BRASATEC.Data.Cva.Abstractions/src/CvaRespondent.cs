/*
 * Groups a respondent's ID, numeric demographics and the CvaTask entries answered.
 */
namespace BRASATEC.Data.Cva.Abstractions
{
    public class CvaRespondent
    {
        public string ID { get; set; }

        public double[] Demographics { get; set; }

        public CvaTask[] Tasks { get; set; }
    }
}
