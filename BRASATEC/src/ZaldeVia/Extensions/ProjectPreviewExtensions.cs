/*
 * Runs a local preview of a survey project on the object returned by Clone() rather than on the
 * caller's project. Paper-and-pencil previews are rejected, and a project preview can first show a
 * notice that the user may turn off for good. IgnoredException and OperationCanceledException end
 * the preview silently; other exceptions reach the caller.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ProjectPreviewExtensions
    {
        public static void ShowPreview(this ILighthouseProject lighthouseProject, PreviewType previewType, int startPage = 0, bool includeSurveyManager = false)
        {
            try
            {
                if (previewType == PreviewType.PaperAndPencil)
                {
                    // This is thrown inside the try, but no catch handles it, so it reaches the
                    // caller.
                    throw new InvalidOperationException($"This cannot generate paper and pencil files.");
                }

                // The setting defaults to true, so the notice shows until the user opts out.
                if (previewType == PreviewType.Project && LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("Last_Settings.ShowPreviewMsg", true))
                {
                    string message = $"Preview Mode allows you to see how the survey will look. To test full survey functionality, including skip logic and saving data, use 'Test | Test Survey.'";

                    int res = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Preview Mode", new string[] { "Continue", "Don't Show Again" });

                    // Index 1 is the second button, "Don't Show Again"; the setting is saved at
                    // once so the choice persists.
                    if (res == 1)
                    {
                        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Last_Settings.ShowPreviewMsg", false);
                        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
                    }
                }

                var clonedProject = lighthouseProject.Clone();
                clonedProject.CalvaVelManager = lighthouseProject.CalvaVelManager;

                // The key comes from nameof, so renaming the parameter changes the key
                // PrepareForPreview receives.
                var arguments = new Dictionary<string, object> { { nameof(includeSurveyManager), includeSurveyManager } };
                ((ISupportSurveyPreviewMode)clonedProject).PrepareForPreview(arguments);
                clonedProject.RunTestOrPreviewStudy(UploadType.LocalPreview, true, previewType, startPage);
            }
            catch(IgnoredException)
            {

            }
            catch (OperationCanceledException)
            {

            }

        }
    }
}
