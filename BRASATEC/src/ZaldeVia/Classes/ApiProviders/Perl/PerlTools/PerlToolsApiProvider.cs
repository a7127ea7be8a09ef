/*
 * Builds request models for the Perl tools script on the local test server and posts them through
 * the injected REST handler. The calls cover data-generator logic values, on-the-fly utilities,
 * paper-and-pencil previews, study-to-HTML conversion and question previews. Each public method
 * copies its arguments into a request model, writes a trace line before and after the call, and
 * returns the handler's result unchanged. Four methods post JSON and get a typed response back,
 * while QuestionPreview gets HTML text. Apart from the handler, nothing is kept between calls, so
 * the methods can be called in any order.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Classes.ApiModels.PerlTools;
using BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Classes.RequestHandling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools
{
    public class PerlToolsApiProvider : IPerlToolsApiProvider
    {
        /// <summary>
        /// Every post in this class goes through this handler; the class adds no retry or error
        /// handling of its own.
        /// </summary>
        private readonly IRestHandler _restHandler;
        /// <summary>
        /// The program's local test server; recomputed on every call, so a change to its port takes effect immediately.
        /// </summary>
        private string _perltoolsUrl =>
            $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/perltools.pl";

        public PerlToolsApiProvider(IRestHandler restHandler)
        {
            _restHandler = restHandler;
        }

        /// <summary>
        /// Every argument is placed in the request unchanged, except submittedAnswers, which is
        /// first turned into Perl list source text.
        /// </summary>
        public async Task<GetDataGeneratorLogicValueResponseModel> GetDataGeneratorLogicValue(
            string xmlString,
            string fieldName,
            int respondentNumber,
            int pageNumber,
            string logic,
            int seed,
            Dictionary<string, string> submittedAnswers)
        {
            // Answers are sent as Perl list source text, for example {a: "x"} becomes "('a' =>
            // 'x')". A null dictionary sends null, and an empty one sends "()".
            var hash = CreateHashFromDictionary(submittedAnswers);

            var request = new GetDataGeneratorLogicValueRequestModel
            {
                Xml = xmlString,
                FieldName = fieldName,
                RespondentNumber = respondentNumber,
                PageNumber = pageNumber,
                Logic = logic,
                Seed = seed,
                SubmittedAnswersPerlHash = hash,
            };

            Trace.WriteLine("GetDataGeneratorLogicValue...", Utilities.InfoCategory);
            // ConfigureAwait(false) means the lines after this await may run off the caller's
            // context.
            var response = await _restHandler.PostJsonApiCall<GetDataGeneratorLogicValueRequestModel, GetDataGeneratorLogicValueResponseModel>(_perltoolsUrl, request).ConfigureAwait(false);
            // Reached only when the post completes; if PostJsonApiCall throws, the exception goes
            // to the caller and no success line is traced.
            Trace.WriteLine("GetDataGeneratorLogicValue succeeded.", Utilities.InfoCategory);
            return response;
        }

        /// <summary>
        /// Example: {"q1": "it's", "q2": "5"} gives "('q1' =&gt; 'it\'s','q2' =&gt; '5')". Pairs
        /// are joined by a comma with no space, in the dictionary's enumeration order.
        /// </summary>
        private string CreateHashFromDictionary(Dictionary<string, string> submittedAnswers)
        {
            // Keys and values are escaped so quotes or backslashes cannot end the Perl
            // single-quoted literal early.
            return submittedAnswers == null 
                ? null 
                : $"({string.Join(",", submittedAnswers.Select(v => $"'{EscapePerlSingleQuoted(v.Key)}' => '{EscapePerlSingleQuoted(v.Value)}'"))})";
        }

        /// <summary>
        /// Example: the input a\b'c first becomes a\\b'c, then a\\b\'c.
        /// </summary>
        private static string EscapePerlSingleQuoted(string value)
        {
            // Backslashes are doubled before quotes are escaped; the reverse order would double
            // the backslash added for each quote. A null value stays null and is rendered as ''.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }


        /// <summary>
        /// The respondent id is passed as a string here, unlike the int in
        /// GetDataGeneratorLogicValue. numListItems is sent as NumberOfItems and jsonInput as
        /// TaskInfo, without being parsed or checked.
        /// </summary>
        public async Task<ComputeOnTheFlyUtilitiesResponseModel> ComputeOnTheFlyUtilities(string respId, string jsonInput, int numListItems, int seed)
        {
            var request = new ComputeOnTheFlyUtilitiesRequestModel
            {
                RespondentNumber = respId,
                NumberOfItems = numListItems,
                TaskInfo = jsonInput,
                Seed = seed,
            };

            Trace.WriteLine("Computing on the fly utilities...", Utilities.InfoCategory);
            var response = await _restHandler.PostJsonApiCall<ComputeOnTheFlyUtilitiesRequestModel, ComputeOnTheFlyUtilitiesResponseModel>(_perltoolsUrl, request).ConfigureAwait(false);
            Trace.WriteLine("Computing on the fly utilities succeeded.", Utilities.InfoCategory);
            return response;
        }

        /// <summary>
        /// destinationFolder is sent under AdminPath, so the caller's folder becomes the script's
        /// admin path.
        /// </summary>
        public async Task<PaperAndPencilPreviewResponseModel> PaperAndPencilPreview(string studyName, string destinationFolder, string graphicsFolder)
        {
            var request = new PaperAndPencilPreviewRequestModel
            {
                StudyName = studyName,
                AdminPath = destinationFolder,
                GraphicsPath = graphicsFolder,
            };
            Trace.WriteLine("Paper and pencil preview...", Utilities.InfoCategory);
            var response = await _restHandler.PostJsonApiCall<PaperAndPencilPreviewRequestModel, PaperAndPencilPreviewResponseModel>(_perltoolsUrl, request).ConfigureAwait(false);
            Trace.WriteLine("Paper and pencil preview succeeded.", Utilities.InfoCategory);
            return response;
        }

        /// <summary>
        /// htmlFlag is sent as HtmlMode, studyId as TestId and destinationFolder as AdminPath; the
        /// two show flags pass through as given.
        /// </summary>
        public async Task<StudyToHtmlResponseModel> StudyToHtml(string studyName, string destinationFolder, 
            bool showQuestionNames, bool showVariableNames, bool htmlFlag, string graphicsFolderName, string studyId)
        {
            var request = new StudyToHtmlRequestModel
            {
                StudyName = studyName,
                AdminPath = destinationFolder,
                ShowQuestionNames = showQuestionNames,
                ShowVariableNames = showVariableNames,
                HtmlMode = htmlFlag,
                GraphicsPath = graphicsFolderName,
                TestId = studyId,
            };
            Trace.WriteLine("Study to html...", Utilities.InfoCategory);
            var response = await _restHandler.PostJsonApiCall<StudyToHtmlRequestModel, StudyToHtmlResponseModel>(_perltoolsUrl, request).ConfigureAwait(false);
            Trace.WriteLine("Study to html succeeded.", Utilities.InfoCategory);
            return response;
        }

        /// <summary>
        /// Returns raw HTML through PostHtmlApiCall instead of a deserialized response model.
        /// </summary>
        public async Task<string> QuestionPreview(string studyName, string graphicsFolderName, string qstPath)
        {
            // qstPath is sent as QstFile; unlike the other requests, this one has no admin path.
            var request = new QuestionPreviewRequestModel
            {
                StudyName = studyName,
                QstFile = qstPath,
                GraphicsPath = graphicsFolderName
            };
            Trace.WriteLine("Questions to html...", Utilities.InfoCategory);
            var response = await _restHandler
                .PostHtmlApiCall(_perltoolsUrl, request, true)
                .ConfigureAwait(false);
            // As in the other methods, this trace runs only after the HTML call has returned
            // without throwing.
            Trace.WriteLine("Questions to html succeeded.", Utilities.InfoCategory);
            return response;
        }
    }
}
