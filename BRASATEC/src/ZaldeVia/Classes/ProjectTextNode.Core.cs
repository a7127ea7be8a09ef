/*
 * Wraps one piece of project text as an IFindAndReplaceableText, pairing an id and value with a
 * translatable flag and a syntax language, which default to true and Html.
 */
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ProjectTextNode : IFindAndReplaceableText
    {
        public string Id { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Get-only, so it is fixed by the constructor, unlike Id and Value.
        /// </summary>
        public bool Translatable { get; }
        public SyntaxLanguage Language { get; }

        /// <summary>
        /// supportsBranding marks a respondent-facing text, which is the one translated.
        /// </summary>
        public ProjectTextNode(string id, string value, bool supportsBranding = true, SyntaxLanguage syntaxLanguage = SyntaxLanguage.Html)
        {
            Id = id;
            Value = value;
            Translatable = supportsBranding;
            Language = syntaxLanguage;
        }
    }
}
