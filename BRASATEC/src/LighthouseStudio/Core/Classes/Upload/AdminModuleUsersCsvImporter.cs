using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    /// <summary>
    /// Reads Admin Module users from a CSV file. The first row names the columns by the user's
    /// property names (UserName, Password, FullAccess, Permissions; case is ignored, only UserName is
    /// required); each further row is one user. A blank password keeps the password a new user is
    /// given, FullAccess is True or False, and Permissions holds permission names separated by commas
    /// (or their number).
    /// </summary>
    public static class AdminModuleUsersCsvImporter
    {
        /// <summary>
        /// Fails when the file cannot be read or has no UserName column. Rows without a user name and
        /// values that cannot be read are reported as warnings; such a row is skipped, such a value is
        /// left at its default.
        /// </summary>
        public static OperationResult<ImportedUsers> Import(String fileName)
        {
            var users = new List<AdminModuleCredentials>();
            var warnings = new List<String>();

            try
            {
                using (var reader = new CsvFileReader(fileName, true))
                {
                    if (reader.ColumnLabels == null ||
                        !reader.ColumnLabels.Contains(nameof(AdminModuleCredentials.UserName), StringComparer.OrdinalIgnoreCase))
                    {
                        return new OperationResult<ImportedUsers>(
                                OperationResultStatus.Failure,
                                "The file has no UserName column. Its first row must name the columns: UserName, Password, FullAccess, Permissions.",
                                null);
                    }

                    for (var record = reader.ReadRecordAsDictionary(StringComparer.OrdinalIgnoreCase);
                         record != null;
                         record = reader.ReadRecordAsDictionary(StringComparer.OrdinalIgnoreCase))
                    {
                        var user = ReadUser(record, $"Line {reader.Line}", warnings);

                        if (user != null)
                        {
                            users.Add(user);
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException)
            {
                return new OperationResult<ImportedUsers>(
                        OperationResultStatus.Failure,
                        $"The file could not be read: {e.Message}",
                        null);
            }

            return new OperationResult<ImportedUsers>(OperationResultStatus.Success, null, new ImportedUsers(users, warnings));
        }

        private static AdminModuleCredentials ReadUser(
                IDictionary<String, String> record,
                String line,
                ICollection<String> warnings)
        {
            record.TryGetValue(nameof(AdminModuleCredentials.UserName), out var userName);

            if (String.IsNullOrWhiteSpace(userName))
            {
                warnings.Add($"{line}: no user name, so the row was skipped.");
                return null;
            }

            var credentials = new AdminModuleCredentials { UserName = userName.Trim() };

            if (record.TryGetValue(nameof(AdminModuleCredentials.Password), out var password) && !String.IsNullOrEmpty(password))
            {
                credentials.Password = password;
            }

            if (record.TryGetValue(nameof(AdminModuleCredentials.FullAccess), out var fullAccess) && !String.IsNullOrWhiteSpace(fullAccess))
            {
                if (Boolean.TryParse(fullAccess.Trim(), out var value))
                {
                    credentials.FullAccess = value;
                }
                else
                {
                    warnings.Add($"{line}: FullAccess '{fullAccess}' is not True or False, so user '{credentials.UserName}' has no full access.");
                }
            }

            if (record.TryGetValue(nameof(AdminModuleCredentials.Permissions), out var permissions) && !String.IsNullOrWhiteSpace(permissions))
            {
                if (Enum.TryParse(permissions, true, out AdminModulePermissions value))
                {
                    credentials.Permissions = value;
                }
                else
                {
                    warnings.Add($"{line}: Permissions '{permissions}' are not permission names, so user '{credentials.UserName}' has no permissions.");
                }
            }

            return credentials;
        }

        /// <summary>The users read from the file, in file order, and the warnings raised while reading.</summary>
        public class ImportedUsers
        {
            public ImportedUsers(IReadOnlyList<AdminModuleCredentials> users, IReadOnlyList<String> warnings)
            {
                Users = users;
                Warnings = warnings;
            }

            public IReadOnlyList<AdminModuleCredentials> Users { get; }

            public IReadOnlyList<String> Warnings { get; }
        }
    }
}
