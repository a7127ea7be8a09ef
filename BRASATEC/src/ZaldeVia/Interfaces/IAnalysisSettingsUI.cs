/*
 * Exposes a settings window's handle, exercise, analysis settings, filters, save action and
 * run-refresh callback.
 */
using System;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using AnalysisSettingsSaveAction = BRASATEC.ZaldeVia.Classes.AnalysisSettingsSaveAction;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IAnalysisSettingsUI
    {
        IntPtr Handle { get; }

        IExercise Exercise { get; set; }

        IExerciseAna ExerciseAna { get; set; }

        FilterManager FilterManager { get; set; }

        /// <summary>
        /// The alias makes this the Classes AnalysisSettingsSaveAction, not the Modules enum of the
        /// same name.
        /// </summary>
        AnalysisSettingsSaveAction SaveAction { get; set; }

        /// <summary>
        /// The global:: prefix keeps LighthouseStudio from resolving to BRASATEC.LighthouseStudio
        /// inside this namespace.
        /// </summary>
        Action<string, global::LighthouseStudio.Core.ViewModels.AnalysisRunViewModel> RefreshAnalysisRun { get; set; }
    }
}
