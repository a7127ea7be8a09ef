using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	/// <summary>
	/// The database part of a self-hosted survey account, read and written as versioned clipboard
	/// XML (the databaseconfiguration element).
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SelfHostedDatabaseConnectionInfo : ICloneable<SelfHostedDatabaseConnectionInfo>, IDatabaseConnectionInfo, IClipboardXml
	{
		private const string ClipboardXmlCurrentVersion = "3";
		public const string ClipboardXmlElementName = "databaseconfiguration";
		private const int DefaultMaxDatabaseFieldsPerTable = 100;

		public SelfHostedDatabaseConnectionInfo()
		{
			UseEnvironmentVariables = false;
			ServerType = DatabaseServerType.MYSQL;
#pragma warning disable CS0618
			CustomDriver = string.Empty;
#pragma warning restore CS0618
			HostName = "localhost";
			Port = string.Empty;
			DatabaseName = string.Empty;
			UserName = string.Empty;
			Password = string.Empty;
			MaxDatabaseFieldsPerTable = DefaultMaxDatabaseFieldsPerTable;
		}

		public bool UseEnvironmentVariables { get; set; }
		public DatabaseServerType ServerType { get; set; }
		[Obsolete("This isn't used and you can't set it anywhere")]
		public string? CustomDriver { get; set; }
		public string? HostName { get; set; }
		public string? Port { get; set; }
		public string? DatabaseName { get; set; }
		public string? UserName { get; set; }
		public string? Password { get; set; }
		public int MaxDatabaseFieldsPerTable { get; set; }

		#region Copy/paste Clipboard Xml

		/// <summary>
		/// The element must be named databaseconfiguration or this throws, so a caller cannot get a
		/// default configuration by mistake.
		/// </summary>
		public static SelfHostedDatabaseConnectionInfo FromXml(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				var newInstance = new SelfHostedDatabaseConnectionInfo();
				newInstance.SetElement(xml);
				return newInstance;
			}
			throw new Exception("Unable to deserialize from xml.");
		}

		object ICloneable.Clone() => Clone();

		public SelfHostedDatabaseConnectionInfo Clone()
		{
#pragma warning disable CS0618
			return new SelfHostedDatabaseConnectionInfo
			{
				UseEnvironmentVariables = UseEnvironmentVariables,
				ServerType = ServerType,
				CustomDriver = CustomDriver,
				HostName = HostName,
				Port = Port,
				DatabaseName = DatabaseName,
				UserName = UserName,
				Password = Password,
				MaxDatabaseFieldsPerTable = MaxDatabaseFieldsPerTable
			};
#pragma warning restore CS0618
		}

		public string ElementName => ClipboardXmlElementName;

		/// <summary>
		/// The server is written as its integer value, so it is read back with a cast to the enum.
		/// </summary>
		public XElement GetElement()
		{
#pragma warning disable CS0618
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("useenvironmentvariables", UseEnvironmentVariables),
				new XElement("customdriver", CustomDriver),
				new XElement("hostname", HostName),
				new XElement("name", DatabaseName),
				new XElement("password", Password),
				new XElement("port", Port),
				new XElement("server", (int)ServerType),
				new XElement("username", UserName),
				new XElement("maxdatabasefieldspertable", MaxDatabaseFieldsPerTable)
				);
#pragma warning restore CS0618
		}

		/// <summary>
		/// Versions 3, 2 and 1 are read; a wrong element name or an unknown version leaves every
		/// property as it was. A missing version attribute throws.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				switch (xml.Attribute("version").Value)
				{
					case ClipboardXmlCurrentVersion:
						// Version 3 adds the environment-variables flag; older versions keep false.
						UseEnvironmentVariables = bool.Parse(xml.Element("useenvironmentvariables").ToPCNewLine());
						Version2();
						// Absent in files written before the limit was kept here.
						MaxDatabaseFieldsPerTable = (int?)xml.Element("maxdatabasefieldspertable") ?? DefaultMaxDatabaseFieldsPerTable;
						break;
					case "2":
						Version2();
						break;
					case "1":
						// Version 1 used element names with a "database" prefix for the host, name,
						// port and server.
						HostName = xml.Element("databasehostname").ToPCNewLine();
						DatabaseName = xml.Element("databasename").ToPCNewLine();
						Password = xml.Element("password").ToPCNewLine();
						Port = xml.Element("databaseport").ToPCNewLine();
						ServerType = (DatabaseServerType)(int)xml.Element("databaseserver");
						UserName = xml.Element("username").ToPCNewLine();
						break;
				}
			}
			return;

			void Version2()
			{
#pragma warning disable CS0618
				CustomDriver = xml.Element("customdriver").ToPCNewLine();
#pragma warning restore CS0618
				HostName = xml.Element("hostname").ToPCNewLine();
				DatabaseName = xml.Element("name").ToPCNewLine();
				Password = xml.Element("password").ToPCNewLine();
				Port = xml.Element("port").ToPCNewLine();
				ServerType = (DatabaseServerType)(int)xml.Element("server");
				UserName = xml.Element("username").ToPCNewLine();
			}
		}

		#endregion
	}
}
