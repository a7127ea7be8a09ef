/*
 * Column randomization choice for semantic differential questions; None is the default.
 */
namespace BRASATEC.OpenXml.Data
{
    public enum SemanticDifferentialColumnRandomization
    {
        None,

        Columns,

        IndividualItems,
    }
}
