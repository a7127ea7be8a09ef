namespace BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Encapsulates a method that adds a file to the graphics folder.
    /// </summary>
    public delegate bool AddToGraphicsFolderDelegate(string caption, out string addedFilePath);
}
