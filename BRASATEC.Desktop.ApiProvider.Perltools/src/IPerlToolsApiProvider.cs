using System.Collections.Generic;
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.Perltools.Models;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools
{
    /// <summary>
    /// IPerlToolsApiProvider abstraction exposes BRASATEC perltools.pl API calls (e.g. those from BRASATEC Web v3)
    /// needed by the Lighthouse Studio desktop application.
    /// </summary>
    public interface IPerlToolsApiProvider
    {
        /// <summary>
        /// Get Data Generator Logic Value
        /// </summary>
        Task<GetDataGeneratorLogicValueResponseModel> GetDataGeneratorLogicValue(int portNumber,
            string xmlString, string fieldName, int respondentNumber, int pageNumber, 
            string logic, int seed, Dictionary<string, string> submittedAnswers);

        /// <summary>
        /// Compute on the fly utilities
        /// </summary>
        Task<ComputeOnTheFlyUtilitiesResponseModel> ComputeOnTheFlyUtilities(int portNumber, string respId,
            string jsonInput, int numListItems);

        /// <summary>
        /// Generate a paper and pencil preview of the study
        /// </summary>
        /// <param name="portNumber">Integer contain port number</param>
        /// <param name="studyName">fully qualified project name and path to be previewed (i.e., /c/work/test/test.smy)</param>
        /// <param name="destinationFolder">where the html files should go</param>
        /// <param name="graphicsFolder">Graphics folder</param>
        /// <returns>Returns a task that contains the paper and pencil preview response</returns>
        Task<PaperAndPencilPreviewResponseModel> PaperAndPencilPreview(int portNumber, string studyName,
            string destinationFolder, string graphicsFolder);

        /// <summary>
        /// Connect to qpperl API call 'study_to_html'
        /// </summary>
        /// <param name="portNumber">Integer contain port number</param>
        /// <param name="studyName">fully qualified project name and path to be previewed (i.e., /c/work/test/test.smy)</param>
        /// <param name="destinationFolder">where the html files should go</param>
        /// <param name="showQuestionNames">Flag for showing Question names</param>
        /// <param name="showVariableNames">Flag for showing Variable names</param>
        /// <param name="htmlFlag">Output Html flag</param>
        /// <param name="graphicsFolderName">Graphics folder name</param>
        /// <param name="studyId">Study id</param>
        /// <returns>Returns a task that contains the study to html response</returns>
        Task<StudyToHtmlResponseModel> StudyToHtml(int portNumber, string studyName, string destinationFolder,
            bool showQuestionNames, bool showVariableNames, bool htmlFlag, string graphicsFolderName, string studyId);

        /// <summary>
        /// Connect to qpperl API call 'preview_html'
        /// </summary>
        /// <param name="portNumber">Integer contain port number</param>
        /// <param name="studyName">fully qualified project name and path to be previewed (i.e., /c/work/test/test.smy)</param>
        /// <param name="graphicsFolderName">Graphic folder name</param>
        /// <param name="qstPath">Qst file path for separate Qst Editor (can be undefined)</param>
        /// <returns>Returns a task that contains the preview html</returns>
        Task<string> QuestionPreview(int portNumber, string studyName, string graphicsFolderName, string qstPath);
        
        /// <summary>
        /// Check perl script syntax using perltools check perl script syntax call
        /// </summary>
        /// <param name="portNumber">port number of the server</param>
        /// <param name="perlCode">perl code to test</param>
        /// <returns>Returns a task that contains the syntax check response</returns>
        Task<ApiResponse> CheckPerlSyntax(int portNumber, string perlCode);
    }
}
