/*
 * Carries the details of one answer event: respondent, question element, name, value, order and
 * loop suffix.
 */
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGeneratorResponderEventArgs
    {
        public DataGeneratorRespondent Respondent;
        public XElement Question;
        public string Name;
        public string Value;
        public DataGeneratorResponderOrder Order;
        public string LoopSuffix;
    }
}
