/*
 * Holds one self-hosted survey connection profile: a name, the remote survey path, three relative
 * server paths, and nested database and FTP settings. GetElement serializes it to a remoteaccount
 * element tagged version 2, and SetElement reads versions 1 and 2 back through the same field
 * reader. The XElement constructor starts from the parameterless defaults and then applies
 * SetElement, so an element with an unrecognized version yields a default profile instead of an
 * error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	[ExcludeFromCodeCoverage]
	public class SelfHostedSurveyConnectionInfo : ICloneable<SelfHostedSurveyConnectionInfo>, ISurveyHostConnectionInfo, IClipboardXml
	{
		private const string ClipboardXmlCurrentVersion = "2";
		public const string ClipboardXmlElementName = "remoteaccount";

		public SelfHostedSurveyConnectionInfo()
		{
			Name = string.Empty;
			RemoteSurveyPath = string.Empty;
			AdminPath = "../admin/";
			CgiBinPath = "cgi-bin/";
			GraphicsPath = "../graphics/";
			DatabaseConnectionInfo = new SelfHostedDatabaseConnectionInfo();
			FtpConnectionInfo = new SelfHostedFtpConnectionInfo();
		}

		public SelfHostedSurveyConnectionInfo(XElement xml) : this()
		{
			// Only a wrongly named element throws here; an unrecognized version passes silently
			// through SetElement.
			if (xml.Name != ClipboardXmlElementName)
			{
				throw new Exception("Unable to deserialize from xml.");
			}

			SetElement(xml);
		}

		public string Name { get; set; }
		public string RemoteSurveyPath { get; set; }
		public string AdminPath { get; set; }
		public string CgiBinPath { get; set; }
		public string GraphicsPath { get; set; }
		public SelfHostedDatabaseConnectionInfo DatabaseConnectionInfo { get; set; }
		/// <summary>
		/// The explicit interface setters cast, so assigning any other IDatabaseConnectionInfo or
		/// IFtpConnectionInfo implementation throws InvalidCastException.
		/// </summary>
		IDatabaseConnectionInfo ISurveyHostConnectionInfo.DatabaseConnectionInfo { get => DatabaseConnectionInfo; set => DatabaseConnectionInfo = (SelfHostedDatabaseConnectionInfo)value; }
		public SelfHostedFtpConnectionInfo FtpConnectionInfo { get; set; }
		IFtpConnectionInfo ISurveyHostConnectionInfo.FtpConnectionInfo { get => FtpConnectionInfo; set => FtpConnectionInfo = (SelfHostedFtpConnectionInfo)value; }

		#region Copy/paste Clipboard Xml

		object ICloneable.Clone() => Clone();

		public SelfHostedSurveyConnectionInfo Clone()
		{
			return new SelfHostedSurveyConnectionInfo
			{
				Name = Name,
				RemoteSurveyPath = RemoteSurveyPath,
				AdminPath = AdminPath,
				CgiBinPath = CgiBinPath,
				DatabaseConnectionInfo = DatabaseConnectionInfo.Clone(),
				FtpConnectionInfo = FtpConnectionInfo.Clone(),
				GraphicsPath = GraphicsPath
			};
		}

		public string ElementName => ClipboardXmlElementName;

		public XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("adminpath", AdminPath),
				new XElement("cgibinpath", CgiBinPath),
				DatabaseConnectionInfo.GetElement(),
				FtpConnectionInfo.GetElement(),
				new XElement("graphicspath", GraphicsPath),
				new XElement("remotesurveypath", RemoteSurveyPath),
				new XElement("name", Name)
				);
		}

		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				// A missing version attribute makes Attribute return null, so this line throws
				// NullReferenceException. Any version other than 1 or 2 leaves the profile
				// unchanged.
				switch (xml.Attribute("version").Value)
				{
					case ClipboardXmlCurrentVersion:
					case "1":
						Read();
						break;
				}
			}
			return;

			void Read()
			{
				AdminPath = xml.Element("adminpath").ToPCNewLine();
				CgiBinPath = xml.Element("cgibinpath").ToPCNewLine();
				DatabaseConnectionInfo = SelfHostedDatabaseConnectionInfo.FromXml(xml.Element("databaseconfiguration"));
				FtpConnectionInfo = SelfHostedFtpConnectionInfo.FromXml(xml.Element("ftpconfiguration"));
				GraphicsPath = xml.Element("graphicspath").ToPCNewLine();
				// Only remotesurveypath is treated as optional. When it is absent it becomes an
				// empty string rather than keeping the value the object already held.
				RemoteSurveyPath = xml.Element("remotesurveypath")?.ToPCNewLine() ?? string.Empty;
				Name = xml.Element("name").ToPCNewLine();
			}
		}
		#endregion
	}
}
