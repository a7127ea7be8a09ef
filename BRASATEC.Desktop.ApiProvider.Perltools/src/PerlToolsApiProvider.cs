/*
 * Turns each desktop call into a request model whose Action names a perltools operation. It posts
 * that model through the injected rest handler to the perltools.pl endpoint on localhost at the
 * given port, and returns the deserialized response, or raw HTML for question previews. The URL is
 * rebuilt from the port on every call, so the handler is the provider's only state. Each call
 * traces a start line and, once the awaited post returns, a success line. The syntax check first
 * writes the code to a temporary .pl file, because its request carries a file path rather than the
 * code itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.ApiProvider.Perltools.Models;
using BRASATEC.Desktop.LocalServer.Perl.Models;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Diagnostics.Abstractions;

namespace BRASATEC.Desktop.ApiProvider.Perltools
{
    /// <summary>
    /// PerlToolsApiProvider exposes BRASATEC perltools.pl API calls (e.g. those from BRASATEC Web v3)
    /// needed by the Lighthouse Studio desktop application.
    /// <see cref="PerlToolsApiProvider"/>
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class PerlToolsApiProvider : Perltools.IPerlToolsApiProvider
    {
        /// <summary>
        /// Shared by every call and set only in the constructor.
        /// </summary>
        private readonly IRestHandler _restHandler;

        /// <summary>
        /// Constructor for <see cref="PerlToolsApiProvider"/>
        /// <param name="restHandler">Rest handler to connect to Perl API</param>
        /// </summary>
        public PerlToolsApiProvider(IRestHandler restHandler)
        {
            // Not null-checked here, so a null handler fails only at the first API call.
            _restHandler = restHandler;
        }

        /// <inheritdoc  />
        public async Task<GetDataGeneratorLogicValueResponseModel> GetDataGeneratorLogicValue(int portNumber,
            string xmlString, string fieldName, int respondentNumber, int pageNumber, string logic, int seed,
            Dictionary<string, string> submittedAnswers)
        {
            // Builds a Perl hash literal from the answers, with each key and value single-quoted
            // after escaping. For example, {Q1: "it's"} becomes ('Q1' => 'it\'s'). A null
            // dictionary sends null, and an empty one sends "()". Pairs follow the dictionary's
            // enumeration order.
            var submittedAnswersPlHash = submittedAnswers != null
                ? "(" + string.Join(",", submittedAnswers.Select(v => "'" + EscapePerlString(v.Key) + "' => '" + EscapePerlString(v.Value) + "'")) + ")"
                : null;

            var getDataGeneratorLogicValueModel = new GetDataGeneratorLogicValueRequestModel
            {
                Xml = xmlString,
                FieldName = fieldName,
                RespondentNumber = respondentNumber,
                PageNumber = pageNumber,
                Logic = logic,
                Seed = seed,
                SubmittedAnswersPerlHash = submittedAnswersPlHash,
            };

            Trace.WriteLine($"GetDataGeneratorLogicValue...", TraceCategories.InfoCategory);
            var perlResponse = await _restHandler
                .PostJsonApiCall<GetDataGeneratorLogicValueRequestModel, GetDataGeneratorLogicValueResponseModel>(
                    GetPerltoolsUrl(portNumber), getDataGeneratorLogicValueModel).ConfigureAwait(false);

            // Reached only if the awaited post did not throw; the response's own IsSuccess is not
            // inspected before this line.
            Trace.WriteLine($"GetDataGeneratorLogicValue succeeded.", TraceCategories.InfoCategory);

            return perlResponse;
        }

        /// <inheritdoc />
        public async Task<ComputeOnTheFlyUtilitiesResponseModel> ComputeOnTheFlyUtilities(int portNumber, string respId,
            string jsonInput, int numListItems)
        {
            // The respondent id stays a string, and jsonInput is passed unchanged as task_info, so
            // the caller is responsible for its JSON content.
            var responseOnTheFlyUtilitiesRequestModel = new ComputeOnTheFlyUtilitiesRequestModel
            {
                RespondentNumber = respId,
                NumberOfItems = numListItems,
                TaskInfo = jsonInput,
            };
            
            Trace.WriteLine("Computing on the fly utilities...", TraceCategories.InfoCategory);
            // Make call
            var response =
                await _restHandler
                    .PostJsonApiCall<ComputeOnTheFlyUtilitiesRequestModel, ComputeOnTheFlyUtilitiesResponseModel>(
                        GetPerltoolsUrl(portNumber), responseOnTheFlyUtilitiesRequestModel).ConfigureAwait(false);

            Trace.WriteLine("Computing on the fly utilities succeeded.", TraceCategories.InfoCategory);
            return response;
        }

        /// <inheritdoc />
        public async Task<PaperAndPencilPreviewResponseModel> PaperAndPencilPreview(int portNumber, string studyName,
            string destinationFolder, string graphicsFolder)
        {
            var requestModel = new PaperAndPencilPreviewRequestModel
            {
                StudyName = studyName,
                AdminPath = destinationFolder,
                GraphicsPath = graphicsFolder
            };

            Trace.WriteLine($"Paper and pencil preview...", TraceCategories.InfoCategory);
            var perlResponse = await _restHandler
                .PostJsonApiCall<PaperAndPencilPreviewRequestModel, PaperAndPencilPreviewResponseModel>(
                    GetPerltoolsUrl(portNumber), requestModel).ConfigureAwait(false);

            Trace.WriteLine($"Paper and pencil preview succeeded.", TraceCategories.InfoCategory);

            return perlResponse;
        }

        /// <inheritdoc />
        public async Task<StudyToHtmlResponseModel> StudyToHtml(int portNumber, string studyName,
            string destinationFolder, bool showQuestionNames, bool showVariableNames, bool htmlFlag,
            string graphicsFolderName, string studyId)
        {
            // The studyId argument is sent in the test_id field.
            var studyToHtml = new StudyToHtmlRequestModel
            {
                StudyName = studyName,
                AdminPath = destinationFolder,
                ShowQuestionNames = showQuestionNames,
                ShowVariableNames = showVariableNames,
                HtmlMode = htmlFlag,
                GraphicsPath = graphicsFolderName,
                TestId = studyId
            };

            Trace.WriteLine($"Study to html...", TraceCategories.InfoCategory);
            var perlResponse = await _restHandler
                .PostJsonApiCall<StudyToHtmlRequestModel, StudyToHtmlResponseModel>(GetPerltoolsUrl(portNumber),
                    studyToHtml).ConfigureAwait(false);

            Trace.WriteLine($"Study to html succeeded.", TraceCategories.InfoCategory);

            return perlResponse;
        }

        /// <inheritdoc />
        public async Task<string> QuestionPreview(int portNumber, string studyName, string graphicsFolderName,
            string qstPath)
        {
            // PageNumber is not set, so it keeps its default of 0.
            var questionToHtml = new QuestionPreviewRequestModel
            {
                StudyName = studyName,
                QstFile = qstPath,
                GraphicsPath = graphicsFolderName
            };

            Trace.WriteLine($"Questions to html...", TraceCategories.InfoCategory);
            // Uses the HTML variant, so the body comes back as a plain string instead of a
            // response model; the true flag is passed straight to the handler.
            var perlResponse = await _restHandler
                .PostHtmlApiCall<QuestionPreviewRequestModel>(GetPerltoolsUrl(portNumber), questionToHtml, true).ConfigureAwait(false);

            Trace.WriteLine($"Questions to html succeeded.", TraceCategories.InfoCategory);
            return perlResponse;
        }

        /// <inheritdoc />
        public async Task<ApiResponse> CheckPerlSyntax(int portNumber, string perlCode)
        { 
            // Empty or whitespace input fails immediately, without writing a file or contacting
            // the server.
            if (string.IsNullOrWhiteSpace(perlCode))
            {
                return new ApiResponse
                {
                    IsSuccess = false,
                    Error = "Perl script is empty or whitespace."
                };
            }

            if (!perlCode.Contains("use strict;"))
            {
                perlCode = "use strict;\n" + perlCode;
            }

            // The using declaration keeps the file until the method returns, which is after the
            // awaited post, so the server can still read it.
            using var tempFile = new DisposableTemporaryFile(".pl");

            File.WriteAllText(tempFile.FileName, perlCode);

            var requestModel = new PerlSyntaxCheckRequestModel
            {
                PerlFileName = tempFile.FileName
            };            
            
            // Passes false as the third argument, which the other JSON posts in this class leave
            // out.
            var perlResponse = await _restHandler
                .PostJsonApiCall<PerlSyntaxCheckRequestModel, ApiResponse>(GetPerltoolsUrl(portNumber), requestModel, false).ConfigureAwait(false);
                
            if (!perlResponse.IsSuccess && !string.IsNullOrEmpty(perlResponse.Error))
            {
                // Trims leading and trailing spaces and pipe characters, so " | syntax error |"
                // becomes "syntax error".
                perlResponse.Error = perlResponse.Error.Trim(' ','|');
            }

            return perlResponse;
        }

        private static string GetPerltoolsUrl(int portNumber)
        {
            // Plain http to localhost; only the port varies.
            return $"http://localhost:{portNumber}/perltools.pl";
        }

        private static string EscapePerlString(string value)
        {
            // Backslashes are doubled before quotes are escaped; in the other order, the backslash
            // added for each quote would itself be doubled. For example, a'b\ becomes a\'b\\. Null
            // stays null, and the concatenation above then produces ''.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
