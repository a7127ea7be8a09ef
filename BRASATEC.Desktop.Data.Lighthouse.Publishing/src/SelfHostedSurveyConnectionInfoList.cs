/*
 * Keeps the user's list of self-hosted connection profiles and stores it in a settings file under
 * the per-user application data folder. Load replaces the contents from that file. It reads
 * version 2 directly, or merges the separate FTP and database groups of version 1 into one profile
 * per name. Save always writes version 2, so a migrated file is upgraded on the next save. Read
 * errors are reported through the application's dialog service rather than thrown, unless the user
 * cancels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	[ExcludeFromCodeCoverage]
	public class SelfHostedSurveyConnectionInfoList : List<SelfHostedSurveyConnectionInfo>, ICloneable<SelfHostedSurveyConnectionInfoList>
	{
		private readonly string _dataSettingsFile;

		public SelfHostedSurveyConnectionInfoList(IEnumerable<SelfHostedSurveyConnectionInfo> accounts = null)
		{
			// The path is fixed at construction, so the application singleton must already be
			// available here.
			_dataSettingsFile = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(), "LighthouseStudio_Data.settings");
			if (accounts != null)
			{
				AddRange(accounts);
			}
		}

		public void CopyFrom(SelfHostedSurveyConnectionInfoList list)
		{
			Clear();
			// Items are added by reference, not cloned, so both lists then share the same profile
			// objects; use Clone for independent copies.
			AddRange(list);
		}

		public void Load()
		{
			if (!File.Exists(_dataSettingsFile))
			{
				return;
			}

			try
			{
				// FileShare.ReadWrite allows reading while another handle has the file open for
				// writing, and the reader detects the encoding from a byte order mark.
				using (var reader = new StreamReader(File.Open(_dataSettingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true))
				{
					var xml = XDocument.Load(reader).Root;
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
			catch (Exception ex)
			{
				var message = "There was an error reading the hosting server settings file. It may be corrupt. You can continue and all existing server accounts will be removed, or cancel so you can review the file manually.";
				// Choosing Cancel (index 1) rethrows as IgnoredException. Continue, or a missing
				// dialog service where the comparison is false, swallows the error and leaves
				// whatever the version reader added before it failed.
				if (LighthouseApplicationSingleton.Instance.DialogService?.Present(message + "\n\nFile: " + _dataSettingsFile + "\n\nMore info: " + ex.Message, "Lighthouse Studio",
					new[] {"Continue", "Cancel"}) == 1)
				{
					throw new IgnoredException("File: " + _dataSettingsFile + "\nMore info: " + ex.Message);
				}
			}

			void LoadSettingsFileVersion2(XElement xml)
			{
				Clear();
				foreach (var remoteAccount in xml.Element("remoteaccounts").Elements("remoteaccount"))
				{
					Add(new SelfHostedSurveyConnectionInfo(remoteAccount));
				}
			}

			void LoadSettingsFileVersion1(XElement xml)
			{
				Clear();
				// Replace the two groups of connection settings from the previous file version (Ftp and Database) with just one list item.
				var replacementAccounts = new Dictionary<string, SelfHostedSurveyConnectionInfo>();
				foreach (var ftpConfig in xml.Element("ftpconfigurations").Elements("ftpconfiguration"))
				{
					var data = SelfHostedFtpConnectionInfo.FromXml(ftpConfig);
					var account = new SelfHostedSurveyConnectionInfo {FtpConnectionInfo = data, Name = ftpConfig.Element("configname").ToPCNewLine()};
					// Only the first FTP configuration with a given name is kept; later duplicates
					// are dropped.
					if (!replacementAccounts.ContainsKey(account.Name))
					{
						replacementAccounts.Add(account.Name, account);
						Add(account);
					}
				}

				// Calling Elements on a sequence tolerates a missing databaseconfigurations group,
				// whereas a missing ftpconfigurations group above throws. Example: FTP names A and
				// B with database names B and C give three profiles: A with FTP only, B with both,
				// and C with database only.
				foreach (var databaseConfig in xml.Elements("databaseconfigurations").Elements("databaseconfiguration"))
				{
					var data = SelfHostedDatabaseConnectionInfo.FromXml(databaseConfig);
					if (replacementAccounts.TryGetValue(databaseConfig.Element("name").ToPCNewLine(), out var account))
					{
						account.DatabaseConnectionInfo = data;
					}
					else
					{
						Add(new SelfHostedSurveyConnectionInfo {
							DatabaseConnectionInfo = data,
							Name = databaseConfig.Element("name").ToPCNewLine()
						});
					}
				}
			}
		}

		public void Save()
		{
			if (File.Exists(_dataSettingsFile))
			{
				// Deleting first matters because File.OpenWrite does not truncate, so a shorter
				// new file would keep trailing bytes of the old one.
				File.Delete(_dataSettingsFile);
			}

			using (var writer = new XmlTextWriter(File.OpenWrite(_dataSettingsFile), Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;

				var xml = new XElement("datasettings",
					new XAttribute("version", 2),
					new XElement("remoteaccounts", this.Select(x => x.GetElement()))
					);
				writer.WriteStartDocument();
				xml.WriteTo(writer);
			}
		}

		#region Copy/paste Clipboard XML

		object ICloneable.Clone() => Clone();

		public SelfHostedSurveyConnectionInfoList Clone()
		{
			var copy = new SelfHostedSurveyConnectionInfoList();
			copy.AddRange(this.Select(x => x.Clone()));
			return copy;
		}
		#endregion
	}
}
