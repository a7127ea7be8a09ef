using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.LighthouseStudio.Classes.Library;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Base interface for analysis settings classes such as <see cref="MaxDiffExerciseAna"/>, <see cref="CbcExerciseAna"/>.
    /// </summary>
    public interface IExerciseAna : IPersistProjectData, ICloneable
    {

        /// <summary>
        /// Gets the exercise id.
        /// </summary>
        /// <value>The exercise id.</value>
        int ExerciseId { get; }

        /// <summary>
        /// Kept as strings for display.
        /// </summary>
        string RespondentCountMatchingFilter { get; }
        string RespondentNumbering { get; }
        ExerciseType ExerciseType { get; }

        /// <summary>
        /// Gets the analysis options for this exercise.
        /// </summary>
        /// <value>The analysis options.</value>
        List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions();

        /// <summary>
        /// Summary rows for one analysis type, shown in the settings view.
        /// </summary>
        ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType);

        ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter);

        bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType);

        /// <summary>
        /// Passing true expands a summed price attribute into part-worth levels.
        /// </summary>
        IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false);

        void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary);
        
        bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType);

        /// <summary>
        /// Compares against another settings object; the out parameters report attribute tables
        /// that cannot be compared with earlier runs.
        /// </summary>
        bool IsDirty(IExerciseAna ana, string strRunName,
            out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible);

        void SetAttributeModelValues(IAttributeModel newModel);

        /// <summary>
        /// Set after deserializing, which leaves the services unset.
        /// </summary>
        BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService DialogService { set; }

        BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager LicenseManager { set; }
    }
}
