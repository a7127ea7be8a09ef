namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Undefined means a type is picked later from the other settings.
    /// </summary>
    public enum SelectInputType
    {
        /// <summary>
        /// Not specified in the Word document, use smart default value.
        /// </summary>
        Undefined = 0,

        RadioButton = 1,

        Checkbox = 2,

        Dropdown = 3
   }
}
