namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Selects the cell input. The grid's numeric and open-end settings depend on this value.
    /// </summary>
    public enum GridInputType
    {
        /// <summary>
        /// Not specified in the Word document, default value.
        /// </summary>
        Undefined = 0,

        RadioButton = 1,

        Checkbox = 2,

        Numeric = 3,

        OpenEnd = 4
   }
}
