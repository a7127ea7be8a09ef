namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Common facts of CSV data files.
    /// </summary>
    public static class CSVFile
    {
        public static readonly string FileFilter = "CSV Files (*.csv)|*.csv";
    }
}
