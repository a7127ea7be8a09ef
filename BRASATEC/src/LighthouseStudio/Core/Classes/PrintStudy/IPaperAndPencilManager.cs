/*
 * Contract for producing paper-and-pencil output for a project (a data template, interviews and
 * per-exercise HTML), plus lookup of an exercise's folder, an existence check and deletion of its
 * files, all keyed by exercise name.
 */
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.Classes.PrintStudy
{
    public interface IPaperAndPencilManager
    {
        void CreateDataTemplateFile(ILighthouseProject lighthouseProject);
        
        Task CreateInterviewsAsync(ILighthouseProject lighthouseProject);

        /// <summary>
        /// Reports its outcome as a bool and takes the Perl tools provider and license manager from
        /// the caller.
        /// </summary>
        bool CreatePaperAndPencilHtml(
            IPerlToolsApiProvider perlToolsApiProvider,
            ILicenseManager licenseManager,
            ILighthouseProject lighthouseProject,
            IExercise exercise);
        
        void DeletePaperAndPencilFiles(ILighthouseProject lighthouseProject, string exerciseName);

        bool PaperAndPencilFilesExist(ILighthouseProject lighthouseProject, string exerciseName);
        
        string GetPaperAndPencilFolderForExercise(ILighthouseProject lighthouseProject, string exerciseName);
    }
}
