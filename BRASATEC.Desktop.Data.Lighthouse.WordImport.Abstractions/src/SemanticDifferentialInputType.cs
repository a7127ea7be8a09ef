namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Undefined means the default setting applies.
    /// </summary>
    public enum SemanticDifferentialInputType
    {
        /// <summary>
        /// Not specified in the Word document, default setting.
        /// </summary>
        Undefined = 0,

        Slider = 1,

        RadioButton = 2
    }
}
