/*
 * Lists slider or radio-button input; Undefined is the zero default.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum SemanticDifferentialInputType
    {
        Undefined = 0,
        Slider = 1,
        RadioButton = 2
    }
}
