/*
 * ResponderEventArgs is a mutable struct, so each copy is independent. ResponderOrder values run
 * from 0 to 5 in declaration order.
 */
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public struct ResponderEventArgs
    {
        public DataGeneratorRespondent Respondent;
        public XElement Question;
        public string Name;
        public string Value;
        public ResponderOrder Order;
        public string LoopSuffix;
    }

    public enum ResponderOrder
    {
        BEFORE_ALL, BEFORE_QUESTION, BEFORE_VARIABLE, AFTER_VARIABLE, AFTER_QUESTION, AFTER_ALL
    }
}
