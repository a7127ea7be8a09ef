/*
 * A termination question carrying an optional qualified flag and a URL; HasUrl is false for a null
 * or empty URL.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class TerminationQuestionImportSettings : Question
    {
        public bool? Qualified { get; set; }
        public bool HasUrl => !string.IsNullOrEmpty(Url);
        public string Url { get; set; }
    }
}
