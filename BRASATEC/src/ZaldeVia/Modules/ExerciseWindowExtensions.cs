/*
 * Opens settings dialogs for exercises of several kinds, and each dialog edits a clone of the
 * project. The exercise is looked up by id in the clone. The live project is updated through
 * UpdateFromClone only when the dialog returns true, and every method returns the dialog's
 * nullable result as it is. The ACBC method first deletes stored runs and simulations under the
 * old exercise name when the name changed. The CBC method sets BypassHelpRequested for the
 * duration of its dialog.
 */
using System.Collections.Generic;
using LighthouseStudio.Core.ViewModels.Aca;
using LighthouseStudio.Core.WPF.Views.Aca;
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels.Cbc;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Methods associated with our various exercise configuration windows.
    /// </summary>
    public static class ExerciseWindowExtensions
    {
        public static bool? ShowAcaSettingsWindow(this ILighthouseProject lighthouseProject, string exerciseId,
            int preferredQIdx = -1)
        {
            var project = lighthouseProject.Clone();
            var exercise = project.AcaManager.ExerciseById(exerciseId);
            // A new EventAggregator is created for each dialog, so the view model's events stay
            // within that dialog.
            var vm = new AcaAuthoringSettingsViewModel(project, exercise,  new EventAggregator());
            var window = new AcaAuthoringSettingsView { DataContext = vm };

            var success = LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);

            // Both null and false discard the clone, leaving the project untouched.
            if (success.GetValueOrDefault())
            {
                lighthouseProject.UpdateFromClone(project, true);
            }

            return success;
        }

        public static bool? ShowAcbcSettingsWindow(this ILighthouseProject lighthouseProject, string exerciseId, int lPreferredQIdx = -1)
        {
            var project = lighthouseProject.Clone();
            var exercise = project.AcbcManager.ExerciseById(exerciseId);

            var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.AcbcExerciseSettingsForm();
            form.Initialize(exercise, project, lPreferredQIdx);

            var success = LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
            if (!success.GetValueOrDefault())
            {
                return success;
            }

            // The old name comes from the live project, which has not been updated yet. The new
            // name comes from the form's AcbcManager after editing.
            var oldName = lighthouseProject.AcbcManager.ExerciseById(exerciseId).Name;
            var newName = form.AcbcManager.ExerciseById(exerciseId).Name;

            // Example: renaming "E1" to "E2" deletes the runs and simulations stored under "E1"
            // before the clone is applied.
            if (oldName != newName)
            {
                if (lighthouseProject.DataManager.HasRunsForExercise(oldName))
                    lighthouseProject.DataManager.DeleteRunsForExercise(oldName).GetAwaiter().GetResult();

                if (lighthouseProject.DataManager.HasChoiceSimulations(oldName))
                    lighthouseProject.DataManager.DeleteSimulations(oldName).GetAwaiter().GetResult();
            }

            lighthouseProject.UpdateFromClone(project, true);
            return success;
        }

        public static bool? ShowCbcSettingsWindow(this ILighthouseProject lighthouseProject, string exerciseId, int lPreferredQIdx = -1)
        {
            try
            {
                // The flag is set before the clone is made, and the finally block clears it even
                // if building or showing the dialog throws.
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;

                var project = lighthouseProject.Clone();
                var exercise = project.CbcManager.ExerciseById(exerciseId);

                var w = new CbcExerciseSettingsWindowViewModel(project, exercise,  new EventAggregator(), lPreferredQIdx);
                var window = new CbcExerciseSettingsWindow { DataContext = w };

                var success = LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
                if (success.GetValueOrDefault())
                {
                    lighthouseProject.UpdateFromClone(project, true);
                }

                return success;
            }
            finally
            {
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
            }
        }

        public static bool? ShowCvaSettingsWindow(this ILighthouseProject lighthouseProject, string exerciseId, int preferredQIdx = -1)
        {
            var project = lighthouseProject.Clone();
            var exercise = project.CvaManager.ExerciseById(exerciseId);
            var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.CvaAuthoringSettingsForm();
            form.Initialize(exercise, project, preferredQIdx);

            var success = LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);

            if (success.GetValueOrDefault())
            {
                lighthouseProject.UpdateFromClone(project, true);
            }

            return success;
        }

        public static bool? ShowMaxDiffSettingsWindow(this ILighthouseProject lighthouseProject, string exerciseId, int preferredQuestionIndex = -1, int defaultTab = 2)
        {
            var project = lighthouseProject.Clone();
            var exercise = project.MaxDiffManager.ExerciseById(exerciseId);

            var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.MaxDiffExerciseForm();
            // defaultTab is passed to the form and defaults to 2 when the caller omits it.
            form.Initialize(exercise, project, preferredQuestionIndex, defaultTab);
            
            var success = LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);

            if (success.GetValueOrDefault())
                lighthouseProject.UpdateFromClone(project, true);

            return success;
        }
    }
}
