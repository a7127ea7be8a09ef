/*
 * Holds the connection settings for a database server and converts them to and from an XML element
 * for the IClipboardXml contract. GetElement always writes the current layout, tagged version 3.
 * SetElement reads layouts 3, 2 and 1 by handing the element to one reader per version. FromXml
 * builds a default instance and fills it through SetElement, so any field an older layout lacks
 * keeps its constructor default. Clone copies all eight settings into a new instance.
 */
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DatabaseConfig : IClipboardXml
    {
        /// <summary>
        /// Written as the version attribute by GetElement; SetElement must keep a matching case, or
        /// a written element could not be read back.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "3";
        public const string ClipboardXmlElementName = "databaseconfiguration";

        public bool UseEnvironmentVariables { get; set; }
        public string CustomDriver { get; set; }
        public string HostName { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string Port { get; set; }
        public DatabaseServerType Server { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// These defaults remain for any field an older XML layout does not carry; for example, a
        /// version 1 element leaves CustomDriver empty and UseEnvironmentVariables false.
        /// </summary>
        public DatabaseConfig()
        {
            UseEnvironmentVariables = false;
            CustomDriver = "";
            HostName = "localhost";
            Name = "";
            Password = "";
            Port = "";
            Server = DatabaseServerType.MYSQL;
            UserName = "";
        }

        /// <summary>
        /// Strings are immutable and Server is an enum, so the copy shares no changeable state with
        /// the source.
        /// </summary>
        public DatabaseConfig Clone()
        {
            return new DatabaseConfig
            {
                UseEnvironmentVariables = UseEnvironmentVariables,
                CustomDriver = CustomDriver,
                HostName = HostName,
                Name = Name,
                Password = Password,
                Port = Port,
                Server = Server,
                UserName = UserName
            };
        }

        /// <summary>
        /// Unlike SetElement, which silently ignores a wrongly named element, this throws when the
        /// name is not databaseconfiguration.
        /// </summary>
        public static DatabaseConfig FromXml(XElement xml)
        {
            if (xml.Name != ClipboardXmlElementName)
            {
                throw new System.Exception("Unable to deserialize from xml.");
            }

            var databaseConfig = new DatabaseConfig();
            databaseConfig.SetElement(xml);
            return databaseConfig;
        }

        public string ElementName { get { return ClipboardXmlElementName; } }

        /// <summary>
        /// Server is written as its integer value so the readers can cast it back, and XElement
        /// writes the bool as lowercase true or false.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("useenvironmentvariables", UseEnvironmentVariables),
                new XElement("customdriver", CustomDriver),
                new XElement("hostname", HostName),
                new XElement("name", Name),
                new XElement("password", Password),
                new XElement("port", Port),
                new XElement("server", (int)Server),
                new XElement("username", UserName)
            );
        }

        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName)
            {
                // The version attribute must be present; a value matching no case leaves every
                // property as it was.
                var version = xml.Attribute("version").Value;
                switch (version)
                {
                    case "3":
                        SetElementVersion3(xml);
                        break;
                    case "2":
                        SetElementVersion2(xml);
                        break;
                    case "1":
                        SetElementVersion1(xml);
                        break;
                }
            }
        }

        private void SetElementVersion3(XElement xml)
        {
            // bool.Parse ignores case, so the lowercase "true" that GetElement writes parses back
            // to true.
            UseEnvironmentVariables = bool.Parse(xml.Element("useenvironmentvariables").ToPCNewLine());
            CustomDriver = xml.Element("customdriver").ToPCNewLine();
            HostName = xml.Element("hostname").ToPCNewLine();
            Name = xml.Element("name").ToPCNewLine();
            Password = xml.Element("password").ToPCNewLine();
            Port = xml.Element("port").ToPCNewLine();
            // The explicit int cast throws if the element text is not an integer, while a number
            // outside the enum's members is kept without error.
            Server = (DatabaseServerType)(int)xml.Element("server");
            UserName = xml.Element("username").ToPCNewLine();
        }

        /// <summary>
        /// Version 2 has no useenvironmentvariables element, so that flag keeps its current value.
        /// </summary>
        private void SetElementVersion2(XElement xml)
        {
            CustomDriver = xml.Element("customdriver").ToPCNewLine();
            HostName = xml.Element("hostname").ToPCNewLine();
            Name = xml.Element("name").ToPCNewLine();
            Password = xml.Element("password").ToPCNewLine();
            Port = xml.Element("port").ToPCNewLine();
            Server = (DatabaseServerType)(int)xml.Element("server");
            UserName = xml.Element("username").ToPCNewLine();
        }

        private void SetElementVersion1(XElement xml)
        {
            // Version 1 uses database-prefixed names for host, name, port and server, and has no
            // customdriver or useenvironmentvariables element.
            HostName = xml.Element("databasehostname").ToPCNewLine();
            Name = xml.Element("databasename").ToPCNewLine();
            Password = xml.Element("password").ToPCNewLine();
            Port = xml.Element("databaseport").ToPCNewLine();
            Server = (DatabaseServerType)(int)xml.Element("databaseserver");
            UserName = xml.Element("username").ToPCNewLine();
        }
    }
}
