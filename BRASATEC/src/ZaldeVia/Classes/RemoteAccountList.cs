/*
 * Keeps the user's hosting accounts as a list and persists them to one settings file in the user
 * application data folder. Load replaces the contents from that file. It reads either the version
 * 2 layout of remoteaccount elements, or the version 1 layout that stored FTP and database
 * configurations in separate lists joined by name. Save always writes version 2, and Clone returns
 * a list of cloned accounts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Shared.Ftp.Abstractions;
using System.Xml.Linq;
using System.Collections.Concurrent;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
	public class RemoteAccountList : List<RemoteAccount>, ICloneable<RemoteAccountList>
	{
		private readonly string _dataSettingsFile;

		public RemoteAccountList(IEnumerable<RemoteAccount> accounts = null)
		{
			this._dataSettingsFile = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false), "LighthouseStudio_Data.settings");

			if (accounts != null)
				this.AddRange(accounts);
		}

	
		/// <summary>
		/// The list ends up holding the same RemoteAccount instances as the source rather than
		/// clones of them.
		/// </summary>
		public void CopyFrom(RemoteAccountList list)
		{
			this.Clear();
			this.AddRange(list);
		}

		/// <summary>
		/// A missing file leaves the list unchanged. Any failure while reading, including an
		/// unknown version, is caught and shown in a dialog, and the list keeps whatever was added
		/// before the error.
		/// </summary>
		public void Load()
		{
			void LoadSettingsFileVersion2(XElement xml)
			{
				Clear();

				var remoteAccounts = xml.Element("remoteaccounts");
				var accounts = remoteAccounts.Elements("remoteaccount");
				foreach (var account in accounts)
					this.Add(new RemoteAccount(account));
			}

			// Accounts are matched by name. The first FTP entry for a name wins, and a database
			// entry either joins the FTP account of the same name or becomes an account of its
			// own. For example, FTP names A, A, B and database names B, C give three accounts: A
			// with FTP only, B with both, and C with database only.
			void LoadSettingsFileVersion1(XElement xml)
			{
				Clear();

				var ftpConfigurations = xml.Element("ftpconfigurations");
				var temp = new Dictionary<string, RemoteAccount>();
				foreach (var ftp in ftpConfigurations.Elements("ftpconfiguration"))
				{
					var configuration = FtpConfiguration.FromXml(ftp);
					var remoteAccount = new RemoteAccount()
					{
						FTP = configuration,
						Name = ftp.Element("configname").ToPCNewLine()
					};

					if (!temp.ContainsKey(remoteAccount.Name))
					{
						temp.Add(remoteAccount.Name, remoteAccount);
						this.Add(remoteAccount);
					}
				}

				var databaseConfigurations = xml.Elements("databaseconfigurations");
				var databaseConfigurationsElements = databaseConfigurations.Elements("databaseconfiguration");
				foreach (var db in databaseConfigurationsElements)
				{
					var configuration = DatabaseConfig.FromXml(db);

					RemoteAccount account;
					if (temp.TryGetValue(db.Element("name").ToPCNewLine(), out account))
					{
						account.Database = configuration;
					}
					else
					{
						account = new RemoteAccount()
						{
							Database = configuration,
							Name = db.Element("name").ToPCNewLine()
						};
						this.Add(account);
					}
				}
			}


			if (File.Exists(_dataSettingsFile))
			{
				try
				{
					using (StreamReader stream = new StreamReader(File.Open(_dataSettingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true))
					{
						XElement xml = XDocument.Load(stream).Root;
						// Deserialize Settings from File
						switch (xml.Attribute("version").Value)
						{
							case "2":
								LoadSettingsFileVersion2(xml);
								break;
							case "1":
								LoadSettingsFileVersion1(xml);
								break;
							default:
								throw new Exception("Unknown version: " + xml.Attribute("version").Value);
						}
					}
				}
				catch (Exception exception)
				{
					string mainText = "There was an error reading the hosting server settings file. It may be corrupt. You can continue and all existing server accounts will be removed, or cancel so you can review the file manually.";
					var requestResult = LighthouseApplicationSingleton.Instance.DialogService?.Present(
						mainText + "\n\n" +
						"File: " + _dataSettingsFile + "\n\n" +
						"More info: " + exception.Message, "Lighthouse Studio",
						new string[] { "Continue", "Cancel" });

					// A result of 1, the index of "Cancel" in the buttons array, rethrows as
					// IgnoredException. Any other result, including null when DialogService is
					// null, lets Load return normally.
					if (requestResult == 1)
					{
						throw new IgnoredException("File: " + _dataSettingsFile + "\nMore info: " + exception.Message);
					}
				}
			}
		}

		/// <summary>
		/// The old file is deleted first because File.OpenWrite does not truncate, so a shorter
		/// document would otherwise leave stale trailing bytes. Because the version is always 2, a
		/// version 1 file is upgraded on the next save.
		/// </summary>
		public void Save()
		{
			// remove existing file
			if (File.Exists(_dataSettingsFile))
				File.Delete(_dataSettingsFile);

			// write new file
			using (XmlTextWriter writer = new XmlTextWriter(File.OpenWrite(_dataSettingsFile), Encoding.UTF8))
			{
				//Set the Formatting
				writer.Formatting = System.Xml.Formatting.Indented;

				var settings = new XElement("datasettings",
					new XAttribute("version", 2),
					new XElement("remoteaccounts", this.Select(x => x.GetElement()))
				);
				writer.WriteStartDocument();
				settings.WriteTo(writer);
			}
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Each account is cloned, so the copy can be edited and discarded without touching this
		/// list. The new list computes its own settings path.
		/// </summary>
		public RemoteAccountList Clone()
		{
			var ret = new RemoteAccountList();
			ret.AddRange(this.Select(x => x.Clone()));
			return ret;
		}
	}
}
