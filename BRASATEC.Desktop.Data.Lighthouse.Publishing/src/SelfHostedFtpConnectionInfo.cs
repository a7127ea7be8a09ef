/*
 * Holds one file-transfer account's connection and remote folder permission settings, and turns
 * them into, and back from, a versioned "ftpconfiguration" XML element. GetElement always writes
 * the current layout. SetElement picks one of three local readers by the version attribute and
 * assigns properties in place, so fields that an older layout lacks keep their current values.
 * FromXml builds a fresh instance and passes it to SetElement, which makes the constructor
 * defaults the fallback for those fields. Clone builds a new instance carrying the properties that
 * GetElement writes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	/// <summary>
	/// Holds one file-transfer account and its remote folder settings, and reads and writes them as
	/// versioned clipboard XML.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SelfHostedFtpConnectionInfo : ICloneable<SelfHostedFtpConnectionInfo>, IFtpConnectionInfo, IClipboardXml
	{
		/// <summary>
		/// GetElement writes this version, and it is the first case matched in SetElement. If it is
		/// raised without adding a case for "3", existing version 3 XML would be ignored silently.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "3";
		/// <summary>
		/// GetElement, ElementName, FromXml and SetElement all share this value, so changing it
		/// alters both what is written and what is accepted.
		/// </summary>
		public const string ClipboardXmlElementName = "ftpconfiguration";

		/// <summary>
		/// These defaults remain for any field that an older XML version does not carry.
		/// </summary>
		public SelfHostedFtpConnectionInfo()
		{
			ConnectionType = FtpConnectionType.Auto;
			HostName = string.Empty;
			Port = string.Empty;
			IsPassive = true;
			IsExplicit = false;
			UserName = string.Empty;
			Password = string.Empty;
			LimitLocalPorts = false;
			LowerPort = string.Empty;
			HigherPort = string.Empty;
			WebRootUrl = "http://";
			DefaultRemoteFolder = string.Empty;
			SurveyFolderPermissions = "707";
			AdminFolderPermissions = "703";
			CgiBinFolderPermissions = "701";
			DbSetupFolderPermissions = "707";
			GraphicsFolderPermissions = "707";
		}

		public FtpConnectionType ConnectionType { get; set; }
		public string HostName { get; set; }
		public string Port { get; set; }
		public bool IsPassive { get; set; }
		public bool IsExplicit { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public bool LimitLocalPorts { get; set; }
		public string LowerPort { get; set; }
		public string HigherPort { get; set; }
		public string WebRootUrl { get; set; }
		public string DefaultRemoteFolder { get; set; }
		public string SurveyFolderPermissions { get; set; }
		public string AdminFolderPermissions { get; set; }
		public string CgiBinFolderPermissions { get; set; }
		public string DbSetupFolderPermissions { get; set; }
		public string GraphicsFolderPermissions { get; set; }
		public string CgiFilePermissions { get; set; }
		public string PerlFilePermissions { get; set; }
		public string PublicPerlFilePermissions { get; set; }
		public string HtmlFilePermissions { get; set; }

		#region Copy/paste Clipboard Xml

		/// <summary>
		/// The element must be named ftpconfiguration or this throws. A null element throws when
		/// its name is read.
		/// </summary>
		public static SelfHostedFtpConnectionInfo FromXml(XElement xml)
		{
			// The string converts to an XName with no namespace, so an ftpconfiguration element
			// inside any XML namespace fails this test and throws below.
			if (xml.Name == ClipboardXmlElementName)
			{
				// For a version 1 element, the result has IsExplicit false and DefaultRemoteFolder
				// empty from the constructor, since that layout sets neither.
				var newInstance = new SelfHostedFtpConnectionInfo();
				// If SetElement throws partway, the exception leaves this method and the partly
				// filled instance is dropped.
				newInstance.SetElement(xml);
				return newInstance;
			}
			throw new Exception("Unable to deserialize from xml.");
		}

		object ICloneable.Clone() => Clone();

		public SelfHostedFtpConnectionInfo Clone()
		{
			// Every copied property is a string, bool or enum. Strings are immutable, so sharing
			// the references still gives the copy values that change independently.
			return new SelfHostedFtpConnectionInfo
			{
				ConnectionType = ConnectionType,
				HostName = HostName,
				Port = Port,
				IsPassive = IsPassive,
				IsExplicit = IsExplicit,
				UserName = UserName,
				Password = Password,
				LimitLocalPorts = LimitLocalPorts,
				LowerPort = LowerPort,
				HigherPort = HigherPort,
				WebRootUrl = WebRootUrl,
				DefaultRemoteFolder = DefaultRemoteFolder,
				SurveyFolderPermissions = SurveyFolderPermissions,
				AdminFolderPermissions = AdminFolderPermissions,
				CgiBinFolderPermissions = CgiBinFolderPermissions,
				DbSetupFolderPermissions = DbSetupFolderPermissions,
				GraphicsFolderPermissions = GraphicsFolderPermissions
			};
		}

		public string ElementName => ClipboardXmlElementName;

		/// <summary>
		/// Always writes version 3. The password is written as held; Export blanks it on a clone
		/// before calling this.
		/// </summary>
		public XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("connection", (int)ConnectionType),
				new XElement("hostname", HostName),
				new XElement("port", Port),
				new XElement("passive", IsPassive),
				new XElement("explicit", IsExplicit),
				new XElement("username", UserName),
				new XElement("password", Password),
				new XElement("limitlocalports", LimitLocalPorts),
				new XElement("lowerport", LowerPort),
				new XElement("higherport", HigherPort),
				new XElement("webrooturl", WebRootUrl),
				new XElement("defaultremotefolder", DefaultRemoteFolder),
				new XElement("remotestudyfolderpermissions", SurveyFolderPermissions),
				new XElement("adminfolderpermissions", AdminFolderPermissions),
				new XElement("cgibinfolderpermissions", CgiBinFolderPermissions),
				new XElement("dbsetupfolderpermissions", DbSetupFolderPermissions),
				new XElement("graphicsfolderpermissions", GraphicsFolderPermissions)
				);
		}

		/// <summary>
		/// Only versions 3, 2 and 1 are read. A wrong element name or an unknown version leaves
		/// every property as it was. A missing version attribute throws.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				// This is an exact string match, so a value such as "03" or " 3" matches no case
				// and falls through, leaving every property unchanged.
				switch (xml.Attribute("version").Value)
				{
					case ClipboardXmlCurrentVersion:
						Version3();
						break;
					case "2":
						Version2();
						break;
					case "1":
						Version1();
						break;
				}
			}
			// The local functions below write straight into this instance's properties. If one
			// throws on a missing or malformed element, the properties assigned before that point
			// have already changed.
			return;

			// Version 3 is the only layout that carries the explicit flag.
			void Version3()
			{
				// The int and bool casts throw if their element is missing, so these elements are
				// required in every version.
				ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
				HostName = xml.Element("hostname").ToPCNewLine();
				Port = xml.Element("port").ToPCNewLine();
				IsPassive = (bool)xml.Element("passive");
				IsExplicit = (bool)xml.Element("explicit");
				UserName = xml.Element("username").ToPCNewLine();
				// A profile exported with a blanked password reads back with an empty Password,
				// overwriting whatever this instance held.
				Password = xml.Element("password").ToPCNewLine();
				LimitLocalPorts = (bool)xml.Element("limitlocalports");
				LowerPort = xml.Element("lowerport").ToPCNewLine();
				HigherPort = xml.Element("higherport").ToPCNewLine();
				WebRootUrl = xml.Element("webrooturl").ToPCNewLine();
				DefaultRemoteFolder = xml.Element("defaultremotefolder").ToPCNewLine();
				SurveyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
				AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
				CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
				DbSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
				GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();
			}

			// Version 2 has no explicit element, so IsExplicit keeps its current value, which is
			// false on a fresh instance.
			void Version2()
			{
				ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
				HostName = xml.Element("hostname").ToPCNewLine();
				Port = xml.Element("port").ToPCNewLine();
				IsPassive = (bool)xml.Element("passive");
				UserName = xml.Element("username").ToPCNewLine();
				Password = xml.Element("password").ToPCNewLine();
				LimitLocalPorts = (bool)xml.Element("limitlocalports");
				LowerPort = xml.Element("lowerport").ToPCNewLine();
				HigherPort = xml.Element("higherport").ToPCNewLine();
				WebRootUrl = xml.Element("webrooturl").ToPCNewLine();
				// This is the only line where Version2 differs from Version1. An element from
				// either version that carries defaultremotefolder has it read only when the
				// version attribute is 2 or 3.
				DefaultRemoteFolder = xml.Element("defaultremotefolder").ToPCNewLine();
				SurveyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
				AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
				CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
				DbSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
				GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();
			}

			// Version 1 has neither the explicit flag nor defaultremotefolder, so both keep their
			// current values.
			void Version1()
			{
				// The same required-element rule applies here, so version 1 XML missing
				// connection, passive or limitlocalports throws rather than falling back to a
				// default.
				ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
				HostName = xml.Element("hostname").ToPCNewLine();
				Port = xml.Element("port").ToPCNewLine();
				IsPassive = (bool)xml.Element("passive");
				UserName = xml.Element("username").ToPCNewLine();
				Password = xml.Element("password").ToPCNewLine();
				LimitLocalPorts = (bool)xml.Element("limitlocalports");
				LowerPort = xml.Element("lowerport").ToPCNewLine();
				HigherPort = xml.Element("higherport").ToPCNewLine();
				WebRootUrl = xml.Element("webrooturl").ToPCNewLine();
				SurveyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
				AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
				CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
				DbSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
				GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();
			}
		}
		#endregion
	}
}
