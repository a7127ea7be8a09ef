/*
 * Holds the settings for one FTP connection as plain strings, flags and an enum, and converts them
 * to and from an "ftpconfiguration" XML element. The constructor fills in defaults, and Clone
 * copies every property into a new instance. GetElement always writes the version "3" layout.
 * FromXml and SetElement read versions 3, 2 or 1 by dispatching on the element's version
 * attribute, and the properties that an older layout omits keep their current values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Shared.Ftp.Abstractions;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public class FtpConfiguration : IClipboardXml
	{

		/// <summary>
		/// Version stamped by GetElement. SetElement has one reader per version value, so a new
		/// layout needs a new value here and a new case there.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "3";
		public const string ClipboardXmlElementName = "ftpconfiguration";
		/// <summary>
		/// Strings start empty rather than null, so GetElement never writes a null value. The
		/// folder permission values are kept as digit strings exactly as given, and WebRootURL
		/// starts with only its scheme. A new configuration defaults to passive FTPS, while
		/// Explicit and LimitLocalPorts keep the bool default false.
		/// </summary>
		public FtpConfiguration()
		{
			AdminFolderPermissions = "703";
			CgiBinFolderPermissions = "701";
			DBSetupFolderPermissions = "707";
			DefaultRemoteFolder = string.Empty;
			HigherPort = string.Empty;
			HostName = string.Empty;
			GraphicsFolderPermissions = "707";
			LowerPort = string.Empty;
			Password = string.Empty;
			Port = string.Empty;
			UserName = string.Empty;
			WebRootURL = "http://";
			RemoteStudyFolderPermissions = "707";
			Passive = true;
			ConnectionType = FtpConnectionType.Ftps;
		}

		/// <summary>
		/// Copies all seventeen properties into a fresh instance. Every property is a string, bool
		/// or enum, so changing the copy never affects the original. A property added to the class
		/// must be added here too, or clones will carry its constructor default instead.
		/// </summary>
		public FtpConfiguration Clone()
		{
			return new FtpConfiguration()
			{
				DefaultRemoteFolder = this.DefaultRemoteFolder,
				Explicit = this.Explicit,
				HigherPort = this.HigherPort,
				HostName = this.HostName,
				LimitLocalPorts = this.LimitLocalPorts,
				LowerPort = this.LowerPort,
				Passive = this.Passive,
				Password = this.Password,
				Port = this.Port,
				ConnectionType = this.ConnectionType,
				UserName = this.UserName,
				WebRootURL = this.WebRootURL,
				RemoteStudyFolderPermissions = this.RemoteStudyFolderPermissions,
				AdminFolderPermissions = this.AdminFolderPermissions,
				DBSetupFolderPermissions = this.DBSetupFolderPermissions,
				CgiBinFolderPermissions = this.CgiBinFolderPermissions,
				GraphicsFolderPermissions = this.GraphicsFolderPermissions
			};
		}

		/// <summary>
		/// Unlike SetElement, which silently ignores an element with another name, this factory
		/// throws for any element not named "ftpconfiguration", and a null argument fails on the
		/// Name check. An unrecognized version leaves the returned object at its constructor
		/// defaults.
		/// </summary>
		public static FtpConfiguration FromXml(XElement xml)
		{
			if (xml.Name != ClipboardXmlElementName)
			{
				throw new Exception("Unable to deserialize from xml.");
			}

			FtpConfiguration ret = new FtpConfiguration();
			ret.SetElement(xml);
			return ret;
		}

		#region Bindable Properties

		/// <summary>
		/// Serialized as its integer value, so renumbering or reordering the enum members changes
		/// the meaning of stored settings.
		/// </summary>
		public FtpConnectionType ConnectionType { get; set; }

		public string DefaultRemoteFolder { get; set; }

		public bool Explicit { get; set; }

		/// <summary>
		/// The port values are stored and serialized as text with no parsing here, so an empty or
		/// non-numeric value round-trips unchanged.
		/// </summary>
		public string HigherPort { get; set; }

		public string HostName { get; set; }

		public bool LimitLocalPorts { get; set; }

		public string LowerPort { get; set; }

		public bool Passive { get; set; }

		public string Password { get; set; }

		public string Port { get; set; }


		public string UserName { get; set; }

		public string WebRootURL { get; set; }

		public string RemoteStudyFolderPermissions { get; set; }

		public string AdminFolderPermissions { get; set; }

		public string DBSetupFolderPermissions { get; set; }

		public string CgiBinFolderPermissions { get; set; }

		public string GraphicsFolderPermissions { get; set; }
		#endregion

		public string ElementName
		{
			get { return ClipboardXmlElementName; }
		}

		/// <summary>
		/// Writes every property as a child element under version "3". LINQ to XML writes the bools
		/// as "true" or "false", which the (bool) casts in the readers accept, and ConnectionType
		/// as its integer.
		/// </summary>
		public XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
					new XElement("connection", (int)ConnectionType),
					new XElement("explicit", Explicit),
					new XElement("defaultremotefolder", DefaultRemoteFolder),
					new XElement("higherport", HigherPort),
					new XElement("hostname", HostName),
					new XElement("limitlocalports", LimitLocalPorts),
					new XElement("lowerport", LowerPort),
					new XElement("passive", Passive),
					new XElement("password", Password),
					new XElement("port", Port),
					new XElement("username", UserName),
					new XElement("webrooturl", WebRootURL),
					new XElement("remotestudyfolderpermissions", RemoteStudyFolderPermissions),
					new XElement("adminfolderpermissions", AdminFolderPermissions),
					new XElement("dbsetupfolderpermissions", DBSetupFolderPermissions),
					new XElement("cgibinfolderpermissions", CgiBinFolderPermissions),
					new XElement("graphicsfolderpermissions", GraphicsFolderPermissions)
				);
		}

		/// <summary>
		/// Overwrites the current values in place. A missing version attribute throws
		/// NullReferenceException, and an unrecognized version matches no case, so nothing changes.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name != ClipboardXmlElementName)
				return;

			switch (xml.Attribute("version").Value)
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

		/// <summary>
		/// Version 3 is the only layout that carries "explicit". The int and bool casts throw
		/// ArgumentNullException when their element is missing, so those elements are required.
		/// </summary>
		private void SetElementVersion3(XElement xml)
		{
			this.ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
			this.DefaultRemoteFolder = xml.Element("defaultremotefolder").ToPCNewLine();
			this.Explicit = (bool)xml.Element("explicit");
			this.HigherPort = xml.Element("higherport").ToPCNewLine();
			this.HostName = xml.Element("hostname").ToPCNewLine();
			this.LimitLocalPorts = (bool)xml.Element("limitlocalports");
			this.LowerPort = xml.Element("lowerport").ToPCNewLine();
			this.Passive = (bool)xml.Element("passive");
			this.Password = xml.Element("password").ToPCNewLine();
			this.Port = xml.Element("port").ToPCNewLine();
			this.UserName = xml.Element("username").ToPCNewLine();
			this.WebRootURL = xml.Element("webrooturl").ToPCNewLine();
			this.RemoteStudyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
			this.AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
			this.DBSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
			this.CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
			this.GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();

		}

		/// <summary>
		/// Same as version 3 except that "explicit" is not read, so Explicit keeps its current
		/// value: false on an object built by FromXml.
		/// </summary>
		private void SetElementVersion2(XElement xml)
		{
			this.ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
			this.DefaultRemoteFolder = xml.Element("defaultremotefolder").ToPCNewLine();
			this.HigherPort = xml.Element("higherport").ToPCNewLine();
			this.HostName = xml.Element("hostname").ToPCNewLine();
			this.LimitLocalPorts = (bool)xml.Element("limitlocalports");
			this.LowerPort = xml.Element("lowerport").ToPCNewLine();
			this.Passive = (bool)xml.Element("passive");
			this.Password = xml.Element("password").ToPCNewLine();
			this.Port = xml.Element("port").ToPCNewLine();
			this.UserName = xml.Element("username").ToPCNewLine();
			this.WebRootURL = xml.Element("webrooturl").ToPCNewLine();
			this.RemoteStudyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
			this.AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
			this.DBSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
			this.CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
			this.GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();

		}

		/// <summary>
		/// Version 1 also lacks "defaultremotefolder". After FromXml, DefaultRemoteFolder stays an
		/// empty string and Explicit stays false.
		/// </summary>
		private void SetElementVersion1(XElement xml)
		{
			this.ConnectionType = (FtpConnectionType)(int)xml.Element("connection");
			this.HigherPort = xml.Element("higherport").ToPCNewLine();
			this.HostName = xml.Element("hostname").ToPCNewLine();
			this.LimitLocalPorts = (bool)xml.Element("limitlocalports");
			this.LowerPort = xml.Element("lowerport").ToPCNewLine();
			this.Passive = (bool)xml.Element("passive");
			this.Password = xml.Element("password").ToPCNewLine();
			this.Port = xml.Element("port").ToPCNewLine();
			this.UserName = xml.Element("username").ToPCNewLine();
			this.WebRootURL = xml.Element("webrooturl").ToPCNewLine();
			this.RemoteStudyFolderPermissions = xml.Element("remotestudyfolderpermissions").ToPCNewLine();
			this.AdminFolderPermissions = xml.Element("adminfolderpermissions").ToPCNewLine();
			this.DBSetupFolderPermissions = xml.Element("dbsetupfolderpermissions").ToPCNewLine();
			this.CgiBinFolderPermissions = xml.Element("cgibinfolderpermissions").ToPCNewLine();
			this.GraphicsFolderPermissions = xml.Element("graphicsfolderpermissions").ToPCNewLine();
		}
	}
}
