namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    /// <summary>
    /// Used to aggregate Document items.
    /// </summary>
    internal abstract class DocxProcessable
    {
    }
}
