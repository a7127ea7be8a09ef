/*
 * Backs a window that edits an exercise's alternative-specific rules and its
 * align-common-attributes flag. The rules are wrapped in an AltSpecRulesViewModel built from the
 * exercise's AlternativeSpecificManager. Edits go through a dirty callback that rebuilds that view
 * model when the exercise refuses to invalidate its design file. Saving builds a new manager from
 * the rules only when they are dirty, verifies it against the attribute labels, and then writes
 * the manager and the align flag to the exercise. Cancel closes without writing either.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System.Linq;
using static BRASATEC.Desktop.Application.Abstractions.UserInteractionPresentExtensions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    internal class CbcAlternativeSpecificWindowViewModel : BindableBase
    {
        #region Variables

        private readonly CbcExercise _exercise;
        private AltSpecRulesViewModel _altSpecRulesViewModel;
        private bool _alignCommonAttributes;

        #endregion

        #region Constructors

        /// <summary>
        /// The public constructor chains here, so both commands exist before any exercise state is
        /// loaded.
        /// </summary>
        private CbcAlternativeSpecificWindowViewModel()
        {
            SaveCommand = new DelegateCommand(SaveExecute);
            CancelCommand = new DelegateCommand(CancelExecute);
        }

        public CbcAlternativeSpecificWindowViewModel(CbcExercise exercise, bool isAdm) : this()
        {
            _exercise = exercise;
            // The warning is shown only when isAdm is false.
            ShowAdmWarning = !isAdm;
            RefreshAlternativeSpecificControl();
            AlignCommonAttributes = _exercise.AlternativeSpecificAlign;
        }

        #endregion

        #region Properties

        public bool ShowAdmWarning { get; }

        public bool HasAlternativeSpecificRules => AltSpecRules.AltSpecRules.Count > 0;

        public AltSpecRulesViewModel AltSpecRules
        {
            get => _altSpecRulesViewModel;
            // HasAlternativeSpecificRules is read through this instance, so it is re-raised only
            // when SetProperty reports that a different view model was stored.
            private set
            {
                if (SetProperty(ref _altSpecRulesViewModel, value))
                {
                    RaisePropertyChanged(nameof(HasAlternativeSpecificRules));
                }
            }
        }

        public bool AlignCommonAttributes
        {
            get => _alignCommonAttributes;
            set
            {
                SetProperty(ref _alignCommonAttributes, value);
            }
        }

        public DelegateCommand SaveCommand { get; }

        #endregion

        #region Methods

        private void SaveExecute()
        {
            if (TrySave())
            {

                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
            }
        }

        /// <summary>
        /// Clean rules are neither rebuilt nor verified, so only the align flag is written. Dirty
        /// rules that fail Verify leave both the manager and the flag unchanged and keep the window
        /// open.
        /// </summary>
        private bool TrySave()
        {
            if (AltSpecRules?.IsDirty == true)
            {
                var manager = new AlternativeSpecificManager
                {
                    Rules = AltSpecRules.ToModel(_exercise.AttributeInfo)
                };
                if (!Verify(manager))
                {
                    return false;
                }
                _exercise.AlternativeSpecificManager = manager;
            }
            _exercise.AlternativeSpecificAlign = AlignCommonAttributes;
            return true;
        }

        /// <summary>
        /// Shows only the first error StudyVerify collects, as an information dialog, and passes
        /// only when no error was collected.
        /// </summary>
        private bool Verify(AlternativeSpecificManager manager)
        {
            var errorQueryResultList = new Desktop.Application.Abstractions.ErrorQueryResultList();
            manager.StudyVerify(errorQueryResultList, _exercise.AttManager.GetAttributeLabels(), string.Empty);
            var message = errorQueryResultList.ToList().FirstOrDefault();
            if (message != null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message: message.Message,
                    title: "Lighthouse Studio",
                    option: Desktop.Application.Abstractions.UserInteractionOption.OK,
                    icon: Desktop.Application.Abstractions.UserInteractionIcon.Information,
                    parameter: null);
            }
            return message == null;
        }

        public DelegateCommand CancelCommand { get; }

        private void CancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        #endregion

        /// <summary>
        /// Rebuilds the rules view model from the exercise's stored rules. The dirty callback asks
        /// AllowInvalidateDesignFile each time it runs. On refusal it calls this method again,
        /// which swaps in a fresh view model built from the unchanged stored rules and so discards
        /// the edit.
        /// </summary>
        private void RefreshAlternativeSpecificControl()
        {
            AltSpecRules = _exercise.AlternativeSpecificManager.Rules.ToViewModel(
                attributeInfo: _exercise.AttributeInfo,
                dirtyAction: () =>
                {
                    if (!_exercise.AllowInvalidateDesignFile())
                    {
                        // Reset the control
                        RefreshAlternativeSpecificControl();
                    }

                    RaisePropertyChanged(nameof(HasAlternativeSpecificRules));
                });
        }
    }
}
