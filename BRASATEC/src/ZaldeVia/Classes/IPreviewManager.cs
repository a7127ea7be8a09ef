/*
 * Contract for previewing a study and printing it to HTML; both methods take the project, a Perl
 * symbol table and a CalvaVel configuration.
 */
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public interface IPreviewManager
    {
        /// <summary>
        /// Callers may omit the start page, which defaults to 0, and the exercise name, which
        /// defaults to an empty string.
        /// </summary>
        void PreviewStudy(ILighthouseProject lighthouseProject, DataManager dataManager, PreviewType previewType, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, int iStartPage = 0, string strExerciseName = "");

        void PrintStudyHTML(ILighthouseProject lighthouseProject, EPrintToGraphicalFileType.Enum enumPrintToGraphicalType,
            string strPreviewPath, string strGraphicsFolderName, WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration);
    }
}
