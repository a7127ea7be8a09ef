/*
 * Tab view model that exposes an exercise's alternative-specific rules as an editable view model
 * and writes edits back to the exercise model. Refresh rebuilds AltSpecRules from the model rules
 * and hands CheckForInvalidDesign to the view model as a callback. Save and Verify first copy a
 * dirty view model back into the model, so the model only changes at those points. Verify then
 * runs the manager's checks on the updated model.
 */
using Prism.Events;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Linq;
using System.Windows;
using BRASATEC.Windows.Design.AltSpecRules;

namespace LighthouseStudio.Core.ViewModels.AltSpec
{
    public class AltSpecRulesTabViewModel : CbcAuthoringTabBase
    {
        private readonly IDialogService _dialogService;

        public AltSpecRulesTabViewModel(CbcExercise exercise,
            IPreviewableForm previewableForm,
            IEventAggregator ea,
            bool isAdm,
            IDialogService dialogService,
            ILicenseManager licenseManager,
            IEventManager eventManager)
            : base(exercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            _dialogService = dialogService;
        }

        public override string HeaderLabel { get; } = "Alternative-Specific";
        public override int TabIndex { get; } = 5;
        
        private AltSpecRulesViewModel _rules;
        public AltSpecRulesViewModel AltSpecRules
        {
            get => _rules;
            private set
            {
                _rules = value;
                RaisePropertyChanged();
            }
        }

        public void Refresh()
        {
            // The view model is rebuilt from the model, so any edits not yet copied back by
            // ConvertViewModelToModel are replaced.
            AltSpecRules = Exercise.AlternativeSpecificManager.Rules.ToViewModel(DialogService, Exercise.AttributeInfo, CheckForInvalidDesign);
        }

        private void CheckForInvalidDesign()
        {
            // The async permission check is awaited synchronously. A false result reloads the
            // rules from the model, which drops the pending change because the model is only
            // updated on Save or Verify.
            if (!Exercise.AllowInvalidateDesignFileAsync(_dialogService.CurrentWindow).GetAwaiter().GetResult())
            {
                Refresh();
            }
        }
        
        public override void Verify(Window w)
        {
            // Copying edits back first makes StudyVerify check what the user currently sees, not
            // the last saved rules.
            ConvertViewModelToModel();

            var errors = new BRASATEC.Desktop.Application.Abstractions.ErrorQueryList();
            Exercise.AlternativeSpecificManager.StudyVerify(errors, Exercise.AttManager.GetAttLabels(), string.Empty);
            var warn = errors.ToList();
            // Only the first error's message is reported, even when several are found.
            if (warn.Count > 0)
            {
                ThrowVerificationException(warn[0].Message);
            }
        }

        public override void Save()
        {
            ConvertViewModelToModel();
        }

        private void ConvertViewModelToModel()
        {
            // AltSpecRules is null until Refresh has run. A clean view model leaves the model's
            // rules untouched.
            if (AltSpecRules != null && AltSpecRules.IsDirty)
            {
                Exercise.AlternativeSpecificManager.Rules = AltSpecRules.ToModel(Exercise.AttributeInfo);
            }
        }

        /// <inheritdoc />
        public override string HelpContextId { get; }
    }
}
