/*
 * Lists what a semantic differential randomizes; None is the zero default.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum SemanticDifferentialColumnRandomization
    {
        None = 0,
        Columns = 1,
        IndividualItems = 2
    }
}
