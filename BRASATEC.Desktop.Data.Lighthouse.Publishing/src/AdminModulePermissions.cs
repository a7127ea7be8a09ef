/*
 * Bit flags for the admin module features a user may reach, so any set of features fits in one
 * integer. Each single flag is its own power of two, so they can be combined with | and tested
 * with &.
 */
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    [Flags]
    public enum AdminModulePermissions
    {
        None = 0,
        StudySummary = 1,
        DownloadData = 2,
        ViewData = 4,
        DataReports = 8,
        PasswordReports = 16,
        IncompletesReport = 32,
        TestSurvey = 64,
        CloseSurvey = 128,
        ResetSurvey = 256,
        Advanced = 512,
        SurveyLog = 1024,
        EditAndDeleteData = 2048,
        /// <summary>
        /// Sums to 125 (1+4+8+16+32+64), which leaves out DownloadData, CloseSurvey, ResetSurvey,
        /// Advanced, SurveyLog and EditAndDeleteData.
        /// </summary>
        LegacyReadOnly = StudySummary | ViewData | DataReports | PasswordReports | IncompletesReport | TestSurvey,
        /// <summary>
        /// Combines all twelve single flags, 1 through 2048, for a value of 4095.
        /// </summary>
        LegacyFullAccess = StudySummary | DownloadData | ViewData | DataReports | PasswordReports | IncompletesReport | TestSurvey | CloseSurvey | ResetSurvey | Advanced | SurveyLog | EditAndDeleteData,
    }
}
