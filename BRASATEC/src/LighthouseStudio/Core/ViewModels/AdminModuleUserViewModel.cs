/*
 * Wraps one credentials object for editing. The name and password setters write straight into it,
 * and only a real change raises a notification and the dirty callback. The constructor marks the
 * user as primary if the name is "admin" in any case. For that user it forces the full-access
 * constant without calling the dirty callback. It then builds permission items whose delegates
 * close over the same credentials, so checkboxes, presets and the credentials share one flags
 * value.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public class AdminModuleUserViewModel : BindableBase
{
    /// <summary>
    /// Serves both as the value forced on the primary user and as the full-access preset.
    /// </summary>
    private const AdminModulePermissions FullAccessPermissions = (AdminModulePermissions)4095;
    private const AdminModulePermissions ReadOnlyAccessPermissions = (AdminModulePermissions)125;

    private readonly AdminModuleCredentials _credentials;
    /// <summary>
    /// Optional: each use goes through ?., so null just means changes are not reported.
    /// </summary>
    private readonly Action                 _dirtyAction;
    private          AdminModulePermissionViewModel[] _permissions;

    public AdminModuleUserViewModel(AdminModuleCredentials credentials, Action dirtyAction)
    {
        _credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
        _dirtyAction = dirtyAction;

        // Decided once here; a later rename through UserName changes neither IsPrimary nor
        // CanEdit.
        IsPrimary = String.Equals(credentials.UserName, "admin", StringComparison.OrdinalIgnoreCase);

        if (IsPrimary)
        {
            _credentials.Permissions = FullAccessPermissions;
        }

        GeneratePasswordCommand = new DelegateCommand(GeneratePassword);
        ApplyFullAccessPresetCommand = new DelegateCommand(() => ApplyPreset(FullAccessPermissions));
        ApplyReadOnlyPresetCommand = new DelegateCommand(() => ApplyPreset(ReadOnlyAccessPermissions));

        BuildPermissions();
    }

    public AdminModuleCredentials Credentials => _credentials;

    public String UserName
    {
        get => _credentials.UserName;

        set
        {
            // Ordinal comparison, so a change of case alone still counts as an edit.
            if (_credentials.UserName == value)
            {
                return;
            }

            _credentials.UserName = value;
            RaisePropertyChanged(nameof(UserName));
            _dirtyAction?.Invoke();
        }
    }

    public String Password
    {
        get => _credentials.Password;

        set
        {
            if (_credentials.Password == value)
            {
                return;
            }

            _credentials.Password = value;
            RaisePropertyChanged(nameof(Password));
            _dirtyAction?.Invoke();
        }
    }

    public AdminModulePermissionGroupViewModel[] PermissionGroups { get; private set; }

    private void BuildPermissions()
    {
        // The setter closure also calls the dirty callback, so toggling any checkbox marks the
        // owner dirty.
        _permissions = AdminModulePermissionViewModel.CreateAll(
            () => _credentials.Permissions,
            permissions =>
            {
                _credentials.Permissions = permissions;
                _dirtyAction?.Invoke();
            });

        PermissionGroups = AdminModulePermissionViewModel.GroupAll(_permissions);
    }

    public DelegateCommand ApplyFullAccessPresetCommand { get; }
    public DelegateCommand ApplyReadOnlyPresetCommand { get; }

    private void ApplyPreset(AdminModulePermissions preset)
    {
        // Replacing the whole value skips each item's setter, so every item is told to refresh its
        // checkbox afterwards.
        _credentials.Permissions = preset;
        _dirtyAction?.Invoke();

        foreach (var permission in _permissions)
        {
            permission.RaiseIsGrantedChanged();
        }
    }

    public Boolean IsPrimary { get; }
    /// <summary>
    /// The section uses this to block deleting or replacing the primary user.
    /// </summary>
    public Boolean CanEdit => !IsPrimary;

    public DelegateCommand GeneratePasswordCommand { get; }

    private void GeneratePassword()
    {
        // Assigning through the property fires the notification and the dirty callback; length 15
        // and both flags match what the section's Verify checks.
        Password = PasswordGenerator.Generate(15, true, true);
    }
}
