/*
 * Declares the kinds an admin module permission can take; only Boolean is defined.
 */
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    public enum AdminModulePermissionKind
    {
        Boolean
    }
}
