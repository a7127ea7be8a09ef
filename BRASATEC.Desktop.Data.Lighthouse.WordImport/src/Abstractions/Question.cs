/*
 * Base for every question: a name, a nullable required flag that subclasses may derive instead of
 * store, four text parts accumulated in builders, and a list of skips. Subclasses trim the builder
 * text when exporting.
 */
using System.Collections.Generic;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public abstract class Question : QuestionnaireItem
    {
        public string Name { get; set; }

        public virtual bool? Required { get; set; }

        public StringBuilder Header1 { get; set; } = new StringBuilder();

        public StringBuilder Header2 { get; set; } = new StringBuilder();

        public StringBuilder QuestionText { get; set; } = new StringBuilder();

        public StringBuilder Footer { get; set; } = new StringBuilder();

        public IList<Skip> Skips { get; set; } = new List<Skip>();
    }
}
