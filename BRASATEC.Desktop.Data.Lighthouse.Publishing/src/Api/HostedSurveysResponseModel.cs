/*
 * Root of the datasettings XML that lists remote survey accounts. FromXmlString turns a whole XML
 * string into this model and its nested account models in one call.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [XmlRoot("datasettings")]
    [ExcludeFromCodeCoverage]
    public class HostedSurveysResponseModel
    {
        [XmlAttribute("version")]
        public int Version { get; set; }

        /// <summary>
        /// No initializer, so the list stays null when the XML has no remoteaccounts element.
        /// </summary>
        [XmlArray("remoteaccounts")]
        [XmlArrayItem("remoteaccount")]
        public List<HostedSurveyResponseModel> HostedSurveys { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null string. XmlSerializer throws
        /// InvalidOperationException for malformed XML or a root element other than datasettings.
        /// </summary>
        public static HostedSurveysResponseModel FromXmlString(string xmlString)
        {
            using (var sr = new StringReader(xmlString))
            {
                var serializer = new XmlSerializer(typeof(HostedSurveysResponseModel));
                return (HostedSurveysResponseModel)serializer.Deserialize(sr);
            }
        }
    }
}
