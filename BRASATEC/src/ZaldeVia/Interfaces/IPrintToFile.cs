namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Output target for printed studies; calls go between StartPrint and EndPrint.
    /// The print members are those of the project's IPrintToFile; this adds the older study printer's extras.
    /// </summary>
    public interface IPrintToFile : BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile
    {
        /// <summary>
        /// Verb used to open the finished file.
        /// </summary>
        string ShellOperation { get; }

        void NewLine();
    }
}
