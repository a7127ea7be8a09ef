/*
 * Declares the asynchronous survey admin calls, together with SetCgiBinUrl to repoint them and
 * IDisposable. Only GetStatus, SetSurveyClosed, ApplyChanges and AddPasswords accept a
 * cancellation token, and it is optional for the first two.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule;

using System;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.AdminModule.Models;

public interface IAdminModuleApiProvider : IDisposable
{
    void SetCgiBinUrl(string cgiBinUrl);

    Task<GetStatusResponseModel> GetStatus(
        CancellationToken cancellationToken = default(CancellationToken));

    Task<PauseSurveyResponseModel> SetSurveyClosed(bool closed, CancellationToken cancellationToken = default(CancellationToken));

    Task<ApplyChangesResponseModel> ApplyChanges(CancellationToken cancellationToken);

    /// <summary>
    /// passwordOffset is the first offset sent; the implementation keeps going from each offset the
    /// server returns.
    /// </summary>
    Task<AddPasswordsResponseModel> AddPasswords(long passwordOffset, CancellationToken cancellationToken);

    Task<SetupCheckResponseModel> SetupCheck();

    Task<DeleteDbTablesResponseModel> DeleteDbTables();

    Task<ResetSurveyResponseModel> ResetSurvey();

    Task<SurveyLogsResponseModel> GetSurveyLogs(
        bool includeErrors,
        bool includeWarnings,
        bool includeNotices,
        bool onlyNew);

    Task<NewErrorsExistResponseModel> NewErrorsExist();

}
