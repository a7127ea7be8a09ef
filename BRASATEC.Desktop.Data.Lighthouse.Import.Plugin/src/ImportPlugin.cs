namespace BRASATEC.Desktop.Data.Lighthouse.Import.Plugin
{
    /// <summary>
    /// One entry of the import plugins file; each entry adds an item to the "Import from plugin"
    /// menu.
    /// </summary>
    public class ImportPlugin
    {
        /// <summary>
        /// Text of the menu item that starts this plugin.
        /// </summary>
        public string MenuText { get; set; }
    }
}
