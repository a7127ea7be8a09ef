/*
 * Acts as the alternative-specific rules tab of a CBC exercise editor, holding the exercise,
 * preview form, event aggregator and an ADM flag. Verify and Save both first copy the edited rules
 * back onto the exercise's AlternativeSpecificManager. Verify then runs the manager's study
 * verification against the current attribute labels and throws a tab-tagged exception carrying the
 * first error found.
 */
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcAltSpecRulesViewModel : BindableBase, ICbcAuthoringTabViewModel
    {
        #region Constructors
        public CbcAltSpecRulesViewModel(CbcExercise exercise, IPreviewableForm previewableForm, IEventAggregator eventAggregator, bool isAdm)
        {
            EventAggregator     = eventAggregator;
            PreviewableForm     = previewableForm;
            Exercise            = exercise;
            IsAdm               = isAdm;
        }
        #endregion

        #region Properties
        #region Backing Fields
        private AltSpecRulesViewModel _rules;
        #endregion

        /// <summary>
        /// Gets the Alternative-Specific Rules for this exercise
        /// </summary>
        public AltSpecRulesViewModel AltSpecRules
        {
            get => _rules;
            private set => SetProperty(ref _rules, value);
        }

        /// <summary>
        /// Gets the event aggregator
        /// </summary>
        public IEventAggregator EventAggregator { get; }

        public IPreviewableForm PreviewableForm { get; }

        public CbcExercise Exercise { get; }

        /// <summary>
        /// Fixed position of this tab. Verify passes it in its exception so the failure can be tied
        /// to this tab.
        /// </summary>
        public int TabIndex => 5;

        public bool IsAdm { get; }

        #endregion
        #region Methods
        public void Verify()
        {
            // Converting first means verification checks the user's unsaved edits rather than the
            // previously stored rules.
            ConvertViewModelToModel();

            var errors = new ErrorQueryResultList();

            Exercise.AlternativeSpecificManager.StudyVerify(errors, Exercise.AttManager.GetAttributeLabels(), string.Empty);
            var lstErrors = errors.ToList();
            if (lstErrors.Count > 0)
            {
                // Only the first error's message is reported, even when several errors are
                // collected.
                throw new CbcTabVerificationException(TabIndex, lstErrors[0].Message);
            }
        }

        public void Save()
        {
            ConvertViewModelToModel();
        }

        private void ConvertViewModelToModel()
        {
            // Writing only when the rules exist and are dirty leaves the exercise's stored rules
            // untouched when nothing was edited.
            if (AltSpecRules != null && AltSpecRules.IsDirty)
            {
                Exercise.AlternativeSpecificManager.Rules = AltSpecRules.ToModel(Exercise.AttributeInfo);
            }
        }
        #endregion
    }
}
