/*
 * Lists whether a skip applies before or after a question.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum SkipType
    {
        PreSkip = 0,
        PostSkip = 1,
    }
}
