using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The survey host connection of a hosted survey. The hosting service deploys the packaged survey
    /// itself, so the desktop holds no account details for it: the survey keeps the standard folder
    /// layout (the same relative paths a new self-hosted account starts with), and its database and
    /// file-transfer parts are the hosted service's, left empty.
    /// </summary>
    public class SawtoothHostedSurveyConnectionInfo : ISurveyHostConnectionInfo
    {
        public SawtoothHostedSurveyConnectionInfo()
        {
            Name = string.Empty;
            AdminPath = "../admin/";
            CgiBinPath = "cgi-bin/";
            GraphicsPath = "../graphics/";
            DatabaseConnectionInfo = new HostedSurveyDatabaseConnectionInfo();
            FtpConnectionInfo = new HostedSurveyFtpConnectionInfo();
        }

        public string Name { get; set; }
        public string AdminPath { get; set; }
        public string CgiBinPath { get; set; }
        public string GraphicsPath { get; set; }
        public IDatabaseConnectionInfo DatabaseConnectionInfo { get; set; }
        public IFtpConnectionInfo FtpConnectionInfo { get; set; }
    }
}
