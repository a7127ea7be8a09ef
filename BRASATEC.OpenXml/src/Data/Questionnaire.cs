/*
 * Parsed questionnaire root: Lists starts as an empty list, while Items stays null until assigned.
 */
using System.Collections.Generic;

namespace BRASATEC.OpenXml.Data
{
    public class Questionnaire
    {
        public IList<BrasatecList> Lists { get; set; }

        public IEnumerable<QuestionnaireItem> Items { get; set; }

        public Questionnaire()
        {
            Lists = new List<BrasatecList>();
        }
    }
}
