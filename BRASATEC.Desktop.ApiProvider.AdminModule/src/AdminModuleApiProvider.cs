/*
 * Sends survey administration requests to the admin.pl script under a cgi-bin base address and
 * returns typed responses. Each method builds a request model carrying the survey label and admin
 * login, posts it as a JSON call through the injected IRestHandler to the single URL kept in
 * _adminModuleUrl, and hands back the deserialized model. SetCgiBinUrl can repoint that URL at any
 * time, and later calls use the new address. GetStatus and SetSurveyClosed inspect error text
 * themselves and throw PerlApiProviderException. AddPasswords loops, feeding each returned offset
 * back, until none comes back. The remaining calls pass checkIsSuccess true and return the
 * response as received.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule;

using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.ApiProvider.AdminModule.Models;

public class AdminModuleApiProvider : IAdminModuleApiProvider
{
    /// <summary>
    /// Injected transport shared by every call; Dispose leaves it untouched.
    /// </summary>
    private readonly IRestHandler _restHandler;
    /// <summary>
    /// Survey label sent as StudyName (form key studyname) in every request.
    /// </summary>
    private readonly string _surveyLabel;
    /// <summary>
    /// Admin login copied into the username and password form fields of every request; neither
    /// value is checked here.
    /// </summary>
    private readonly string _adminUsername;
    private readonly string _adminPassword;

    /// <summary>
    /// Read only by SetCgiBinUrl, to derive _adminModuleUrl.
    /// </summary>
    private string _cgiBinUrl;
    /// <summary>
    /// Not readonly because SetCgiBinUrl may replace it after construction.
    /// </summary>
    private string _adminModuleUrl;

    public AdminModuleApiProvider(
        IRestHandler restHandler,
        string surveyLabel,
        string cgiBinUrl,
        string adminUsername,
        string adminPassword)
    {
        _restHandler = restHandler;
        _surveyLabel = surveyLabel;

        // Runs before any call can be made, so _adminModuleUrl is set; routing through
        // SetCgiBinUrl keeps the URL derivation in one place.
        SetCgiBinUrl(cgiBinUrl);

        _adminUsername = adminUsername;
        _adminPassword = adminPassword;
    }

    /// <summary>
    /// Appends /admin.pl with no trimming: a base ending in cgi-bin gives cgi-bin/admin.pl, while a
    /// base ending in a slash gives a doubled slash.
    /// </summary>
    public void SetCgiBinUrl(string cgiBinUrl)
    {
        _cgiBinUrl = cgiBinUrl;
        _adminModuleUrl = _cgiBinUrl + "/admin.pl";
    }

    /// <summary>
    /// A non-blank error text in the response is turned into a PerlApiProviderException, so a model
    /// this method returns never carries one.
    /// </summary>
    public async Task<GetStatusResponseModel> GetStatus(
        CancellationToken cancellationToken = default(CancellationToken))
    {
        // form parameters
        var request = new GetStatusRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module with JSON as the response type.
        Trace.WriteLine("Getting study status...", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        // The status is checked here, so the handler does not check success, unlike the change, password,
        // setup, delete, reset and log calls.
        var response = await _restHandler.PostJsonApiCall<GetStatusRequestModel, GetStatusResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: false,
                cancellationToken)
            .ConfigureAwait(false);

        if (!string.IsNullOrWhiteSpace(response.RefusalMessage))
        {
            var errorMessage = $"An error occurred while reading the survey status: {response.RefusalMessage}";
            Trace.WriteLine(errorMessage, Diagnostics.Abstractions.TraceCategories.ErrorCategory);
            throw new PerlApiProviderException(errorMessage);
        }

        return response;
    }

    /// <summary>
    /// Passing true pauses the survey and false unpauses it, through the action chosen by
    /// PauseSurveyRequestModel; checkIsSuccess is false, so the response is judged here.
    /// </summary>
    public async Task<PauseSurveyResponseModel> SetSurveyClosed(
        bool closed,
        CancellationToken cancellationToken = default(CancellationToken))
    {
        // form parameters
        var request = new PauseSurveyRequestModel(closed)
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module with JSON as the response type.
        Trace.WriteLine(closed ? "Closing survey..." : "Opening survey...",
            Diagnostics.Abstractions.TraceCategories.InfoCategory);
        var response = await _restHandler.PostJsonApiCall<PauseSurveyRequestModel, PauseSurveyResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: false,
                cancellationToken)
            .ConfigureAwait(false);

        // FailureReason prefers error_msg over error; either non-blank text aborts, with the verb
        // matching closed, e.g. closing.
        if (!string.IsNullOrWhiteSpace(response.FailureReason))
        {
            var errorMessage =
                $"An error occurred while {(closed ? "closing" : "opening")} the survey: {response.FailureReason}";
            Trace.WriteLine(errorMessage, Diagnostics.Abstractions.TraceCategories.ErrorCategory);
            throw new PerlApiProviderException(errorMessage);
        }

        return response;
    }

    /// <summary>
    /// Returns the response untouched, IsFinished and PasswordOffset included; the success trace is
    /// written only if the post returns without throwing.
    /// </summary>
    public async Task<ApplyChangesResponseModel> ApplyChanges(CancellationToken cancellationToken)
    {
        // form parameters
        var request = new ApplyChangesRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module to update the project
        Trace.WriteLine("Applying changes...", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        var response = await _restHandler.PostJsonApiCall<ApplyChangesRequestModel, ApplyChangesResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true,
                cancellationToken)
            .ConfigureAwait(false);

        Trace.WriteLine("Applying changes succeeded.", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        return response;
    }

    /// <summary>
    /// Starts at passwordOffset; because the loop is a do-while, one request goes out even when the
    /// start is -1.
    /// </summary>
    public async Task<AddPasswordsResponseModel> AddPasswords(long passwordOffset, CancellationToken cancellationToken)
    {
        Trace.WriteLine("Updating Passwords...", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        var request = new AddPasswordsRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword,
            PasswordOffset = passwordOffset
        };

        AddPasswordsResponseModel response;
        do
        {
            // Cancellation is honoured only here, between requests; each post gets
            // CancellationToken.None, so a request already sent is awaited to its end.
            cancellationToken.ThrowIfCancellationRequested();
            Trace.WriteLine($"Processed {request.PasswordOffset} bytes.",
                Diagnostics.Abstractions.TraceCategories.InfoCategory);
            response =
                await _restHandler.PostJsonApiCall<AddPasswordsRequestModel, AddPasswordsResponseModel>(
                        _adminModuleUrl,
                        request,
                        checkIsSuccess: true,
                        CancellationToken.None)
                    .ConfigureAwait(false);
            // Checked here even though checkIsSuccess is true, so a response flagged unsuccessful
            // stops the loop with its Error text.
            if (!response.IsSuccess)
            {
                var error = $"An error occurred while applying survey passwords: {response.Error}";
                Trace.WriteLine(error, Diagnostics.Abstractions.TraceCategories.ErrorCategory);
                throw new PerlApiProviderException(error);
            }

            // A missing offset becomes -1, which ends the loop. E.g. start 0, reply 5000, then
            // reply null: two requests are sent and the second response is returned.
            request.PasswordOffset = response.PasswordOffset ?? -1;
        } while (request.PasswordOffset != -1);

        Trace.WriteLine("Finished applying passwords.", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        return response;
    }

    /// <summary>
    /// Takes no cancellation token and returns the response without inspecting it.
    /// </summary>
    public async Task<SetupCheckResponseModel> SetupCheck()
    {
        // form parameters
        var request = new SetupCheckRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module to check for conflicts
        Trace.WriteLine("Checking database for survey name conflicts...",
            Diagnostics.Abstractions.TraceCategories.InfoCategory);
        var response = await _restHandler.PostJsonApiCall<SetupCheckRequestModel, SetupCheckResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true)
            .ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// Cannot be cancelled; it relies on checkIsSuccess alone.
    /// </summary>
    public async Task<DeleteDbTablesResponseModel> DeleteDbTables()
    {
        // form parameters
        var request = new DeleteDbTablesRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module to delete tables
        Trace.WriteLine("Removing database tables...", Diagnostics.Abstractions.TraceCategories.InfoCategory);
        var response = await _restHandler.PostJsonApiCall<DeleteDbTablesRequestModel, DeleteDbTablesResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true)
            .ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// Unlike the calls above, writes no trace line.
    /// </summary>
    public async Task<ResetSurveyResponseModel> ResetSurvey()
    {
        // form parameters
        var request = new ResetSurveyRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module to reset the survey
        var response = await _restHandler.PostJsonApiCall<ResetSurveyRequestModel, ResetSurveyResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true)
            .ConfigureAwait(false);
        return response;
    }

    public async Task<SurveyLogsResponseModel> GetSurveyLogs(
        bool includeErrors,
        bool includeWarnings,
        bool includeNotices,
        bool onlyNew)
    {
        // LogFilter keeps the highest level asked for: notices 3, warnings 2, errors 1, none 0.
        // E.g. errors and notices both true give 3. onlyNew true sends IncludeAll 0, false sends
        // 1.
        var request = new SurveyLogsRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword,
            LogFilter = includeNotices ? 3 : includeWarnings ? 2 : includeErrors ? 1 : 0,
            IncludeAll = onlyNew ? 0 : 1
        };

        // Using the Admin module to read the survey logs
        var response = await _restHandler.PostJsonApiCall<SurveyLogsRequestModel, SurveyLogsResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true)
            .ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// The answer is read from NewLogsExist on the returned model.
    /// </summary>
    public async Task<NewErrorsExistResponseModel> NewErrorsExist()
    {
        // form parameters
        var request = new NewErrorsExistRequestModel
        {
            StudyName = _surveyLabel,
            AdminUsername = _adminUsername,
            AdminModifyPassword = _adminPassword
        };

        // Using the Admin module to check for new errors
        var response = await _restHandler.PostJsonApiCall<NewErrorsExistRequestModel, NewErrorsExistResponseModel>(
                _adminModuleUrl,
                request,
                checkIsSuccess: true)
            .ConfigureAwait(false);
        return response;
    }

    #region Dispose

    /// <summary>
    /// Releases nothing; the injected rest handler is not disposed here.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion
}
