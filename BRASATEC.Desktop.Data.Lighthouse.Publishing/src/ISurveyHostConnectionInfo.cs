/*
 * Everything needed to reach a survey host: its name, admin, cgi-bin and graphics paths, and
 * nested database and FTP settings.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    public interface ISurveyHostConnectionInfo
    {
        string? Name { get; set; }
        string? AdminPath { get; set; }
        string? CgiBinPath { get; set; }
        string? GraphicsPath { get; set; }
        IDatabaseConnectionInfo DatabaseConnectionInfo { get; set; }
        IFtpConnectionInfo FtpConnectionInfo { get; set; }
    }
}
