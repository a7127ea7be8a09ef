/*
 * Backs a dialog that edits an exercise's alternative-specific rules and its
 * align-common-attributes flag. The constructor builds a rules view model from the exercise's
 * stored rules and hooks RulesChanged as its change callback. Each edit asks the exercise whether
 * its design file may be invalidated; if it answers false, the rules view model is rebuilt from
 * the stored rules, which undoes the edit. Save converts edited rules back to a model, checks them
 * with Verify, and writes rules and flag to the exercise only when no error is found. Cancel
 * closes the window and writes nothing.
 */
namespace BRASATEC.ZaldeVia.ViewModels;

using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

public class CbcAlternativeSpecificViewModel : ViewModelBase {
    private readonly IDialogService _dialogService;

    private readonly CbcExercise _exercise;

    private BRASATEC.Windows.Design.AltSpecRules.AltSpecRulesViewModel _rules;

    private bool _alignCommonAttributes;

    private bool _showAdmWarning;

    public BRASATEC.Windows.Design.AltSpecRules.AltSpecRulesViewModel AltSpecRules {
        get => _rules;
        private set {
            this._rules = value;
            RaisePropertyChanged(nameof(AltSpecRules));
        }
    }

    /// <summary>
    /// RulesChanged raises the change notice for this property after each edit, so bindings see the
    /// rule count change.
    /// </summary>
    public bool HasAlternativeSpecificRules {
        get {
            return this.AltSpecRules.AltSpecRules.Count > 0;
        }
    }

    public bool AlignCommonAttributes {
        get => _alignCommonAttributes;
        set {
            _alignCommonAttributes = value;
            RaisePropertyChanged(nameof(AlignCommonAttributes));
        }
    }

    public bool ShowAdmWarning {
        get => _showAdmWarning;
        set {
            _showAdmWarning = value;
            RaisePropertyChanged(nameof(ShowAdmWarning));
        }
    }

    public Prism.Commands.DelegateCommand SaveCommand { get; set; }

    public Prism.Commands.DelegateCommand CancelCommand { get; set; }

    public CbcAlternativeSpecificViewModel(IDialogService dialogService, CbcExercise exercise, bool isAdm) {
        _dialogService = dialogService;
        _exercise = exercise;
        SaveCommand = new Prism.Commands.DelegateCommand(SaveExecute);
        CancelCommand = new Prism.Commands.DelegateCommand(CancelExecute);
        RefreshAlternativeSpecificControl();
        AlignCommonAttributes = _exercise.AlternativeSpecificAlign;
        // A caller passing isAdm as false turns the warning on.
        ShowAdmWarning = !isAdm;
    }

    private void SaveExecute() {
        if(TrySave()) {
            // When TrySave fails the window stays open, so the user can correct the rules after
            // reading the error message.
            _dialogService.CurrentWindow.Close();
        }
    }

    private void CancelExecute() {
        _dialogService.CurrentWindow.Close();
    }

    private void RefreshAlternativeSpecificControl() {
        // Built from the exercise's stored rules each time, so calling this again discards every
        // unsaved edit in the dialog.
        AltSpecRules = BRASATEC.ZaldeVia.Classes.AlternativeSpecificExtensions.ToViewModel(_exercise.AlternativeSpecificManager.Rules, _dialogService, _exercise.AttributeInfo, RulesChanged, null);
    }

    private void RulesChanged() {
        // Blocks the calling thread until the async check completes. A false answer reverts the
        // edit by rebuilding the control from the stored rules.
        if (_exercise.AllowInvalidateDesignFileAsync().GetAwaiter().GetResult() == false) {
            RefreshAlternativeSpecificControl();
        }

        RaisePropertyChanged(nameof(HasAlternativeSpecificRules));
    }

    private bool TrySave() {
        // When the rules were not edited, the existing manager is kept and only the align flag is
        // written below.
        if(this.AltSpecRules?.IsDirty == true) {
            var manager = new AlternativeSpecificManager {Rules =
                BRASATEC.ZaldeVia.Classes.AlternativeSpecificExtensions.ToModel(AltSpecRules, _exercise.AttributeInfo), };

            if(!this.Verify(manager)) {
                return false;
            }

            // Reached only after Verify passes. On failure the method returns before the align
            // flag line, so a failed save leaves the exercise unchanged.
            _exercise.AlternativeSpecificManager = manager;
        }

        _exercise.AlternativeSpecificAlign = AlignCommonAttributes;
        return true;
    }

    public bool Verify(AlternativeSpecificManager manager) {
        var errorQueries = new ErrorQueryList();
        // The manager's checks add any problems to errorQueries, checked against the labels from
        // the exercise's attribute manager.
        manager.StudyVerify(errorQueries, AttributeManagerExtensions.GetAttributeLabels(_exercise.AttManager), string.Empty);

        // Just use the first (and hopefully only) error instead of prepending "Warning:".
        var firstMessage = errorQueries.ToList().FirstOrDefault();
        if(firstMessage != null) {
            _dialogService.Present(firstMessage.Message);
        }

        // True only when no error query was collected. When several were found, only the first one
        // was shown to the user.
        return firstMessage == null;
    }
}
