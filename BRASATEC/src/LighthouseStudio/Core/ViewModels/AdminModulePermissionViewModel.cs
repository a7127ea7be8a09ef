/*
 * Turns each boolean permission from the registry into a bindable checkbox item. The item holds no
 * state of its own: it reads and writes a flags value through a getter and setter delegate pair,
 * and CreateAll gives every item the same pair. GroupAll then buckets the items by group name for
 * display. Because the value is shared and read live, a change made elsewhere only reaches
 * bindings once RaiseIsGrantedChanged is called.
 */
using System;
using System.Linq;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

/// <summary>
/// Pairs a group name with its items, kept in the order GroupAll met them.
/// </summary>
public class AdminModulePermissionGroupViewModel
{
    public AdminModulePermissionGroupViewModel(
            String name,
            AdminModulePermissionViewModel[] permissions)
    {
        Name = name;
        Permissions = permissions;
    }

    public String Name { get; }
    public AdminModulePermissionViewModel[] Permissions { get; }
}

public class AdminModulePermissionViewModel : BindableBase
{
    private readonly AdminModulePermissionDefinition _definition;
    private readonly Func<AdminModulePermissions> _getPermissions;
    private readonly Action<AdminModulePermissions> _setPermissions;

    /// <summary>
    /// Private, so items come only from CreateAll, which hands every item the same getter and
    /// setter.
    /// </summary>
    private AdminModulePermissionViewModel(
            AdminModulePermissionDefinition definition,
            Func<AdminModulePermissions> getPermissions,
            Action<AdminModulePermissions> setPermissions)
    {
        _definition = definition;
        _getPermissions = getPermissions;
        _setPermissions = setPermissions;
    }

    /// <summary>
    /// Only Boolean (grantable) definitions are exposed. Registry order is kept, which sets the order of
    /// checkboxes within each group.
    /// </summary>
    public static AdminModulePermissionViewModel[] CreateAll(
            Func<AdminModulePermissions> getPermissions,
            Action<AdminModulePermissions> setPermissions)
    {
        return AdminModulePermissionRegistry.All
                                            .Where(x => x.Kind == AdminModulePermissionKind.Boolean)
                                            .Select(x => new AdminModulePermissionViewModel(
                                                    x,
                                                    getPermissions,
                                                    setPermissions))
                                            .ToArray();
    }

    public static AdminModulePermissionGroupViewModel[] GroupAll(AdminModulePermissionViewModel[] permissions)
    {
        // GroupBy orders groups by first appearance and keeps item order inside each group, so
        // registry order carries through to display; names are matched by exact string.
        return permissions.GroupBy(x => x.Group)
                          .Select(x => new AdminModulePermissionGroupViewModel(x.Key, x.ToArray()))
                          .ToArray();
    }

    public String Group => _definition.Group;
    public String Label => _definition.Label;
    public String Description => _definition.Description;

    public Boolean IsGranted
    {
        // Reads the shared value on every get, so it always reflects the latest stored flags.
        get => _getPermissions.Invoke().HasFlag(_definition.Permission);

        set
        {
            var permissions = _getPermissions.Invoke();

            // Example: current 0b0011 and flag 0b0100 gives 0b0111 when granting; clearing leaves
            // 0b0011 equal to current, so neither the setter nor the notification runs.
            var updated = value
                    ? permissions | _definition.Permission
                    : permissions & ~_definition.Permission;

            if (updated != permissions)
            {
                _setPermissions.Invoke(updated);
                RaisePropertyChanged(nameof(IsGranted));
            }
        }
    }

    /// <summary>
    /// Needed when the shared value is replaced as a whole without going through this setter,
    /// because bindings refresh only on notification.
    /// </summary>
    public void RaiseIsGrantedChanged()
    {
        RaisePropertyChanged(nameof(IsGranted));
    }
}
