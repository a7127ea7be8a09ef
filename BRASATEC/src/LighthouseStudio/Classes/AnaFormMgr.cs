/*
 * Holds the services every analysis settings form manager shares, and maps each analysis type to
 * the header text shown above its file options. The constructor stores the dialog, license, symbol
 * table, configuration, data and event services once. Derived managers reach them through
 * protected read-only properties. Derived classes implement Init, which receives the form and the
 * selected analysis type, and IsDirty. The public Form property can be read or replaced by any
 * caller, and the static header lookup needs no instance.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.LighthouseStudio.Classes
{
    /// <summary>
    /// Base for analysis settings form managers; it holds the shared services and the form in use.
    /// </summary>
    public abstract class AnaFormMgr : IAnaFormMgr
    {
        /// <summary>
        /// Each argument is stored as given, with no null checks; these are the only assignments,
        /// since the properties have no setters.
        /// </summary>
        public AnaFormMgr(IDialogService dialogService, ILicenseManager licenseManager, WritePerlSymbolTable analysisSymbolTable, ICalvaVelConfiguration analysisConfiguration, DataManager dataManager, IEventManager eventManager)
        {
            LicenseManager = licenseManager;
            EventManager = eventManager;
            DialogService = dialogService;
            AnalysisSymbolTable = analysisSymbolTable;
            AnalysisConfiguration = analysisConfiguration;
            DataManager = dataManager;
        }

        /// <summary>
        /// Receives both the form and the analysis type; the base class itself never assigns Form,
        /// so any link between this call and the Form property is up to the derived manager.
        /// </summary>
        public abstract void Init(AnalysisSettingsForm oForm, AnalysisSettingsEnum enumSettings);

        /// <summary>
        /// Reports through out values whether attribute tables match and which runs and levels do
        /// not.
        /// </summary>
        public abstract bool IsDirty(string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible);


        /// <summary>
        /// Read-only after construction; derived managers share this one symbol table instance
        /// instead of creating their own.
        /// </summary>
        protected WritePerlSymbolTable AnalysisSymbolTable { get; }

        protected ICalvaVelConfiguration AnalysisConfiguration { get; }

        protected BRASATEC.ZaldeVia.Data.DataManager DataManager { get; }

        protected IDialogService DialogService { get; }

        protected ILicenseManager LicenseManager { get; }

        protected IEventManager EventManager { get; }

        /// <summary>
        /// Each analysis type needs a case here; any value not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetAnalysisFileOptionsHeaderText(AnalysisSettingsEnum anaType)
        {
            // The empty start value is never returned, because every listed case overwrites it and
            // the default case throws.
            string headerText = "";
            // Several analysis types fall through to one shared text; for example, CBC_LOGIT and
            // MAXDIFF_LOGIT both return the logit text.
            switch (anaType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.ACA_HB:
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.CBC_HB:
                    headerText = "Advanced information for HB runs is not automatically saved for each run.  The files below may be useful for statistical testing and advanced convergence tests.";
                    break;
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.CBC_COUNTS:
                    headerText = "Counts header text";
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                case AnalysisSettingsEnum.CVA_OLS:
                    headerText = "OLS header text";
                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    headerText = "Monotone Regression header text";
                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    headerText = "ACBC None Threshold header text";
                    break;
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    headerText = "Logit header text";
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    headerText = "Some files saved by previous versions of Latent Class are not automatically available unless specified below.";
                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    headerText = "Interaction Search header text";
                    break;
                default:
                    // The exception records the parameter name and the rejected value, so a cast
                    // such as (AnalysisSettingsEnum)999 is reported with 999 as the actual value.
                    throw new System.ArgumentOutOfRangeException(nameof(anaType), anaType, null);
            }
            return headerText;
        }

        /// <summary>
        /// It has a public getter and setter and is not set by the base class, so it can be swapped
        /// independently of Init.
        /// </summary>
        public AnalysisSettingsForm Form { get; set; }
    }

}
