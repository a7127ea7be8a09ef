using Infragistics.Windows.DataPresenter;

namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// The data grid the views use: a <see cref="XamDataGrid"/> that generates its columns from
    /// the data source.
    /// </summary>
    public class XamDataGridEx : XamDataGrid
    {
        public XamDataGridEx()
        {
            AutoGenerateColumns = true;
        }
    }
}
