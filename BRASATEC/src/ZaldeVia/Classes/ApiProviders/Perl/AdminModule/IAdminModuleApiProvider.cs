/*
 * Disposable contract for survey administration calls. SetCgiBinUrl is the only synchronous member
 * and takes a URL string. Each other call is awaited and yields its own response model.
 */
using System;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.AdminModule
{
    public interface IAdminModuleApiProvider : IDisposable
    {
        void SetCgiBinUrl(string cgiBinUrl);

        Task<ApplyChangesResponseModel> ApplyChanges();

        Task<AddPasswordsResponseModel> AddPasswords(long passwordOffset);

        Task<SetupCheckResponseModel> SetupCheck();

        Task<DeleteDbTablesResponseModel> DeleteDbTables();

        Task<ResetSurveyResponseModel> ResetSurvey();

        /// <summary>
        /// Each flag is a separate bool, so any combination can be passed.
        /// </summary>
        Task<SurveyLogsResponseModel> GetSurveyLogs(bool includeErrors, bool includeWarnings, bool includeNotices, bool onlyNew);

        Task<NewErrorsExistResponseModel> NewErrorsExist();
    }
}
