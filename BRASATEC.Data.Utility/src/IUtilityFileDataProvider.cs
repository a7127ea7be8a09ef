namespace BRASATEC.Data.Utility
{
    /// <summary>
    /// A utility source read from a file.
    /// </summary>
    public interface IUtilityFileDataProvider
    {
        string DataFile { get; }
    }
}
