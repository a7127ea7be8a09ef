using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    /// <summary>
    /// One admin module permission as the users section shows it: the flag it sets, the group and
    /// label of its checkbox, and its kind.
    /// </summary>
    public class AdminModulePermissionDefinition
    {
        public AdminModulePermissionDefinition(
                AdminModulePermissions permission,
                AdminModulePermissionKind kind,
                String group,
                String label,
                String description)
        {
            Permission = permission;
            Kind = kind;
            Group = group;
            Label = label;
            Description = description;
        }

        public AdminModulePermissions Permission { get; }
        public AdminModulePermissionKind Kind { get; }
        public String Group { get; }
        public String Label { get; }
        public String Description { get; }
    }

    /// <summary>
    /// Every admin module permission, in the order the checkboxes show them; groups appear in the
    /// order of their first permission.
    /// </summary>
    public static class AdminModulePermissionRegistry
    {
        public static IReadOnlyList<AdminModulePermissionDefinition> All { get; } = new[]
        {
            new AdminModulePermissionDefinition(AdminModulePermissions.StudySummary, AdminModulePermissionKind.Boolean, "Study", "Study Summary", "View the study summary."),
            new AdminModulePermissionDefinition(AdminModulePermissions.TestSurvey, AdminModulePermissionKind.Boolean, "Study", "Test Survey", "Take the survey in test mode."),
            new AdminModulePermissionDefinition(AdminModulePermissions.CloseSurvey, AdminModulePermissionKind.Boolean, "Study", "Close Survey", "Close the survey to respondents."),
            new AdminModulePermissionDefinition(AdminModulePermissions.ResetSurvey, AdminModulePermissionKind.Boolean, "Study", "Reset Survey", "Reset the survey and its data."),
            new AdminModulePermissionDefinition(AdminModulePermissions.ViewData, AdminModulePermissionKind.Boolean, "Data Management", "View Data", "View respondent data."),
            new AdminModulePermissionDefinition(AdminModulePermissions.DownloadData, AdminModulePermissionKind.Boolean, "Data Management", "Download Data", "Download respondent data."),
            new AdminModulePermissionDefinition(AdminModulePermissions.EditAndDeleteData, AdminModulePermissionKind.Boolean, "Data Management", "Edit and Delete", "Edit and delete respondent data."),
            new AdminModulePermissionDefinition(AdminModulePermissions.DataReports, AdminModulePermissionKind.Boolean, "Reports", "Data Reports", "Run data reports."),
            new AdminModulePermissionDefinition(AdminModulePermissions.PasswordReports, AdminModulePermissionKind.Boolean, "Reports", "Password Reports", "Run password reports."),
            new AdminModulePermissionDefinition(AdminModulePermissions.IncompletesReport, AdminModulePermissionKind.Boolean, "Reports", "Incompletes Report", "Run the incompletes report."),
            new AdminModulePermissionDefinition(AdminModulePermissions.Advanced, AdminModulePermissionKind.Boolean, "Advanced", "Advanced", "Use the advanced tools."),
            new AdminModulePermissionDefinition(AdminModulePermissions.SurveyLog, AdminModulePermissionKind.Boolean, "Advanced", "Survey Log", "View the survey log."),
        };
    }
}
