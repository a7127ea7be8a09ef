/*
 * Shared base for every question kind: a name, four mutable StringBuilder text parts, a skip list
 * that starts empty, and a nullable Required flag that OpenEndQuestion overrides.
 */
using System.Collections.Generic;
using System.Text;

namespace BRASATEC.OpenXml.Data
{
    public abstract class Question : QuestionnaireItem
    {
        public string Name { get; set; }

        public StringBuilder Header1 { get; set; } = new StringBuilder();

        public StringBuilder Header2 { get; set; } = new StringBuilder();

        public StringBuilder QuestionText { get; set; } = new StringBuilder();

        public StringBuilder Footer { get; set; } = new StringBuilder();

        public IList<Skip> Skips { get; set; } = new List<Skip>();

        public virtual bool? Required { get; set; }
    }
}
