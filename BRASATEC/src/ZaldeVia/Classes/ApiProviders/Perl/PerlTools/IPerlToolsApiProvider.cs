/*
 * Asynchronous contract for tool calls. Each returns a typed response model except
 * QuestionPreview, which yields a plain string. Unlike IAdminModuleApiProvider, it is not
 * IDisposable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools;

namespace BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools
{
    public interface IPerlToolsApiProvider
    {
        /// <summary>
        /// The seed is an int, as in ComputeOnTheFlyUtilities, and submittedAnswers maps string
        /// keys to string values.
        /// </summary>
        Task<GetDataGeneratorLogicValueResponseModel> GetDataGeneratorLogicValue(string xmlString, string fieldName,
            int respondentNumber, int pageNumber, string logic, int seed,
            Dictionary<string, string> submittedAnswers);

        Task<ComputeOnTheFlyUtilitiesResponseModel> ComputeOnTheFlyUtilities(string respId, string jsonInput, int numListItems, int seed);

        Task<PaperAndPencilPreviewResponseModel> PaperAndPencilPreview(string studyName, string destinationFolder,
            string graphicsFolder);

        Task<StudyToHtmlResponseModel> StudyToHtml(string studyName, string destinationFolder, bool showQuestionNames,
            bool showVariableNames, bool htmlFlag, string graphicsFolderName, string studyId);

        Task<string> QuestionPreview(string studyName, string graphicsFolderName, string qstPath);
    }
}
