using System;
using System.Threading.Tasks;

using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using LighthouseStudio.Core.Classes.Parsing;

using Prism.Events;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;

using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Consolidate logic used to show exercise dialogs from multiple calls
    /// </summary>
    public static class ExerciseDialogHelpers
    {
        #region ACA

        /// <summary>
        /// Helper method to show an ACA exercise's settings window
        /// </summary>
        /// <param name="dataManager">The application's data manager</param>
        internal static async Task<DialogResult> ShowAcaSettingsWindowAsync(int lExerciseId, int lPreferredQIdx, bool bNewExercise, IPreviewManager previewManager, IDialogService dialogService, ICalvaVelManager calvaVelManager, DataManager dataManager, DynamicLanguageResources languageResources, BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager)
        {
            // The form is built and initialized before any manager is unregistered, so anything
            // Initialize reads from the event manager still sees the original, registered
            // managers.
            AcaAuthoringSettingsForm oAcaAuthoringSettingsForm = new AcaAuthoringSettingsForm();
            oAcaAuthoringSettingsForm.NewExercise = bNewExercise;
            oAcaAuthoringSettingsForm.PreferredQIdx = lPreferredQIdx;
            oAcaAuthoringSettingsForm.Initialize(previewManager, dialogService, calvaVelManager.AuthoringSymbolTable, calvaVelManager.AuthoringConfiguration, languageResources, eventManager);

            // Each manager is looked up by name and cast directly, so a listener that is missing
            // or of another type throws here, before any manager has been unregistered.
            var acaManager = (AcaManager)eventManager.GetListener("AcaManager");
            var questionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
            var nameManager = (NameManager)eventManager.GetListener("NameManager");

            // unregister the various managers because they will be cloned and the clones used in the dialog, so then they above managers must not be allowed to receive events
            acaManager.Unregister();
            questionManager.Unregister();
            nameManager.Unregister();

            // The order is fixed: originals are unregistered first, then clones are registered, so
            // the clone takes the original's place under the same listener name.
            AcaManager oAcaMgrClone = acaManager.Clone();
            // register the acaManager clone so that it can receive events in order to handle undo/redo, like the ACA exercise translation editor dialog does
            oAcaMgrClone.Register();
            // The form edits the exercise object that the clone holds, never the study's own copy,
            // so on cancel the edits are simply dropped.
            oAcaAuthoringSettingsForm.Exercise = oAcaMgrClone.ExerciseById(lExerciseId);

            var oQuestionMgrClone = questionManager.Clone();
            // register the question manager clone so that it can receive events in order to handle undo/redo
            oQuestionMgrClone.Register();
            // the name manager clone isn't used in the dialog but like the others, clone it so that changes are not visible to the main study and it can receive undo/redo events
            NameManager oNameMgrClone = nameManager.Clone();
            oNameMgrClone.Register();

            //Show the dialog here and get the results
            bool? bResults = dialogService.Show(oAcaAuthoringSettingsForm);

            // Only an explicit true commits; false and null (no result) both take the rollback
            // path.
            if (bResults == true)
            {
                // The old name has to be read from the study's manager before the clone is
                // assigned below; once the assignment is done, both reads would return the new
                // name.
                Study oStudy = (Study)eventManager.GetListener("Study");
                // If the exercise name changed then the analysis manager(where we determine if the managed folder contains any runs for the specified exercise) will not be able to locate the exercise's utility folder with its old name and so its runs will not be generated or accessible
                // to avoid this, we remove all the Exercise's runs if the exercise is renamed.
                // For Simulators, we do the same.
                var strOldExerciseName = oStudy.AcaManager.ExerciseById(lExerciseId).Name;
                var strNewExerciseName = oAcaMgrClone.ExerciseById(lExerciseId).Name;
                // Names are compared as exact strings, so a change in case alone still counts as a
                // rename and deletes the runs and simulations.
                if (strOldExerciseName != strNewExerciseName)
                {
                    // The continuation after this await may run off the UI thread, so the
                    // assignments below must not touch UI objects.
                    await ExerciseDialogHelpers.HandleRenameExerciseAnalysisManagerAndSimulatorAsync(strOldExerciseName, dataManager)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // replace the current study's AcaManager with the clone, also update the question manager and name manager
                oStudy.AcaManager = oAcaMgrClone;
                // The question and name managers are read back from the event manager, which now
                // returns the registered clones, rather than from local variables.
                oStudy.QuestionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
                oStudy.NameManager = (NameManager)eventManager.GetListener("NameManager");
            }
            else
            {
                // unregister the cloned managers
                ((IEventListener)oAcaMgrClone).Unregister();
                ((IEventListener)eventManager.GetListener("QuestionManager")).Unregister();
                ((IEventListener)eventManager.GetListener("NameManager")).Unregister();

                // re-register the original managers
                acaManager.Register();
                // The form is disposed of nowhere in this method, and the originals get back their
                // listener names only on this path.
                questionManager.Register();
                nameManager.Register();
            }
            // The form's own DialogResult is returned, not bResults, so callers see what the form
            // set.
            return oAcaAuthoringSettingsForm.DialogResult;
        }
        #endregion

        #region ACBC
        /// <summary>
        /// Helper method to show an ACBC exercise's settings window
        /// </summary>
        /// <param name="restHandler">The perl rest handler</param>
        /// <param name="perlToolsApiProvider">Provide access to perl tools</param>
        /// <param name="dataManager">The application's data manager</param>
        internal static async Task<DialogResult> ShowAcbcSettingsWindowAsync(int lExerciseId, int lPreferredQIdx, IPreviewManager previewManager, IRestHandler restHandler, IDialogService dialogService, IPerlToolsApiProvider perlToolsApiProvider, ILicenseManager licenseManager, ICalvaVelManager calvaVelManager, DataManager dataManager, BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager)
        {
            // The steps here mirror the ACA path: unregister the originals, register clones, show
            // the dialog, then commit or roll back.
            var acbcManager = (AcbcManager)eventManager.GetListener("AcbcManager");
            var questionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
            var nameManager = (NameManager)eventManager.GetListener("NameManager");

            // unregister the various managers because they will be cloned and the clones used in the dialog, so then they above managers must not be allowed to receive events
            acbcManager.Unregister();
            questionManager.Unregister();
            nameManager.Unregister();

            // Clone and register the cloned managers so that they won't be affected by changes to the "real" managers
            AcbcManager clonedAcbcManager = (AcbcManager)acbcManager.Clone();
            clonedAcbcManager.Register();

            // The question manager clone is kept by nobody but the event manager; on OK it is read
            // back from there by name.
            questionManager.Clone().Register();
            // the name manager clone isn't used in the dialog but like the others, clone it so that changes are not visible to the main study and it can receive undo/redo events
            NameManager clonedNameManager = (NameManager)nameManager.Clone();
            clonedNameManager.Register();

            AcbcExercise clonedExercise = clonedAcbcManager.ExerciseById(lExerciseId);

            // The list manager is neither cloned nor unregistered, so the dialog works on the
            // study's live list manager and its changes remain after a cancel.
            var listManager = (ListManager)eventManager.GetListener("ListManager");


            AcbcExerciseSettingsForm oAcbcDlg = new AcbcExerciseSettingsForm();
            oAcbcDlg.Initialize(clonedAcbcManager, clonedExercise, listManager, previewManager, restHandler, dialogService, perlToolsApiProvider, licenseManager, calvaVelManager, dataManager, eventManager, lPreferredQIdx);

            //Show the dialog here and get the results
            bool? bResults = dialogService.Show(oAcbcDlg);

            if (bResults == true)
            {
                // get access to the study so we can update changes to managers made within the exercise settings dialog
                Study oStudy = (Study)eventManager.GetListener("Study");
                var strOldExerciseName = oStudy.AcbcManager.ExerciseById(lExerciseId).Name;
                // The new name is read through the dialog's AcbcManager, which is the instance
                // that gets assigned to the study below.
                var strNewExerciseName = oAcbcDlg.AcbcManager.ExerciseById(lExerciseId).Name;
                if (strOldExerciseName != strNewExerciseName)
                {
                    await HandleRenameExerciseAnalysisManagerAndSimulatorAsync(strOldExerciseName, dataManager)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // replace the current study's AcbcManager with the clone, also update the question manager and name manager
                oStudy.AcbcManager = oAcbcDlg.AcbcManager;
                oStudy.QuestionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
                oStudy.NameManager = (NameManager)eventManager.GetListener("NameManager");
            }
            else
            {
                // unregister the cloned managers
                eventManager.GetListener("AcbcManager").Unregister();
                eventManager.GetListener("QuestionManager").Unregister();
                eventManager.GetListener("NameManager").Unregister();

                // re-register the original managers
                acbcManager.Register();
                questionManager.Register();
                nameManager.Register();
            }

            return oAcbcDlg.DialogResult;
        }
        #endregion

        #region CBC
        /// <summary>
        /// Helper method to show a CBC exercise's settings window
        /// </summary>
        /// <param name="dataManager">The application's data manager</param>
        internal static async Task<DialogResult> ShowCbcSettingsWindowAsync(int lExerciseId, int lPreferredQIdx, IPreviewManager previewManager, IDialogService dialogService, ILicenseManager licenseManager, ICalvaVelManager calvaVelManager, DataManager dataManager, DynamicLanguageResources languageResources, BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager)
        {
            // This flag is global study state; it is cleared only at the end of this method, so an
            // exception thrown before that leaves it set.
            GlobalVariablesSingleton.Study.BypassHelpRequested = true; // only show help tabs instead of full help text window when help is requested from with the CBC Exercise Settings, but don't do this during the general help/search routines

            CbcSettingsWindow cbcSettingsWindow = new CbcSettingsWindow();
            var cbcManager = (CbcManager)eventManager.GetListener("CbcManager");
            var questionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
            var nameManager = (NameManager)eventManager.GetListener("NameManager");

            // unregister the various managers because they will be cloned and the clones used in the dialog and so the above managers must not be allowed to receive events
            cbcManager.Unregister();
            questionManager.Unregister();
            nameManager.Unregister();

            // Clone and register the cloned managers so that they won't be affected by changes to the "real" managers
            var clonedCbcManager = cbcManager.Clone();
            clonedCbcManager.Register();

            questionManager.Clone().Register();
            // the name manager clone isn't used in the dialog but like the others, clone it so that changes are not visible to the main study and it can receive undo/redo events
            var clonedNameManager = (NameManager)nameManager.Clone();
            clonedNameManager.Register();

            // The view model gets a new EventAggregator of its own, so events it publishes do not
            // reach the application's Prism aggregator.
            CbcSettingsViewModel vm = new CbcSettingsViewModel(previewManager, clonedCbcManager.ExerciseById(lExerciseId), new EventAggregator(), lPreferredQIdx, dialogService, licenseManager, calvaVelManager.AuthoringSymbolTable, calvaVelManager.AuthoringConfiguration, dataManager, languageResources, eventManager);

            cbcSettingsWindow.DataContext = vm;

            //Show the dialog here and get the results
            bool? bResults = dialogService.Show(cbcSettingsWindow);

            if (bResults == true)
            {
                // get access to the study so we can update changes to managers made within the exercise settings dialog
                Study oStudy = (Study)eventManager.GetListener("Study");
                var strOldExerciseName = oStudy.CbcManager.ExerciseById(lExerciseId).Name;
                var strNewExerciseName = clonedCbcManager.ExerciseById(lExerciseId).Name;
                if (strOldExerciseName != strNewExerciseName)
                {
                    await HandleRenameExerciseAnalysisManagerAndSimulatorAsync(strOldExerciseName, dataManager)
                        .ConfigureAwait(continueOnCapturedContext: true);
                }

                // replace the current study's CbcManager with the clone, also update the question manager and name manager
                oStudy.CbcManager = clonedCbcManager;
                oStudy.QuestionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
                oStudy.NameManager = (NameManager)eventManager.GetListener("NameManager");
            }
            else
            {
                // Unregister the cloned managers and register the original managers
                ((IEventListener)clonedCbcManager).Unregister();
                eventManager.GetListener("QuestionManager").Unregister();
                eventManager.GetListener("NameManager").Unregister();

                // re-register the cbcManager
                ((IEventListener)cbcManager).Register();
                // re-register the question manager
                ((IEventListener)questionManager).Register();
                // re-register the name manager
                ((IEventListener)nameManager).Register();
            }
            GlobalVariablesSingleton.Study.BypassHelpRequested = false;
            // The window's DialogResult is a nullable bool; only true becomes OK, and both false
            // and null become Cancel.
            return cbcSettingsWindow.DialogResult == true ? DialogResult.OK : DialogResult.Cancel;
        }
        #endregion

        #region CVA
        /// <summary>
        /// Helper method to show a CVA exercise's settings window
        /// </summary>
        /// <param name="dataManager">The application's data manager</param>
        internal static async Task<DialogResult> ShowCvaSettingsWindowAsync(int lExerciseId, int lPreferredQIdx, int lDefaultTab, IPreviewManager previewManager, IDialogService dialogService, ILicenseManager licenseManager, ICalvaVelManager calvaVelManager, DataManager dataManager, DynamicLanguageResources languageResources, BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager)
        {
            // The default tab and preferred question index are set before Initialize, which may
            // read them.
            CvaAuthoringSettingsForm cvaAuthoringSettingsForm = new CvaAuthoringSettingsForm();
            cvaAuthoringSettingsForm.PreferredQIdx = lPreferredQIdx;
            cvaAuthoringSettingsForm.DefaultTab = lDefaultTab;
            cvaAuthoringSettingsForm.Initialize(previewManager, dialogService, licenseManager, calvaVelManager, dataManager, languageResources, eventManager);

            var cvaManager = (CvaManager)eventManager.GetListener("CvaManager");
            var questionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
            var nameManager = (NameManager)eventManager.GetListener("NameManager");

            // unregister the various managers because they will be cloned and the clones used in the dialog, so then they above managers must not be allowed to receive events
            cvaManager.Unregister();
            questionManager.Unregister();
            nameManager.Unregister();

            // Clone and register the cloned managers so that they won't be affected by changes to the "real" managers
            CvaManager clonedCvaManager = cvaManager.Clone();
            clonedCvaManager.Register();
            // The exercise is assigned only after the form is initialized, so Initialize must not
            // depend on CvaExercise.
            cvaAuthoringSettingsForm.CvaExercise = clonedCvaManager.ExerciseById(lExerciseId);

            questionManager.Clone().Register();
            // the name manager clone isn't used in the dialog but like the others, clone it so that changes are not visible to the main study and it can receive undo/redo events
            var clonedNameManager = (NameManager)nameManager.Clone();
            clonedNameManager.Register();

            //Show the dialog here and get the results
            bool? bResults = dialogService.Show(cvaAuthoringSettingsForm);

            if (bResults == true)
            {
                Study oStudy = (Study)eventManager.GetListener("Study");
                var strOldExerciseName = oStudy.CvaManager.ExerciseById(lExerciseId).Name;
                var strNewExerciseName = clonedCvaManager.ExerciseById(lExerciseId).Name;
                if (strOldExerciseName != strNewExerciseName)
                {
                    // If the exercise name changed then the analysis manager(where we determine if the managed folder contains any runs for the specified exercise) will not be able to locate the exercise's utility folder with its old name and so its runs will not be generated or accessible
                    // to avoid this, we remove all the Exercise's runs if the exercise is renamed.
                    // For Simulators, we do the same.
                    await HandleRenameExerciseAnalysisManagerAndSimulatorAsync(strOldExerciseName, dataManager)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // replace the current study's CvaManager with the clone, also update the question manager and name manager
                oStudy.CvaManager = clonedCvaManager;
                oStudy.QuestionManager = (QuestionManager)eventManager.GetListener("QuestionManager");
                oStudy.NameManager = (NameManager)eventManager.GetListener("NameManager");
            }
            else
            {
                // Unregister the cloned managers and register the original managers in order to receive test change events
                ((IEventListener)clonedCvaManager).Unregister();
                eventManager.GetListener("QuestionManager").Unregister();
                eventManager.GetListener("NameManager").Unregister();

                // re-register the cvaManager
                ((IEventListener)cvaManager).Register();
                // re-register the question manager
                ((IEventListener)questionManager).Register();
                // re-register the name manager
                ((IEventListener)nameManager).Register();
            }

            return cvaAuthoringSettingsForm.DialogResult;
        }
        #endregion

        #region MaxDiff
        /// <summary>
        /// Helper method to show a MaxDiff exercise's settings window
        /// </summary>
        /// <param name="dataManager">The application's data manager</param>
        internal static async Task<DialogResult> ShowMaxDiffSettingsWindowAsync(
            int exerciseId,
            int preferredQuestionIndex,
            int defaultTab,
            IPreviewManager previewManager,
            IDialogService dialogService,
            ILicenseManager licenseManager,
            ICalvaVelManager calvaVelManager,
            DataManager dataManager,
            IEventManager eventManager
            )
        {
            // MaxDiff also clones the ACBC and list managers, so all five managers are swapped or
            // restored as one set.
            var acbcManager = (AcbcManager)eventManager.GetListener(nameof(AcbcManager));
            var listManager = (IListManager)eventManager.GetListener(nameof(ListManager));
            var maxDiffManager = (IMaxDiffManager)eventManager.GetListener(nameof(MaxDiffManager));
            var questionManager = (IQuestionManager)eventManager.GetListener(nameof(QuestionManager));
            var nameManager = (NameManager)eventManager.GetListener(nameof(NameManager));

            // unregister the various managers because they will be cloned and the clones used in the dialog, so then they above managers must not be allowed to receive events
            acbcManager.Unregister();
            // Manager types are looked up with nameof, so renaming a manager class also changes
            // the listener name it is looked up by.
            listManager.Unregister();
            maxDiffManager.Unregister();
            questionManager.Unregister();
            nameManager.Unregister();

            // Clone and register the cloned managers so that they won't be affected by changes to the "real" managers
            AcbcManager clonedAcbcManager = acbcManager.Clone();
            clonedAcbcManager.Register();

            IQuestionManager clonedQuestionManager = questionManager.Clone();
            clonedQuestionManager.Register();

            // the name manager clone isn't used in the dialog but like the others, clone it so that changes are not visible to the main study and it can receive undo/redo events
            NameManager clonedNameManager = nameManager.Clone();
            clonedNameManager.Register();

            MaxDiffManager clonedMaxDiffManager = maxDiffManager.Clone();
            clonedMaxDiffManager.Register();
            MaxDiffExercise maxDiffExercise = clonedMaxDiffManager.ExerciseById(exerciseId);

            ListManager clonedListManager = listManager.Clone();
            clonedListManager.Register();
            
            MaxDiffExerciseForm exerciseForm = new MaxDiffExerciseForm();
            // The first argument is the licensed MaxDiff item limit; the message's {0} and {1} are
            // filled with the item count and that limit.
            exerciseForm.Initialize(
                licenseManager.GetLicenseLimit(Desktop.Licensing.Abstractions.ProductCode.Generic, Desktop.Licensing.Abstractions.LicenseComponent.MaxDiffSize),
                "The number of items in the exercise ({0}) has reached the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Contoso Labs to upgrade the MaxDiff size.",
                maxDiffExercise,
                clonedListManager,
                previewManager,
                dialogService,
                licenseManager,
                calvaVelManager,
                dataManager,
                eventManager,
                clonedMaxDiffManager,
                preferredQuestionIndex,
                defaultTab);

            //Show the dialog here and get the results
            bool? bResults = dialogService.Show(exerciseForm);

            if (bResults == true)
            {
                // The study is read before any manager is replaced, so its MaxDiffManager still
                // holds the old exercise name.
                Study oStudy = (Study)eventManager.GetListener(nameof(Study));
                var strOldExerciseName = oStudy.MaxDiffManager.ExerciseById(exerciseId).Name;
                var strNewExerciseName = clonedMaxDiffManager.ExerciseById(exerciseId).Name;
                if(strOldExerciseName != strNewExerciseName)
                {
                    // If the exercise name changed then the analysis manager(where we determine if the managed folder contains any runs for the specified exercise) will not be able to locate the exercise's utility folder with its old name and so its runs will not be generated or accessible
                    // to avoid this, we remove all the Exercise's runs if the exercise is renamed.
                    // For Simulators, we do the same.
                    await ExerciseDialogHelpers.HandleRenameExerciseAnalysisManagerAndSimulatorAsync(strOldExerciseName, dataManager)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // replace the current study's managers with the registered clones
                oStudy.AcbcManager = (AcbcManager)eventManager.GetListener(nameof(AcbcManager));
                oStudy.ListManager = (IListManager)eventManager.GetListener(nameof(ListManager));
                oStudy.MaxDiffManager = (IMaxDiffManager)eventManager.GetListener(nameof(MaxDiffManager));
                oStudy.QuestionManager = (IQuestionManager)eventManager.GetListener(nameof(QuestionManager));
                oStudy.NameManager = (NameManager)eventManager.GetListener(nameof(NameManager));
            }
            else
            {
                // Unregister the cloned managers
                eventManager.GetListener(nameof(AcbcManager)).Unregister();
                eventManager.GetListener(nameof(ListManager)).Unregister();
                eventManager.GetListener(nameof(MaxDiffManager)).Unregister();
                eventManager.GetListener(nameof(QuestionManager)).Unregister();
                eventManager.GetListener(nameof(NameManager)).Unregister();

                // re-register the original managers
                acbcManager.Register();
                listManager.Register();
                maxDiffManager.Register();
                questionManager.Register();
                nameManager.Register();
            }

            return exerciseForm.DialogResult;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// This is keyed by the old name only, so the runs and simulations under that name are
        /// deleted, never moved to the new name.
        /// </summary>
        private static async Task HandleRenameExerciseAnalysisManagerAndSimulatorAsync(string oldExerciseName, DataManager dataManager)
        {
            // If the exercise name changed then the 
            // analysis manager(where we determine if the managed folder contains any runs 
            // for the specified exercise) will not be able to locate the exercise's utility folder
            // with its old name and so its runs will not be generated or accessible
            // to avoid this, we remove all the Exercise's runs if the exercise is renamed.

            if (dataManager.HasAnyRunsForExercise(oldExerciseName))
            {
                // The existence check before deleting means an exercise with no runs does no
                // delete work.
                await dataManager.DeleteUtilityRunsAsync(oldExerciseName)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }

            // For Simulators, we do the same.

            if (dataManager.HasSimulations(oldExerciseName))
            {
                // Simulations are checked and deleted on their own, after the utility runs,
                // whether or not any runs existed.
                await dataManager.DeleteSimulationsAsync(oldExerciseName)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
        }
        #endregion
    }
}
