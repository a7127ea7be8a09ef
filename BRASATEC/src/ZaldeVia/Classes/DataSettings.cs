/*
 * Holds the user's remote server accounts and stores them as XML in a settings file in the user
 * application data folder. Load clears the list, then branches on the root's version attribute. It
 * reads either the current single list of accounts or the older layout of separate FTP and
 * database lists merged by name. Save always writes version 2. On a read error, a dialog lets the
 * user continue or cancel the load through an IgnoredException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Extensions;
using DialogService = BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataSettings : IDataSettings
    {
        private readonly DialogService.IDialogService _dialogService;
        private readonly string _dataSettingsFile;

        /// <summary>
        /// The file path is computed once, here. The dialog service may be null, and then Load
        /// passes over read errors without asking.
        /// </summary>
        public DataSettings(DialogService.IDialogService dialogService)
        {
            _dialogService = dialogService;
            _dataSettingsFile = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false), "LighthouseStudio_Data.settings");
            RemoteAccounts = new List<RemoteAccount>();
        }

        public List<RemoteAccount> RemoteAccounts { get; set; }

        /// <summary>
        /// Each account is cloned, so edits to the copy's accounts leave this instance alone. The
        /// dialog service is shared between the two.
        /// </summary>
        public IDataSettings Clone()
        {
            return new DataSettings(_dialogService) {
                RemoteAccounts = RemoteAccounts.Select(ra => ra.Clone()).ToList()
            };
        }

        /// <summary>
        /// Assigns the other instance's list object itself, not a copy, so later changes to that
        /// list show up in both.
        /// </summary>
        public void CopyFrom(IDataSettings dataSettings)
        {
            RemoteAccounts = dataSettings.RemoteAccounts;
        }

        public void Load()
        {
            // A missing file leaves the list empty. An exception partway through a read keeps the
            // accounts added before it.
            RemoteAccounts.Clear();

            if (File.Exists(_dataSettingsFile))
            {
                try
                {
                    // FileShare.ReadWrite allows reading while another handle has the file open
                    // for writing. The reader detects the encoding from a byte order mark.
                    using (var sr = new StreamReader(File.Open(_dataSettingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true))
                    {
                        var xml = XDocument.Load(sr).Root;

                        // A missing version attribute makes Attribute return null, so .Value
                        // throws, and the catch below treats that like any other read error.
                        switch (xml.Attribute("version").Value)
                        {
                            case "2":
                                LoadSettingsFileVersion2(xml);
                                break;
                            case "1":
                                LoadSettingsFileVersion1(xml);
                                break;
                            default:
                                throw new Exception("Unknown version:" + xml.Attribute("version").Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    const string message = "There was an error reading the hosting server settings file. It may be corrupt. You can continue and all existing server accounts will be removed, or cancel so you can review the file manually.";
                    // Present returns the index of the chosen button. Index 1, "Cancel", throws
                    // IgnoredException with the file path and error text. "Continue" returns with
                    // whatever accounts were loaded.
                    if (_dialogService?.Present($"{message}\n\nFile: {_dataSettingsFile}\n\nMore info: {ex.Message}", "Lighthouse Studio", new[] { "Continue", "Cancel" }) == 1)
                        throw new IgnoredException($"File: {_dataSettingsFile}\nMore info: {ex.Message}");
                }
            }
        }

        public void Save()
        {
            // The old file is deleted first because File.OpenWrite does not truncate. A shorter
            // document written over a longer one would otherwise leave its trailing bytes.
            if (File.Exists(_dataSettingsFile))
                File.Delete(_dataSettingsFile);

            using (var sw = new XmlTextWriter(File.OpenWrite(_dataSettingsFile), Encoding.UTF8))
            {
                sw.Formatting = Formatting.Indented;

                var xml = new XElement("datasettings",
                    new XAttribute("version", 2),   //Current version
                    new XElement("remoteaccounts", RemoteAccounts.Select(ra => ra.GetElement())));

                // WriteStartDocument writes the XML declaration before the root element. Disposing
                // the writer closes the underlying stream.
                sw.WriteStartDocument();
                xml.WriteTo(sw);
            }
        }

        private void LoadSettingsFileVersion2(XElement xml)
        {
            foreach (var raEl in xml.Element("remoteaccounts").Elements("remoteaccount"))
                RemoteAccounts.Add(new RemoteAccount(raEl));
        }

        private void LoadSettingsFileVersion1(XElement xml)
        {
            //The first time these settings files were used there were two lists doing mostly the same thing - one for FTP accounts and one for database accounts
            //The files were converted to just one list of remote accounts that could contain both FTP and database information
            //File version 1 has to be supported because earlier builds will still use it
            var raNames = new Dictionary<string, RemoteAccount>();
            // FTP entries are read first. Each one becomes an account named by its configname
            // element, and a later entry with a name already seen is skipped.
            foreach (var ftpEl in xml.Element("ftpconfigurations").Elements("ftpconfiguration"))
            {
                var ftp = FtpConfiguration.FromXml(ftpEl);
                var ra = new RemoteAccount {
                    FTP = ftp,
                    Name = ftpEl.Element("configname").FixNewline()
                };
                if (!raNames.ContainsKey(ra.Name))
                {
                    raNames.Add(ra.Name, ra);
                    RemoteAccounts.Add(ra);
                }
            }
            // Elements is used here, not Element, so a file without databaseconfigurations yields
            // nothing instead of throwing. ftpconfigurations, by contrast, must be present.
            foreach (var dbEl in xml.Elements("databaseconfigurations").Elements("databaseconfiguration"))
            {
                var db = DatabaseConfig.FromXml(dbEl);
                // A database entry whose name matches an FTP account joins it; e.g. FTP "Main" and
                // database "Main" give one account with both. Database-only accounts are not added
                // to raNames, so two with the same name both remain.
                if (raNames.TryGetValue(dbEl.Element("name").FixNewline(), out var ra))   //If this database name matches the name of an FTP config, update that config
                    ra.Database = db;
                else
                    RemoteAccounts.Add(new RemoteAccount {
                        Database = db,
                        Name = dbEl.Element("name").FixNewline()
                    });
            }
        }
    }
}
