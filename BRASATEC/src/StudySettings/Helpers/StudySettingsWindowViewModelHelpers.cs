/*
 * Builds the study settings window view model over clones of the project, its managers and its
 * settings, so edits reach the clones first. Both preview callbacks copy the current view model
 * state into the cloned format and server settings through Save, attach those clones to the cloned
 * project, and then open or fetch a preview. Sub view models are seeded from the live project, and
 * Save fans out to each sub helper, writing into whichever settings objects it is handed.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using StudySettings.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Channels;
using System.Threading.Tasks;

using Prism.Events;

[Obsolete("Convert to constructor on the VM")]
static class StudySettingsWindowViewModelHelpers
{
    public static StudySettingsWindowViewModel Create(ILighthouseProject lighthouseProject,
        Channel<RefreshStudySettingsDelay> previewChannel, IEventAggregator eventAggregator, IDialogService dialogService,
        ILicenseManager licenseManager, WritePerlSymbolTable authoringSymbolTable, ICalvaVelConfiguration authoringConfiguration)
    {
        // Clone the study, format settings, server settings, and managers to avoid changing them unless
        // the study settings are saved.
        ILighthouseProject studyClone = lighthouseProject.Clone();
        studyClone.ListManager = lighthouseProject.ListManager.Clone();
        studyClone.QuestionManager = lighthouseProject.QuestionManager.Clone();
        studyClone.MaxDiffManager = lighthouseProject.MaxDiffManager.Clone();
        studyClone.CbcManager = lighthouseProject.CbcManager.Clone();
        studyClone.AcbcManager = lighthouseProject.AcbcManager.Clone();
        studyClone.AcaManager = lighthouseProject.AcaManager.Clone();
        studyClone.CvaManager = lighthouseProject.CvaManager.Clone();
        // Preview callbacks write the view model's state into these clones, never into the
        // project's own FormatSettings and ServerSettings.
        FormatSettings formatSettingsClone = lighthouseProject.FormatSettings.Clone();
        ServerSettings serverSettingsClone = lighthouseProject.ServerSettings.Clone();

        // vm is declared first so the preview lambdas can capture it. They read it when invoked,
        // so calling them during construction would pass null to Save.
        StudySettingsWindowViewModel vm = null;
        vm = new StudySettingsWindowViewModel(eventAggregator, dialogService,
            previewAction: () =>
            {
                // Every preview first copies the current UI state into the clones and attaches
                // them to the cloned study, so the preview reflects unsaved edits.
                StudySettingsWindowViewModelHelpers.Save(vm, formatSettingsClone, serverSettingsClone);
                studyClone.FormatSettings = formatSettingsClone;
                studyClone.ServerSettings = serverSettingsClone;
                studyClone.ShowPreview(PreviewType.Project, licenseManager, dialogService);
            },
            getPreviewStudyAsync: async cancellationToken =>
            {
                // Save runs on the calling thread before Task.Run, so the view models are read
                // there, and only verification and the preview request happen in the background.
                StudySettingsWindowViewModelHelpers.Save(vm, formatSettingsClone, serverSettingsClone);
                PreviewStudyGetterResult previewStudyGetterResult = await Task.Run(() =>
                    {
                        studyClone.FormatSettings = formatSettingsClone;
                        studyClone.ServerSettings = serverSettingsClone;
                        var errors = studyClone.StudyVerify();
                        // A null result counts as no errors, and only entries of type Error block
                        // the preview. Other entry types are ignored.
                        if (errors != null && errors.Any(x => x.Type == BRASATEC.Desktop.Application.Abstractions.ErrorQueryType.Error))
                        {
                            IEnumerable<string> errorMessages = errors.Where(x => x.Type == BRASATEC.Desktop.Application.Abstractions.ErrorQueryType.Error).Select(x => x.Message);
                            return new PreviewStudyGetterResult
                            {
                                Success = false,
                                Errors = errorMessages,
                            };
                        }

                        try
                        {
                            // The cancellation token goes to the preview run. Only
                            // RestHandlerException is turned into a failed result, and any other
                            // exception propagates out of the task.
                            string url = studyClone.RunPreviewStudyForStudySettings(licenseManager, dialogService, cancellationToken);
                            return new PreviewStudyGetterResult
                            {
                                Success = true,
                                Url = url,
                            };
                        }
                        catch (RestHandlerException ex)
                        {
                            return new PreviewStudyGetterResult
                            {
                                Success = false,
                                Errors = new[] { "Preview server error: " + ex.Message },
                            };
                        }
                    })
                    .ConfigureAwait(false);

                return previewStudyGetterResult;
            },
            previewChannel: previewChannel)
        {
            // Sub view models are seeded from the live project and its settings, not the clones.
            // The clones receive their values only through Save.
            StyleControlViewModel = StudySettingsStyleControlViewModelHelpers.Create(lighthouseProject, eventAggregator, dialogService),
            ErrorsControlViewModel = StudySettingsErrorsControlViewModel.Create(lighthouseProject, dialogService, lighthouseProject.FormatSettings),
            SecuritySettingsVM = new SurveySecuritySettingsViewModel(lighthouseProject.FormatSettings.SecuritySettings),
            HtmlHeadControlViewModel = new StudySettingsHtmlHeadControlViewModel(lighthouseProject, dialogService, lighthouseProject.FormatSettings, eventAggregator, LanguageSyntaxSingletons.HtmlLanguage),
            AdvancedControlViewModel = StudySettingsAdvancedControlViewModelHelpers.Create(lighthouseProject.FormatSettings, lighthouseProject.ServerSettings, eventAggregator, dialogService),
        };

        // Once the view model exists, one refresh with no delay is requested so the preview is
        // built right away.
        eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.None);

        return vm;
    }

    public static void Save(StudySettingsWindowViewModel vm, FormatSettings formatSettings, ServerSettings serverSettings)
    {
        StudySettingsStyleControlViewModelHelpers.Save(vm.StyleControlViewModel, formatSettings);
        StudySettingsErrorsControlViewModel.Save(vm.ErrorsControlViewModel, formatSettings);
        // SecuritySettings is replaced as a whole with the object GetSettings returns. The other
        // parts write into formatSettings in place, with the advanced part last so it also writes
        // serverSettings.
        formatSettings.SecuritySettings = vm.SecuritySettingsVM.GetSettings();
        formatSettings.HtmlHead = vm.HtmlHeadControlViewModel.HtmlHead.FormattedText.Text;
        StudySettingsAdvancedControlViewModelHelpers.Save(vm.AdvancedControlViewModel, formatSettings, serverSettings);
    }
}
