/*
 * XML model for one remote account, the remoteaccount element. It carries names and paths plus
 * nested database and FTP settings, and it serves as an ISurveyHostConnectionInfo. The concrete
 * nested types are what XmlSerializer reads. The explicit interface members pass through to them,
 * so both views share the same two objects.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [ExcludeFromCodeCoverage]
    public class HostedSurveyResponseModel : ISurveyHostConnectionInfo
    {
        /// <summary>
        /// If the XML has no databaseconfiguration or ftpconfiguration element, the serializer
        /// never sets that property, so these defaults keep it non-null.
        /// </summary>
        public HostedSurveyResponseModel()
        {
            FtpConnectionInfo = new HostedSurveyFtpConnectionInfo();
            DatabaseConnectionInfo = new HostedSurveyDatabaseConnectionInfo();
        }

        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlElement("name")]
        public string? Name { get; set; }

        [XmlElement("adminpath")]
        public string? AdminPath { get; set; }

        [XmlElement("cgibinpath")]
        public string? CgiBinPath { get; set; }

        [XmlElement("graphicspath")]
        public string? GraphicsPath { get; set; }

        [XmlElement("databaseconfiguration")]
        public HostedSurveyDatabaseConnectionInfo DatabaseConnectionInfo { get; set; }

        /// <summary>
        /// The setter casts, so handing it any other IDatabaseConnectionInfo implementation throws
        /// InvalidCastException.
        /// </summary>
        [XmlIgnore]
        IDatabaseConnectionInfo ISurveyHostConnectionInfo.DatabaseConnectionInfo
        {
            get => this.DatabaseConnectionInfo;
            set => this.DatabaseConnectionInfo = (HostedSurveyDatabaseConnectionInfo)value;
        }

        [XmlElement("ftpconfiguration")]
        public HostedSurveyFtpConnectionInfo FtpConnectionInfo { get; set; }

        /// <summary>
        /// As with the database settings, the setter accepts only HostedSurveyFtpConnectionInfo and
        /// throws InvalidCastException for anything else.
        /// </summary>
        [XmlIgnore]
        IFtpConnectionInfo ISurveyHostConnectionInfo.FtpConnectionInfo
        {
            get => this.FtpConnectionInfo;
            set => this.FtpConnectionInfo = (HostedSurveyFtpConnectionInfo)value;
        }
    }
}
