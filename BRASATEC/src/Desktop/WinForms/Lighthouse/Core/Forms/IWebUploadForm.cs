/*
 * Lets code drive an upload form: its accept button and dialog result, admin-module checks and
 * saving, and asynchronous survey upload or delete at a remote path, where upload also takes a
 * function that returns four link strings.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Lighthouse.Publishing;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

internal interface IWebUploadForm
{
    IButtonControl AcceptButton { get; set; }

    ServerSettings ServerSettings { get; }

    void SelectSelfHostingTab();

    bool VerifyAdminModuleUsers();

    bool VerifyAdminModuleTab();

    void SaveAdminModuleUsers();

    void SetDialogResult(DialogResult dialogResult);

    Task UploadSurvey(ISurveyHostConnectionInfo connectionInfo, string remoteSurveyPath, Func<(string surveyPageUrl, string respondentUrl, string adminLink, string preTestPageUrl)> updateSurveyLinksFunc, string telemetryEventId);

    Task DeleteSurvey(ISurveyHostConnectionInfo connectionInfo, string remoteSurveyPath);
}
