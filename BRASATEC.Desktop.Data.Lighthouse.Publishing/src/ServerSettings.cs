/*
 * Holds a project's publishing server settings and persists them in the project file: the field
 * limit, response number start, admin module URL and users, and the SelfHost and BrasatecHost path
 * and account pairs. Save writes a version number and then one settings dictionary, with Users
 * stored as JSON. Load reads the version and branches to the layout of that version. Versions 1 to
 * 6 are line-based and put the stored password into the admin user that the constructor seeds, so
 * those branches need that user to still be in Users. Clone gives callers an independent copy, and
 * QueryErrors checks the user list and collects every problem it finds.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	[ExcludeFromCodeCoverage]
    public class ServerSettings : ICloneable<ServerSettings>, IPersistProjectData, ISupportErrorQueries
    {
        /// <summary>
        /// The constructor seeds this user name, and AdminUser and the old-format Load branches use
        /// it to find the admin entry, comparing it case-sensitively.
        /// </summary>
        public const string DefaultAdminUserName = "admin";
        // Version 1 - initial release.
        // Version 2 - Added SurveyRemoteLocation and SelectedAccount.
        // Version 3 - Removed AgreementNumberStart.
        // Version 4 - Removed FTP username and password.
        // Version 5 - Added MaxDatabaseFields.
        // Version 6 - Added BrasatecHostUrl
        // Version 7 - Converted to json serialization of various properties
        // Version 8 - Added RespNumStart
        private const int CurrentFileVersion = 8;
        
        /// <summary>
        /// Every property starts non-null here, so Save and Clone work on a fresh instance, and
        /// Load can leave any value it does not read at these defaults.
        /// </summary>
        public ServerSettings()
        {
            // 100 is also the fallback that the version 7 and 8 loaders use when the stored value
            // is missing.
            this.MaxDatabaseFields = 100;
            this.RespNumStart = string.Empty;
            this.AdminModuleURL = string.Empty;
            
            var admin = new AdminModuleCredentials
            {
                UserName = DefaultAdminUserName,
                FullAccess = true
            };

            // The user list starts with exactly one admin, who has full access and no password
            // set. The version 1 to 6 loaders look this user up to store the legacy password, and
            // AdminUser needs exactly one match.
            this.Users = new[]
            {
                admin
            };

            this.SelfHostRemoteStudyPath = string.Empty;
            this.SelfHostSelectedAccount = string.Empty;

            this.BrasatecHostRemoteStudyPath = string.Empty;
            this.BrasatecHostSelectedAccount = string.Empty;
        }

        public int MaxDatabaseFields { get; set; }

        public string RespNumStart { get; set; }

        public string AdminModuleURL { get; set; }

        public AdminModuleCredentials[] Users { get; set; }

        /// <summary>
        /// Single throws if no user or more than one user is named exactly "admin". The match is
        /// ordinal, so "Admin" does not count, although QueryErrors treats "admin" and "Admin" as
        /// duplicate names.
        /// </summary>
        public AdminModuleCredentials AdminUser => Users.Single(x => x.UserName == DefaultAdminUserName);

        public string SelfHostRemoteStudyPath { get; set; }
        
        public string BrasatecHostRemoteStudyPath { get; set; }

        public string SelfHostSelectedAccount { get; set; }

        public string BrasatecHostSelectedAccount { get; set; }

        /// <summary>
        /// Users is rebuilt from each element's own Clone rather than reusing the array, so adding,
        /// removing or replacing users on the copy leaves this instance's array as it was. Strings
        /// are immutable and are copied by reference.
        /// </summary>
        public ServerSettings Clone()
        {
            var serverSettings = new ServerSettings
            {
                MaxDatabaseFields = this.MaxDatabaseFields,
                RespNumStart = this.RespNumStart,
                AdminModuleURL = this.AdminModuleURL,
                Users = this.Users.Select(x => x.Clone()).ToArray(),
                SelfHostRemoteStudyPath = this.SelfHostRemoteStudyPath,
                BrasatecHostRemoteStudyPath = this.BrasatecHostRemoteStudyPath,
                SelfHostSelectedAccount = this.SelfHostSelectedAccount,
                BrasatecHostSelectedAccount = this.BrasatecHostSelectedAccount
            };

            return serverSettings;
        }

        object ICloneable.Clone() => Clone();

        public void Load(
            TextStreamReader reader,
            IProjectConversion projectConversion,
            System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            // The first line is always the format version, which Save writes ahead of the settings
            // dictionary.
            var version = reader.ReadLineInt32();
            // Any version other than the current one, even an unknown one, first needs
            // reader.ShouldConvert() to return true. Otherwise loading stops with a cancellation
            // before anything is read or changed.
            if (version != CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 8:
                    {
                        // A null dictionary leaves every property at its current value.
                        var saveEntry = reader.ReadSettingsDictionary();
                        if (saveEntry != null)
                        {
                            this.MaxDatabaseFields = saveEntry.GetValueAsType("MaxDatabaseFields", 100);
                            this.RespNumStart = saveEntry.GetValueAsType("RespNumStart", string.Empty);
                            this.AdminModuleURL = saveEntry.GetValueAsType("AdminModuleURL", string.Empty);
                            // If reading or deserializing the Users entry throws, the exception is
                            // swallowed and Users keeps its current value. On a freshly
                            // constructed instance that value is the single seeded admin.
                            try
                            {
                                this.Users = JsonConvert.DeserializeObject<AdminModuleCredentials[]>(saveEntry[nameof(this.Users)]);
                            }
                            catch
                            {
                            }
                            this.SelfHostRemoteStudyPath = saveEntry.GetValueAsType("SelfHostRemoteStudyPath", string.Empty);
                            this.SelfHostSelectedAccount = saveEntry.GetValueAsType("SelfHostSelectedAccount", string.Empty);
                            this.BrasatecHostRemoteStudyPath = saveEntry.GetValueAsType("BrasatecHostRemoteStudyPath", string.Empty);
                            this.BrasatecHostSelectedAccount = saveEntry.GetValueAsType("BrasatecHostSelectedAccount", string.Empty);
                        }
                    }

                    break;

                // Matches version 8 except that it has no AdminModuleURL entry, so that property
                // keeps its current value.
                case 7:
                    {
                        var saveEntry = reader.ReadSettingsDictionary();
                        if (saveEntry != null)
                        {
                            // A missing or empty MaxDatabaseFields entry is mapped to 100
                            // explicitly rather than passed to GetValueAsType.
                            if (saveEntry.TryGetValue("MaxDatabaseFields", out var value) && !string.IsNullOrEmpty(value))
                            {
                                this.MaxDatabaseFields = saveEntry.GetValueAsType("MaxDatabaseFields", 100);
                            }
                            else
                            {
                                this.MaxDatabaseFields = 100;
                            }

                            this.RespNumStart = saveEntry.GetValueAsType("RespNumStart", string.Empty);
                            try
                            {
                                this.Users = JsonConvert.DeserializeObject<AdminModuleCredentials[]>(saveEntry[nameof(this.Users)]);
                            }
                            catch
                            {
                            }
                            this.SelfHostRemoteStudyPath = saveEntry.GetValueAsType("SelfHostRemoteStudyPath", string.Empty);
                            this.SelfHostSelectedAccount = saveEntry.GetValueAsType("SelfHostSelectedAccount", string.Empty);
                            this.BrasatecHostRemoteStudyPath = saveEntry.GetValueAsType("BrasatecHostRemoteStudyPath", string.Empty);
                            this.BrasatecHostSelectedAccount = saveEntry.GetValueAsType("BrasatecHostSelectedAccount", string.Empty);
                        }
                    }

                    break;

                // Versions 1 to 6 are a fixed sequence of lines, so every ReadLine, including the
                // discarded ones, must stay in order. Skipping one would shift every later field.
                case 6:
                    {
                        reader.ReadLine(); // FTP Username
                        // The second line held a password, and Load moves it onto the admin user,
                        // because these old formats had no user list.
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            // This is only reached if Users no longer contains an entry named
                            // exactly "admin", for example after a caller has replaced the list.
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;

                        reader.ReadLine();//FTP Password
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.SelfHostSelectedAccount = reader.ReadLine();
                        this.BrasatecHostRemoteStudyPath = reader.ReadLine();
                        this.BrasatecHostSelectedAccount = reader.ReadLine();
                        // A value that does not parse as an int, such as an empty line, leaves
                        // MaxDatabaseFields at its current value.
                        if (int.TryParse(reader.ReadLine(), out var fields))
                        {
                            this.MaxDatabaseFields = fields;
                        }

                        this.RespNumStart = reader.ReadLine();
                    }

                    break;

                // Version 5 has one line more than version 6, the agreement number line before
                // RespNumStart, and that line is read and discarded.
                case 5:
                    {
                        reader.ReadLine(); // FTP Username
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;

                        reader.ReadLine(); // FTP Password
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.SelfHostSelectedAccount = reader.ReadLine();
                        this.BrasatecHostRemoteStudyPath = reader.ReadLine();
                        this.BrasatecHostSelectedAccount = reader.ReadLine();
                        if (int.TryParse(reader.ReadLine(), out var fields))
                        {
                            this.MaxDatabaseFields = fields;
                        }
                        reader.ReadLine(); // Agreement number start, or unknown (old) - no need to keep.
                        this.RespNumStart = reader.ReadLine();
                    }

                    break;

                // The line layout is that of version 5 with one more discarded line after the
                // second FTP line, before the self-host path.
                case 4:
                    {
                        reader.ReadLine(); // FTP Username
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;
                        reader.ReadLine(); // FTP Password
                        reader.ReadLine(); // Bad ftp reference - no need to keep.
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.SelfHostSelectedAccount = reader.ReadLine();
                        
                        this.BrasatecHostRemoteStudyPath = reader.ReadLine();
                        this.BrasatecHostSelectedAccount = reader.ReadLine();
                        if (int.TryParse(reader.ReadLine(), out var fields))
                        {
                            this.MaxDatabaseFields = fields;
                        }
                        reader.ReadLine(); // Agreement number start, or unknown (old) - no need to keep.
                        this.RespNumStart = reader.ReadLine();
                    }

                    break;

                // Version 3 stops after the four path and account lines. MaxDatabaseFields and
                // RespNumStart keep their current values.
                case 3:
                    {
                        reader.ReadLine(); // FTP Username
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;

                        reader.ReadLine(); // FTP Password
                        reader.ReadLine(); // Bad ftp reference - no need to keep.
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.SelfHostSelectedAccount = reader.ReadLine();
                        this.BrasatecHostRemoteStudyPath = reader.ReadLine();
                        this.BrasatecHostSelectedAccount = reader.ReadLine();
                    }

                    break;

                // Version 2 has no BrasatecHost lines. The self-host path is copied into
                // BrasatecHostRemoteStudyPath, and BrasatecHostSelectedAccount keeps its current
                // value.
                case 2:
                    {
                        reader.ReadLine(); // FTP Username
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;

                        reader.ReadLine(); // FTP Password
                        reader.ReadLine(); // Bad ftp reference - no need to keep.
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.SelfHostSelectedAccount = reader.ReadLine();

                        this.BrasatecHostRemoteStudyPath = this.SelfHostRemoteStudyPath;
                    }

                    break;

                // Version 1 stored connection details inline. This branch merges them into the
                // saved list of self-hosted connection entries and saves that list, so loading a
                // version 1 file also changes that list.
                case 1:
                    {
                        reader.ReadLine(); // FTP Username
                        var pass = reader.ReadLine();
                        var adminIndex = this.Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (adminIndex == -1)
                        {
                            throw new Exception("The admin user credentials could not be found.");
                        }

                        this.Users[adminIndex].Password = pass;

                        reader.ReadLine(); // FTP Password
                        // The admin, CGI and graphics paths are not kept on this object. They are
                        // copied onto whichever connection entry is matched below.
                        var adminPath = reader.ReadLine();
                        var cgiPath = reader.ReadLine();
                        var graphicsPath = reader.ReadLine();
                        reader.ReadLine(); // Valid ftp session - no need to keep.
                        this.SelfHostRemoteStudyPath = reader.ReadLine();
                        this.BrasatecHostRemoteStudyPath = this.SelfHostRemoteStudyPath;
                        // These two lines name entries in the connection list, and the entries are
                        // looked up by exact name below.
                        var ftpConnInfoName = reader.ReadLine();
                        var selectedTargetName = reader.ReadLine();

                        var configList = new SelfHostedSurveyConnectionInfoList(null);
                        configList.Load();
                        // IndexOf returns -1 when no entry has the name. If both names match the
                        // same entry, the two indexes are equal and the second branch handles it.
                        var targetIndex = configList.IndexOf(ra => ra.Name == selectedTargetName);
                        var ftpConnInfoIndex = configList.IndexOf(ra => ra.Name == ftpConnInfoName);
                        // When both named entries exist and differ, the target gets the paths and a copy of
                        // the other entry's FTP connection, and that other entry is removed. It is
                        // removed last so that targetIndex is still valid while the target is
                        // being updated.
                        if (targetIndex != -1 && ftpConnInfoIndex != -1 && targetIndex != ftpConnInfoIndex)
                        {
                            configList[targetIndex].AdminPath = adminPath;
                            configList[targetIndex].CgiBinPath = cgiPath;
                            configList[targetIndex].GraphicsPath = graphicsPath;
                            configList[targetIndex].FtpConnectionInfo = configList[ftpConnInfoIndex].FtpConnectionInfo.Clone();

                            this.SelfHostSelectedAccount = configList[targetIndex].Name;
                            configList.RemoveAt(ftpConnInfoIndex);
                        }
                        else if (targetIndex != -1)
                        {
                            configList[targetIndex].AdminPath = adminPath;
                            configList[targetIndex].CgiBinPath = cgiPath;
                            configList[targetIndex].GraphicsPath = graphicsPath;
                            this.SelfHostSelectedAccount = configList[targetIndex].Name;
                        }
                        else if (ftpConnInfoIndex != -1)
                        {
                            configList[ftpConnInfoIndex].AdminPath = adminPath;
                            configList[ftpConnInfoIndex].CgiBinPath = cgiPath;
                            configList[ftpConnInfoIndex].GraphicsPath = graphicsPath;
                            this.SelfHostSelectedAccount = configList[ftpConnInfoIndex].Name;
                        }

                        configList.Save();
                    }

                    break;

                default:
                    {
                        // Versions above 8 or below 1 end here, but only after ShouldConvert has
                        // already agreed to convert them.
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        /// <summary>
        /// Always writes the current version, so a file loaded in an older layout is written back
        /// in the version 8 layout. Nothing in this method writes the old line format.
        /// </summary>
        public void Save(TextStreamWriter writer, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            // The keys are the property names, which are the same strings the version 7 and 8
            // loaders look up. Renaming a property would therefore change the key written and stop
            // it from loading back.
            var saveEntry = new System.Collections.Generic.Dictionary<string, string>()
            {
                [nameof(this.MaxDatabaseFields)] = this.MaxDatabaseFields.ToString(),
                [nameof(this.RespNumStart)] = this.RespNumStart ?? string.Empty,
                [nameof(this.AdminModuleURL)] = this.AdminModuleURL ?? string.Empty,
                [nameof(this.Users)] = JsonConvert.SerializeObject(this.Users),
                [nameof(this.SelfHostRemoteStudyPath)] = this.SelfHostRemoteStudyPath ?? string.Empty,
                [nameof(this.BrasatecHostRemoteStudyPath)] = this.BrasatecHostRemoteStudyPath ?? string.Empty,
                [nameof(this.SelfHostSelectedAccount)] = this.SelfHostSelectedAccount ?? string.Empty,
                [nameof(this.BrasatecHostSelectedAccount)] = this.BrasatecHostSelectedAccount ?? string.Empty
            };

            writer.WriteSettingsDictionary(saveEntry);
        }

        /// <summary>
        /// Runs every check and returns all errors together, without stopping at the first one. An
        /// empty list means no problems were found.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ErrorQueryResult> QueryErrors(System.Collections.Generic.IDictionary<string, object> x = null)
        {
            var results = new ErrorQueryResultList();

            // The check is case-insensitive. For example, users "admin", "Admin" and "bob" give a
            // length of 3 but only 2 distinct names, so the error is added once.
            var distinct = this.Users.Select(ir => ir.UserName).Distinct(StringComparer.InvariantCultureIgnoreCase);
            if (this.Users.Length > distinct.Count())
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "All Admin Module user names must be unique."));
            }

            // This is reported separately from uniqueness, so two blank names produce both the
            // duplicate error and the blank-name error.
            if (this.Users.Any(@is => string.IsNullOrWhiteSpace(@is.UserName)))
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Blank Admin Module user names are not allowed."));
            }

            foreach(var user in this.Users)
            {
                // Each user's password is checked against the same fixed compliance arguments.
                // Each failing user adds its own error, carrying the user name and the checker's
                // message.
                var result = PasswordGenerator.CheckCompliance(user.Password, "password", 15, true, true);
                if (result.Status == Shared.OperationResult.OperationResultStatus.Failure)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Admin Module user '{user.UserName}': {result.Message}"));
                }
            }

            // An empty Users array passes the uniqueness and blank-name checks but still fails
            // here.
            if (!this.Users.Any(it => it.FullAccess))
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "At least one Admin Module user needs to have full access."));
            }

            return results;
        }
    }
}
