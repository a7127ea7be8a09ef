/*
 * Prints a study's questions to a single HTML or PDF file in a chosen folder. PrintToFileAsync
 * makes a preview clone of the study, fills it with the questions selected for printing, and
 * verifies it. It then renders the clone as HTML pages, with the study's graphics, into a
 * temporary folder. For PDF, DoPostProcessing merges the page files into one document and deletes
 * them, and the temporary folder is then copied to the destination. Each cancel or failed check
 * returns null, and the cursor and progress display are reset on every exit.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using LighthouseStudio.Core.Interfaces;
using EvoPdf;
using UserInteractionIcon = BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon;
using UserInteractionOption = BRASATEC.Desktop.Application.Abstractions.UserInteractionOption;
using UserInteractionResult = BRASATEC.Desktop.Application.Abstractions.UserInteractionResult;

namespace BRASATEC.ZaldeVia.Classes
{
    public class PrintGraphicalStudy
    {
        private readonly IPreviewManager _previewManager;
        private readonly IDialogService _dialogService;

        public PrintGraphicalStudy(IPreviewManager previewManager, IDialogService dialogService)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
        }

        /// <summary>
        /// This method will print out a study to file, whether an HTML file or a PDF.
        /// </summary>
        /// <param name="graphicalType">PDF or HTML?</param>
        /// <param name="oStudy">The study</param>
        /// <param name="strPrintStudyFolderName">file path</param>
        /// <param name="dlgProgress">a progress bar to update UI while printing, optional</param>
        /// <returns>The filename of the printed study</returns>
        public async Task<string> PrintToFileAsync(EPrintToGraphicalFileType.Enum graphicalType, ILighthouseProject oStudy, string strPrintStudyFolderName,
            IPrintStudyProgress dlgProgress, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            // All rendering happens in this temporary folder, which is copied to
            // strPrintStudyFolderName only at the end.
            var temporaryPrintStudyFolder = StudyHelpers.EnsureLocalTestDestinationFolderExists("Print Study", oStudy, true);
            var outputBasename = Path.Combine(strPrintStudyFolderName, oStudy.Name);
            // Any type other than HTML gets a .pdf name; for example, folder Out and a study named
            // Demo printed as PDF give Out\Demo.pdf.
            var outputFilenameExtension = graphicalType == EPrintToGraphicalFileType.Enum.HTML ? ".html" : ".pdf";
            var outputFilename = outputBasename + outputFilenameExtension;
            try
            {
                if (File.Exists(outputFilename))
                {
                    var strError = "The Print Study file " + outputFilename + " already exists. Would you like to overwrite it?";

                    // Ask the user if we should overwrite the file
                    var result = _dialogService.Present(strError, "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Question);
                    // Cancel leaves the existing file untouched and returns null.
                    if (result == UserInteractionResult.Cancel)
                    {
                        return null;
                    }

                    // User chose to overwrite; delete the file 
                    File.Delete(outputFilename);
                    // For HTML the previous output's graphics subfolder is removed as well, so old
                    // images do not survive the overwrite.
                    if (graphicalType == EPrintToGraphicalFileType.Enum.HTML)
                    {
                        var strHTMLImageFolderName = Path.Combine(strPrintStudyFolderName, "graphics");
                        if (Directory.Exists(strHTMLImageFolderName))
                        {
                            Directory.Delete(strHTMLImageFolderName, true);
                        }
                    }
                }

                Study oPreviewStudy;

                try
                {
                    // The preview is cloned from the global study object, not from oStudy. A
                    // cancellation or an IgnoredException during cloning ends the print quietly
                    // with null.
                    oPreviewStudy = await GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false)
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (IgnoredException)
                {
                    return null;
                }

                // Printed questions are copied only when both print options are checked. Each one
                // is cloned, so the preview does not share question objects with oStudy.
                if (oStudy.QuestionManager.QuestionsPS.Checked && oStudy.QuestionManager.QuestionListPS.Checked)
                {
                    var arrPrintedQuestions = oStudy.QuestionManager.GetPrintedQuestions(graphicalType == EPrintToGraphicalFileType.Enum.HTML ? PrintSurveyMethod.Html : PrintSurveyMethod.Pdf, false);
                    for (var i = 0; i < arrPrintedQuestions.Count; i++)
                    {
                        // Copy the original questions into the preview
                        oPreviewStudy.QuestionManager.Add(arrPrintedQuestions[i].Clone());
                    }
                }

                // With no questions in the preview, the user is told and nothing is written.
                if (oPreviewStudy.QuestionManager.Count == 0)
                {
                    const string strErrMsg = "No questions were selected to be printed to file.  Please select at least one question and then try to print to file again.";

                    _dialogService.Present(strErrMsg, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return null;
                }

                StudyHelpers.AddPreviewStudyComponents(oPreviewStudy, oStudy);
                oPreviewStudy.PrepareForPreview(null);

                var oResults = oPreviewStudy.StudyVerify(null, CancellationToken.None, true);

                // Verification errors open an error list. A false dialog result stops the print;
                // any other result carries on despite the errors.
                if (oResults.GetErrorCount() > 0)
                {
                    var errorWindow = new global::LighthouseStudio.Core.WPF.Views.ErrorListWindow();

                    errorWindow.Initialize(oResults, oResults.GetErrorCount() == 0, true);

                    var dialogResult = _dialogService.Show(errorWindow, true);

                    if (dialogResult == false)
                    {
                        return null;
                    }
                }

                // The pages link their images through a relative graphics subfolder, which is why
                // the study's graphics folder is then copied into the temporary folder.
                Cursor.Current = Cursors.WaitCursor;

                // Print the study to our temporary directory
                _previewManager.PrintStudyHTML(oPreviewStudy, graphicalType, temporaryPrintStudyFolder,
                    ".\\graphics", symbolTable, configuration);

                // Copy our pictures to the print study folder
                string strSourcePicturePath = Path.Combine(oStudy.StudyFolder, "graphics");
                string strDestPicturePath = Path.Combine(temporaryPrintStudyFolder, "graphics");
                PathHelpers.CopyFolder(strSourcePicturePath, strDestPicturePath, true);

                // If we're printing to PDF, then convert our HTML output to PDF
                if (graphicalType == EPrintToGraphicalFileType.Enum.PDF)
                {
                    // DoPostProcessing reads the page files that PrintStudyHTML wrote into the
                    // temporary folder, so it must run after that call. Afterwards the copied
                    // images are deleted because the PDF no longer needs them.
                    DoPostProcessing(oStudy.Name, dlgProgress, oPreviewStudy.QuestionManager.GetPageCount(), temporaryPrintStudyFolder);

                    // We don't need the images anymore, so remove them
                    Directory.Delete(strDestPicturePath, true);
                }

                // Copies the temporary folder's contents to the destination; for PDF, the page
                // files and graphics have already been removed by this point.
                PathHelpers.CopyFolder(temporaryPrintStudyFolder, strPrintStudyFolderName, true);
                Cursor.Current = Cursors.Default;
                return outputFilename;
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the wait cursor
                // and progress display are always switched off.
                Cursor.Current = Cursors.Default;
                if (dlgProgress != null)
                {
                    dlgProgress.ShowProgress = false;
                }
            }
        }

        /// <summary>
        /// Expects files named {studyName}_{n}.html for n from 1 to pageCount in strPreviewPath,
        /// and writes {studyName}.pdf in the same folder.
        /// </summary>
        private static void DoPostProcessing(string studyName, IPrintStudyProgress dlgProgress, int pageCount, string strPreviewPath)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (dlgProgress != null)
            {
                dlgProgress.ShowProgress = true;
            }

            var strOutputFilename = strPreviewPath + "\\" + studyName + ".pdf";

            var pdfConverter = new EvoPdf.HtmlToPdfConverter() {LicenseKey = "<EVOPDF_LICENSE_KEY>" };

            Document pdfDocument = null;

            // Convert all pages to a single .pdf
            for (var iCurPageNum = 1; iCurPageNum <= pageCount; iCurPageNum++)
            {
                if (dlgProgress != null)
                {
                    // Progress is the fraction of pages reached; for example, page 3 of 12 shows
                    // 0.25.
                    dlgProgress.Progress = (double)iCurPageNum / pageCount;
                }

                var strPageFilename = strPreviewPath + string.Format(@"\{0}_{1}.html", studyName, iCurPageNum);

                // The first page creates the document, with margins of 36 set on all four sides
                // before conversion.
                if (iCurPageNum == 1)
                {
                    pdfConverter.PdfDocumentOptions.TopMargin = 36;
                    pdfConverter.PdfDocumentOptions.BottomMargin = 36;
                    pdfConverter.PdfDocumentOptions.LeftMargin = 36;
                    pdfConverter.PdfDocumentOptions.RightMargin = 36;
                    pdfDocument = pdfConverter.ConvertHtmlFileToPdfDocumentObject(strPageFilename);
                }
                else
                {
                    // Each later page is appended as a new page holding one HTML element placed at
                    // 0, 0. Every page file is deleted right after it has been converted or added.
                    var newPage = pdfDocument.AddPage();
                    newPage.AddElement(new HtmlToPdfElement(0, 0, strPageFilename));
                }

                // We no longer need this intermediate .html document anymore
                File.Delete(strPageFilename);
            }

            try
            {
                // With a pageCount of 0 no document is created, so no PDF is saved.
                pdfDocument?.Save(strOutputFilename);
            }
            finally
            {
                // Close runs even if Save throws, so the document is always released.
                pdfDocument?.Close();
            }

            if (dlgProgress != null)
            {
                // Progress ends at 1 and the display is hidden again; the caller's finally block
                // also hides it.
                dlgProgress.Progress = 1;
                dlgProgress.ShowProgress = false;
            }
            Cursor.Current = Cursors.Default;
        }
    }
}
