/*
 * Base for exercise analyses that routes the persistence and exercise interfaces to abstract
 * members. The constructor stores the dialog, license, event and data services. Dialog and license
 * can later be replaced through write-only interface setters, while the event manager is fixed
 * after construction. Persistence calls through IPersistProjectData are forwarded to the abstract
 * Load and Save, with the dependency dictionary packed as the only element of the params array.
 * Derived classes supply the exercise identity, settings summaries, analysis options, dirty checks
 * and attribute model handling.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.LighthouseStudio.Classes
{
    /// <summary>
    /// Base for exercise analysis; derived classes supply load, save, settings summaries and
    /// attribute model handling.
    /// </summary>
    public abstract class ExerciseAnaBase : IExerciseAna
    {
        public ExerciseAnaBase(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, BRASATEC.ZaldeVia.Data.DataManager dataManager)
        {
            DialogService = dialogService;
            LicenseManager = licenseManager;
            EventManager = eventManager;
            DataManager = dataManager;
        }
        /// <summary>
        /// When reached through IPersistProjectData, implementations find the dependency dictionary
        /// at p2[0]; direct callers may pass any other arguments.
        /// </summary>
        public abstract void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] p2);

        public abstract void Save(StudyFile studyFile, params object[] p1);

        void BRASATEC.ZaldeVia.Interfaces.IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Because an object[] is passed explicitly, it becomes p2 itself rather than being
            // wrapped again. So p2 has length one and p2[0] is the dictionary, even when
            // dependencies is null.
            Load(studyFile, projectConversion, new object[] { dependencies });
        }

        void BRASATEC.ZaldeVia.Interfaces.IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            // Same packing as Load: p1 has length one and p1[0] holds the dependency dictionary.
            Save(studyFile, new object[] { dependencies });
        }

        public abstract int ExerciseId { get; set; }

        public abstract string RespondentCountMatchingFilter { get; }

        public abstract string RespondentNumbering { get; }

        public abstract ExerciseType ExerciseType { get; }

        public abstract object Clone();

        public abstract List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions();

        public abstract ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType);

        public abstract ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter);

        public abstract bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType);

        public abstract IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false);

        public abstract void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary);

        public abstract bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType);

        /// <summary>
        /// Compares against another analysis and reports incompatible attribute tables through the
        /// out values.
        /// </summary>
        public abstract bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible);

        public abstract void SetAttributeModelValues(IAttributeModel newModel);

        /// <summary>
        /// The protected setter lets derived classes replace the data manager after construction.
        /// </summary>
        protected DataManager DataManager { get; set; }

        protected IDialogService DialogService { get; set; }

        protected BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager LicenseManager { get; set; }

        /// <summary>
        /// The interface sees ExerciseId as read-only even though the abstract property has a
        /// setter.
        /// </summary>
        int IExerciseAna.ExerciseId
        {
            get { return ExerciseId; }
        }

        /// <summary>
        /// Get-only, so only the constructor assigns it; unlike DialogService and LicenseManager,
        /// it has no interface setter.
        /// </summary>
        protected IEventManager EventManager { get; }

        /// <summary>
        /// Write-only through the interface: a caller holding only IExerciseAna can inject a dialog
        /// service, and derived classes read it through the protected property.
        /// </summary>
        IDialogService IExerciseAna.DialogService { set { DialogService = value; } }

        /// <summary>
        /// Like the dialog setter, this replaces the license manager that the constructor stored.
        /// </summary>
        BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager IExerciseAna.LicenseManager { set { LicenseManager = value; } }
    }
}
