/*
 * Top-level result holding the ordered items and the shared lists; Items starts null, unlike
 * Lists.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class Questionnaire
    {
        public IList<QuestionnaireItem> Items { get; set; }
        public IList<BrasatecList> Lists { get; set; } = new List<BrasatecList>();
    }
}
