/*
 * Base for every question kind: a name, header, question and footer text built up in
 * StringBuilders, an overridable Required flag and a list of skips.
 */
using System.Collections.Generic;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public abstract class Question : QuestionnaireItem
    {
        public string Name { get; set; }
        public StringBuilder Header1 { get; set; } = new StringBuilder();
        public StringBuilder Header2 { get; set; } = new StringBuilder();
        public StringBuilder QuestionText { get; set; } = new StringBuilder();
        public StringBuilder Footer { get; set; } = new StringBuilder();
        public virtual bool? Required { get; set; }
        public IList<Skip> Skips { get; set; } = new List<Skip>();
    }
}
