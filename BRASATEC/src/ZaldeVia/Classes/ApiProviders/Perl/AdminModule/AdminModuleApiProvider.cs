/*
 * Sends admin.pl requests for one study. Each method builds a request model with the stored study
 * name and admin username and password, posts it through the injected IRestHandler to the admin.pl
 * URL, and returns the parsed reply. The URL is derived from the cgi-bin base whenever that base
 * is set, both in the constructor and through SetCgiBinUrl. Only AddPasswords inspects the result:
 * it loops until the server stops returning an offset and throws PerlApiProviderException on a
 * failed reply. The other methods return the response, and the caller must check IsSuccess.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Classes.RequestHandling;

namespace BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.AdminModule
{
    public class AdminModuleApiProvider : IAdminModuleApiProvider, IDisposable
    {
        private readonly IRestHandler restHandler;

        private readonly string studyName;
        private string _cgiBinUrl;

        /// <summary>
        /// Setting this recomputes adminPlUrl by appending /admin.pl. A base of cgi gives
        /// cgi/admin.pl, a base ending in / gives a double slash, and null gives just /admin.pl.
        /// </summary>
        private string cgiBinUrl
        {
            get { return _cgiBinUrl; }
            set {
                _cgiBinUrl = value;
                adminPlUrl = _cgiBinUrl + "/admin.pl";
            }
        }
        public void SetCgiBinUrl(string strCgiBinUrl)
        {
           cgiBinUrl = strCgiBinUrl;
        }

        /// <summary>
        /// The credentials and study name are fixed at construction and sent with every request.
        /// </summary>
        private readonly string adminUsername;
        private readonly string adminModifyPassword;

        private string adminPlUrl;

        public AdminModuleApiProvider(IRestHandler restHandler, string studyName, string cgiBinUrl, string adminUsername, string adminModifyPassword)
        {
            this.restHandler = restHandler;
            this.studyName = studyName;
            // Assigning through the property instead of the field is what fills adminPlUrl before
            // any request is sent.
            this.cgiBinUrl = cgiBinUrl;
            this.adminUsername = adminUsername;
            this.adminModifyPassword = adminModifyPassword;
        }

        public async Task<ApplyChangesResponseModel> ApplyChanges()
        {
            var request = new ApplyChangesRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword
            };

            Trace.WriteLine("Applying changes...", Utilities.InfoCategory);
            // ConfigureAwait(false), here and in the methods below, lets each method resume
            // without returning to the caller's synchronization context.
            var response = await restHandler.PostJsonApiCall<ApplyChangesRequestModel, ApplyChangesResponseModel>(adminPlUrl, request).ConfigureAwait(false);
            Trace.WriteLine("Applying changes succeeded.", Utilities.InfoCategory);
            return response;
        }

        public async Task<AddPasswordsResponseModel> AddPasswords(long passwordOffset)
        {
            Trace.WriteLine("Updating Passwords.", Utilities.InfoCategory);
            var request = new AddPasswordsRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword,
                PasswordOffset = passwordOffset
            };

            AddPasswordsResponseModel response;
            // At least one request is sent, even if the starting offset is already -1.
            do {
                Trace.WriteLine($"Processed {request.PasswordOffset} bytes.", Utilities.InfoCategory);
                response = await restHandler.PostJsonApiCall<AddPasswordsRequestModel, AddPasswordsResponseModel>(adminPlUrl, request).ConfigureAwait(false);

                // A failed reply stops the loop at once, and the server's error text is appended
                // to the exception message.
                if (!response.IsSuccess)
                {
                    var message = "An error occurred while applying survey passwords." + Environment.NewLine + Environment.NewLine + response.Error;
                    Trace.WriteLine(message, Utilities.ErrorCategory);
                    throw new PerlApiProviderException(message);
                }

                // A null offset maps to -1, which ends the loop. Starting at 0, a reply of 4096
                // sends a second request at 4096; a null reply there stops the loop, and that last
                // response is returned.
                request.PasswordOffset = response.PasswordOffset ?? -1;
            } while (request.PasswordOffset != -1);

            Trace.WriteLine("Finished applying passwords.", Utilities.InfoCategory);
            return response;
        }

        public async Task<SetupCheckResponseModel> SetupCheck()
        {
            var request = new SetupCheckRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword
            };

            Trace.WriteLine("Checking database for survey name conflicts...", Utilities.InfoCategory);
            var response = await restHandler.PostJsonApiCall<SetupCheckRequestModel, SetupCheckResponseModel>(adminPlUrl, request).ConfigureAwait(false);

            return response;
        }

        public async Task<DeleteDbTablesResponseModel> DeleteDbTables()
        {
            var request = new DeleteDbTablesRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword
            };

            Trace.WriteLine("Removing database tables...", Utilities.InfoCategory);
            var response = await restHandler.PostJsonApiCall<DeleteDbTablesRequestModel, DeleteDbTablesResponseModel>(adminPlUrl, request).ConfigureAwait(false);

            return response;
        }

        public async Task<ResetSurveyResponseModel> ResetSurvey()
        {
           var request = new ResetSurveyRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword
            };

            var response = await restHandler.PostJsonApiCall<ResetSurveyRequestModel, ResetSurveyResponseModel>(adminPlUrl, request).ConfigureAwait(false);

            return response;
        }

        public async Task<NewErrorsExistResponseModel> NewErrorsExist()
        {
            var request = new NewErrorsExistRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword
            };

            var response = await restHandler.PostJsonApiCall<NewErrorsExistRequestModel, NewErrorsExistResponseModel>(adminPlUrl, request).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// LogFilter takes the broadest flag that is set, with notices over warnings over errors.
        /// For example, (true, false, false) sends 1, (false, true, true) sends 3, and all false
        /// sends 0. IncludeAll is 0 when only new entries are wanted and 1 otherwise.
        /// </summary>
        public async Task<SurveyLogsResponseModel> GetSurveyLogs(bool includeErrors, bool includeWarnings, bool includeNotices, bool onlyNew)
        {
            var request = new SurveyLogsRequestModel()
            {
                StudyName = studyName,
                AdminUsername = adminUsername,
                AdminModifyPassword = adminModifyPassword,
                LogFilter = includeNotices ? 3 : includeWarnings ? 2 : includeErrors ? 1 : 0,
                IncludeAll = onlyNew ? 0 : 1
            };

            var response = await restHandler.PostJsonApiCall<SurveyLogsRequestModel, SurveyLogsResponseModel>(adminPlUrl, request).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Releases nothing, and leaves restHandler undisposed.
        /// </summary>
        public virtual void Dispose()
        {
            // nothing to dispose
        }
    }

    /// <summary>
    /// Internal, so code outside this assembly can catch it only as Exception.
    /// </summary>
    internal class PerlApiProviderException : Exception
    {
        public PerlApiProviderException(string message) : base(message)
        {
        }
    }
}
