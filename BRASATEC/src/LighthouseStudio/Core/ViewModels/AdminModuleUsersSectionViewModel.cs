/*
 * Holds the editable list of users for one publishing section: loading existing credentials,
 * adding a user with a unique default name, deleting after confirmation, importing from CSV and
 * validating. Each user gets MarkDirty as its callback, so edits inside any user and changes to
 * the list both set HasChanges, which nothing here resets. AdminModuleCredentials reads back the
 * live credentials objects of the current items. The primary user cannot be deleted, is kept when
 * an import replaces the list, and wins over a same-named imported row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.UniqueLabelManager;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public class AdminModuleUsersSectionViewModel : BindableBase, IPublishingManagerSection
{
    private const string ImportCaption = "Import Admin Module Users";

    /// <summary>
    /// The public constructor chains here first, so Users exists before users are added.
    /// </summary>
    private AdminModuleUsersSectionViewModel()
    {
        Users = new ObservableCollection<AdminModuleUserViewModel>();
        AddUserCommand = new DelegateCommand(AddUser);
        // The can-execute predicate repeats the guard inside DeleteUser.
        DeleteUserCommand = new DelegateCommand<AdminModuleUserViewModel>(DeleteUser, user => user != null && user.CanEdit);
        ImportFromCsvCommand = new DelegateCommand(ImportFromCsv);
        PasswordRequirementsText = PasswordGenerator.GetPasswordRequirementsText(15, true, true);
    }

    public AdminModuleUsersSectionViewModel(IEnumerable<AdminModuleCredentials> credentials) : this()
    {
        // A null sequence counts as empty. Loading an "admin" user forces its permissions without
        // calling MarkDirty, so HasChanges stays false after construction.
        foreach (var credential in credentials ?? Enumerable.Empty<AdminModuleCredentials>())
        {
            Users.Add(new AdminModuleUserViewModel(credential, MarkDirty));
        }
    }

    public Boolean HasChanges { get; private set; }

    private void MarkDirty()
    {
        HasChanges = true;
    }

    public String Title => "Admin Module Users";

    public ObservableCollection<AdminModuleUserViewModel> Users { get; }

    /// <summary>
    /// Builds a new array on each read, but the credentials objects in it are the ones the items
    /// edit.
    /// </summary>
    public AdminModuleCredentials[] AdminModuleCredentials =>
            Users.Select(x => x.Credentials).ToArray();

    public String PasswordRequirementsText { get; }

    #region Commands

    public DelegateCommand AddUserCommand { get; }

    private void AddUser()
    {
        // A fresh manager, seeded with the current names so the suggested name avoids them.
        var uniqueLabelManager = new UniqueLabelManager();

        try
        {
            uniqueLabelManager.AddRange(Users.Select(x => x.UserName), true);
        }
        catch (Exception e) when (e.Message.Contains("label already exists"))
        {
            // Shows the text starting two characters after the first colon; if there is no colon,
            // IndexOf gives -1 and the text from the second character is shown.
            var index = e.Message.IndexOf(":", StringComparison.Ordinal);
            var line = e.Message.Substring(index + 2);

            LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"Duplicate user names are not permitted.  {line} is used more than once.");
            return;
        }

        // Asks for a label based on "user" that does not clash with the seeded names.
        var usernameSuggestion = uniqueLabelManager.Uniqueify("user");

        var credentials = new AdminModuleCredentials
        {
            UserName = usernameSuggestion
        };

        Users.Add(new AdminModuleUserViewModel(credentials, MarkDirty));
        // Called directly, because adding to Users does not go through any item's callback.
        MarkDirty();
    }

    public DelegateCommand<AdminModuleUserViewModel> DeleteUserCommand { get; }

    private void DeleteUser(AdminModuleUserViewModel user)
    {
        if (user == null || !user.CanEdit)
        {
            return;
        }

        var i = LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"The user '{user.UserName}' will be permanently deleted. Are you sure?",
                LighthouseApplication.ApplicationName,
                UserInteractionOption.YesNo,
                UserInteractionIcon.None);

        // Any answer other than Yes, including closing the dialog, leaves the list unchanged.
        if (i != UserInteractionResult.Yes)
        {
            return;
        }

        Users.Remove(user);
        MarkDirty();
    }

    public DelegateCommand ImportFromCsvCommand { get; }

    private void ImportFromCsv()
    {
        var dialog = new OpenFileDialog
                     {
                         Title  = ImportCaption,
                         Filter = "Comma-separated values (*.csv)|*.csv"
                     };

        // Show returns a nullable bool, so only an explicit true goes on; false or null stops.
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) != true)
        {
            return;
        }

        var result = AdminModuleUsersCsvImporter.Import(dialog.FileName);

        // Only Failure aborts; other statuses go on, and their warnings appear in the final
        // report.
        if (result.Status == OperationResultStatus.Failure)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                    result.Message,
                    ImportCaption);
            return;
        }

        var importedUsers = result.Model.Users;

        // An empty file stops before the merge prompt, so nothing changes and nothing is marked
        // dirty.
        if (importedUsers.Count == 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                    BuildReport("No users were found in the file.", result.Model.Warnings),
                    ImportCaption);
            return;
        }

        if (!TryChooseMerge(out var replaceExisting))
        {
            return;
        }

        var imported = MergeImportedUsers(importedUsers, replaceExisting);

        // Example: one row gives "Imported 1 user.", three give "Imported 3 users.". The count
        // covers every row in the file, including rows skipped because they matched the primary
        // user.
        LighthouseApplicationSingleton.Instance.DialogService.Present(
                BuildReport($"Imported {imported} user{(imported == 1 ? String.Empty : "s")}.", result.Model.Warnings),
                ImportCaption);
    }

    /// <summary>
    /// Returns false only when the user declines. With no editable users, the prompt is skipped and
    /// the import appends.
    /// </summary>
    private Boolean TryChooseMerge(out Boolean replaceExisting)
    {
        replaceExisting = false;

        if (!Users.Any(x => x.CanEdit))
        {
            return true;
        }

        const String append = "Append";
        const String replace = "Replace";
        const String cancel = "Cancel";

        var option = LighthouseApplicationSingleton.Instance.DialogService.Present(
                "This project already has Admin Module users. Append the imported users to the list, or replace the existing users?",
                ImportCaption,
                new[] { append, replace, cancel });

        // The index follows the button array: 0 appends, 1 replaces, and anything else, including
        // Cancel, aborts.
        switch (option)
        {
            case 0:
                replaceExisting = false;
                return true;

            case 1:
                replaceExisting = true;
                return true;

            default:
                return false;
        }
    }

    private Int32 MergeImportedUsers(
            IReadOnlyList<AdminModuleCredentials> importedUsers,
            Boolean replaceExisting)
    {
        if (replaceExisting)
        {
            // ToList takes a snapshot, because removing items while enumerating the collection
            // itself would throw; the primary user is kept.
            foreach (var existing in Users.Where(x => x.CanEdit).ToList())
            {
                Users.Remove(existing);
            }
        }

        foreach (var credentials in importedUsers)
        {
            // Names match case-insensitively. An editable match is replaced by the imported row,
            // while a match with the primary user drops the imported row. If the file has "Bob"
            // then "bob", the second replaces the first, yet both are counted.
            var existing = Users.FirstOrDefault(x => String.Equals(x.UserName,
                                                                   credentials.UserName,
                                                                   StringComparison.InvariantCultureIgnoreCase));

            if (existing != null)
            {
                if (!existing.CanEdit)
                {
                    continue;
                }

                Users.Remove(existing);
            }

            Users.Add(new AdminModuleUserViewModel(credentials, MarkDirty));
        }

        // Marks dirty even if every row was skipped.
        MarkDirty();

        return importedUsers.Count;
    }

    private static String BuildReport(
            String summary,
            IReadOnlyList<String> warnings)
    {
        // Null or empty warnings give just the summary; otherwise a blank line follows it, then
        // one warning per line.
        if (warnings == null || warnings.Count == 0)
        {
            return summary;
        }

        return $"{summary}{Environment.NewLine}{Environment.NewLine}{String.Join(Environment.NewLine, warnings)}";
    }

    #endregion

    /// <summary>
    /// Shows only the first failing rule and returns false, so the caller can stop publishing.
    /// </summary>
    public Boolean Verify()
    {
        var firstError = FindFirstError();

        if (firstError != null)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                    firstError,
                    LighthouseApplication.ApplicationName);
            return false;
        }

        return true;
    }

    private String FindFirstError()
    {
        // The order of checks decides which message wins. For example, two blank names report the
        // uniqueness error, and the blank check runs before IsAlphaNumeric so that call never sees
        // a null.
        var usernames = Users.Select(x => x.UserName).ToList();

        if (usernames.Distinct(StringComparer.InvariantCultureIgnoreCase).Count() != usernames.Count)
        {
            return "All user names must be unique.";
        }

        if (usernames.Any(String.IsNullOrWhiteSpace))
        {
            return "Blank user names are not allowed.";
        }

        if (usernames.Any(x => !x.IsAlphaNumeric()))
        {
            return "User names must be alphanumeric and cannot contain special characters.";
        }

        foreach (var user in Users)
        {
            // Uses the same length and flags as the generator, so generated passwords pass.
            var result = PasswordGenerator.CheckCompliance(user.Password, "password", 15, true, true);

            if (result.Status == OperationResultStatus.Failure)
            {
                return $"Admin Module user '{user.UserName}': {result.Message}";
            }
        }

        // IsPrimary is fixed when each item is created, so this counts users created with the name
        // "admin", not their current names.
        if (Users.Count(x => x.IsPrimary) != 1)
        {
            return "There must be exactly one 'admin' user.";
        }

        if (!Users.Any(x => x.Credentials.Permissions.HasFlag(AdminModulePermissions.EditAndDeleteData)))
        {
            return "At least one user needs the Data Management | Edit and Delete permission.";
        }

        return null;
    }
}
