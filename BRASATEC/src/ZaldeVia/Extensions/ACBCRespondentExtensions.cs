/*
 * Turns an ACBC respondent into an XML element tree. Demographics, ID, weight and included levels
 * become single elements, while incremental level values, priors and tasks become repeated child
 * elements. Number lists are joined with commas using ToFloatingPointString. Task concepts use the
 * bracketed row form from ToHumanReadableString.
 */
using BRASATEC.Analysis.ACBC;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ACBCRespondentExtensions
    {
        public static XElement SerializeXml(this Respondent respondent)
        {
            // A null incremental-level row or null task responses still produce an element, just
            // with no text, so entry counts and positions are kept.
            return new XElement("respondent",
                new XElement("demographics", respondent.Demographics),
                new XElement("ID", respondent.ID),
                new XElement("IncludeLevels", string.Join(",", respondent.IncludedLevels.Select(System.Convert.ToString))),
                new XElement("IncrementalLevelValues", respondent.IncrementalLevelValues.Select(d =>
                    new XElement("IncrementalLevelValue", d != null ? string.Join(",", d.Select(v => v.ToFloatingPointString())) : null))),
                new XElement("Priors", respondent.Priors.Select(p => new XElement("Prior", string.Join(",", p.Select(v => v.ToFloatingPointString()))))),
                new XElement("Tasks", respondent.Tasks.Select(t => new XElement("Task",
                    new XElement("Concepts", t.Concepts.ToHumanReadableString(d => d.ToFloatingPointString(15))),
                    new XElement("Responses", t.Responses != null ? string.Join(",", t.Responses.Select(v => v.ToFloatingPointString())) : null),
                    new XElement("Type", t.Type)))),
                new XElement("Weight", respondent.Weight));
        }
    }
}
