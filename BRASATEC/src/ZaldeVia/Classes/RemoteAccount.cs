/*
 * Groups one hosting account's name, remote paths, database settings and FTP settings, plus a Pid
 * and a load-balancing flag. These round-trip through a "remoteaccount" XML element that embeds
 * the database and FTP elements. The XML constructor and SetElement read the layout GetElement
 * writes, and Clone copies the account with its nested settings cloned. StudyVerify hands the
 * admin and graphics paths to the script checker.
 */
using System;
using System.ComponentModel;
using System.IO;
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
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
	public class RemoteAccount : ICloneable<RemoteAccount>, IClipboardXml
	{
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "remoteaccount";
		/// <summary>
		/// Defaults give relative folder paths and fresh nested configurations, so Database and FTP
		/// are never null on a new account.
		/// </summary>
		public RemoteAccount()
		{
			this.Name = string.Empty;
			this.AdminPath = "../admin/";
			this.CgiBinPath = "cgi-bin/";
			this.Database = new DatabaseConfig();
			this.FTP = new FtpConfiguration();
			this.GraphicsPath = "../graphics/";
		}

		/// <summary>
		/// Chains to the default constructor first, so any value the XML does not supply keeps its
		/// default. An element with another name throws here instead of being ignored.
		/// </summary>
		public RemoteAccount(XElement xml)
			: this()
		{
			if (xml.Name != ClipboardXmlElementName)
			{
				throw new Exception("Unable to deserialize from xml.");
			}


			this.SetElement(xml);
		}

		#region Bindable Properties

		public string Name { get; set; }

		public string AdminPath { get; set; }

		public string CgiBinPath { get; set; }

		public DatabaseConfig Database { get; set; }

		public FtpConfiguration FTP { get; set; }

		public string GraphicsPath { get; set; }

		public int Pid { get; set; }

		public bool IsLoadBalanced { get; set; }
		#endregion

		#region Outside Classes

		/// <summary>
		/// Each path goes to ScriptMethods.VerifyScriptInText together with oResults and a label
		/// prefix such as "Remote Account -FTP Admin Path - ".
		/// </summary>
		public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults)
		{
			ScriptMethods.VerifyScriptInText(this.AdminPath, symbolTable, configuration, oResults, "Remote Account -" + "FTP Admin Path - ");
			ScriptMethods.VerifyScriptInText(this.GraphicsPath, symbolTable, configuration, oResults, "Remote Account -" + "FTP Graphics Path - ");
		}
		#endregion
	
		object System.ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Pid and IsLoadBalanced are copied along with the other values.
		/// </summary>
		public RemoteAccount Clone()
		{
			// Database and FTP are replaced by their own Clone results, so editing the copy's FTP
			// settings leaves the original untouched.
			RemoteAccount ret = new RemoteAccount
			{
				Name = this.Name,
				AdminPath = this.AdminPath,
				CgiBinPath = this.CgiBinPath,
				Database = this.Database.Clone(),
				FTP = this.FTP.Clone(),
				GraphicsPath = this.GraphicsPath,
				Pid = this.Pid,
				IsLoadBalanced = this.IsLoadBalanced
			};

			return ret;
		}

		public string ElementName
		{
			get { return ClipboardXmlElementName; }
		}

		/// <summary>
		/// IsLoadBalanced is written as element "isloadbalanced" when set, which SetElement reads
		/// back.
		/// </summary>
		public XElement GetElement()
		{
			var xml =
				new XElement(ClipboardXmlElementName,
					new XAttribute("version", ClipboardXmlCurrentVersion),
					new XElement("adminpath", this.AdminPath),
					new XElement("cgibinpath", this.CgiBinPath),
					this.Database.GetElement(),
					this.FTP.GetElement(),
					new XElement("graphicspath", this.GraphicsPath),
					new XElement("name", this.Name)
				);
			// A Pid of 0 is omitted. SetElement assigns pid only when the element exists, so a
			// reloaded account keeps the constructor value 0.
			if (this.Pid != 0)
				xml.Add(new XElement("pid", this.Pid));
			// Like pid, the flag is left out when false, and reading treats a missing element as false.
			if (this.IsLoadBalanced)
				xml.Add(new XElement("isloadbalanced", this.IsLoadBalanced));

			return xml;
		}

		public void SetElement(XElement xml)
		{
			// Reads adminpath, cgibinpath, databaseconfiguration, ftpconfiguration, graphicspath
			// and name. A missing ftpconfiguration reaches FtpConfiguration.FromXml as null and
			// throws on its name check.
			void SetElementCurrentVersion(XElement c)
			{
				this.AdminPath = c.Element("adminpath").ToPCNewLine();
				this.CgiBinPath = c.Element("cgibinpath").ToPCNewLine();
				this.Database = DatabaseConfig.FromXml(c.Element("databaseconfiguration"));
				this.FTP = FtpConfiguration.FromXml(c.Element("ftpconfiguration"));
				this.GraphicsPath = c.Element("graphicspath").ToPCNewLine();
				this.Name = c.Element("name").ToPCNewLine();
				var pid = c.Element("pid");
				if (pid != null)
					this.Pid = (int)pid;
				var isLoadBalanced = c.Element("isloadbalanced");
				if (isLoadBalanced != null)
					this.IsLoadBalanced = (bool)isLoadBalanced;
			}

			// A different element name, or any version other than "1", falls through both switches
			// and leaves the account unchanged. A missing version attribute throws.
			switch (xml.Name.ToString())
			{
				case ClipboardXmlElementName:
					switch (xml.Attribute("version").Value)
					{
						case "1":
							SetElementCurrentVersion(xml);
							break;
					}
					break;
			}
		}
	}
}
