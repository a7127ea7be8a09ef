/*
 * Backs a modal dialog for a choice-based design's advanced settings: version count, random seed,
 * attribute randomization, concept sorting, the no-overlap rule and partial profile. The
 * constructor copies the exercise's current values into bindable properties. It turns zero-based
 * attribute indexes into the one-based numbers shown to the user, and keeps a clone as scratch
 * space for the concept-sort attribute picked in a sub-dialog. Nothing reaches the original
 * exercise until Save passes Verify; SaveToOriginal then writes every setting back, turning
 * indexes zero-based again, and the current dialog window closes with a true result. Cancel closes
 * it with a false result and leaves the original untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class AdvancedCbcDesignSettingsViewModel : BindableBase
    {
        #region Constructor and Fields
        /// <summary>
        /// Scratch copy: the concept-sort sub-dialog edits its sort attribute, and its design
        /// parameters are the baseline that DesignParamsChanged compares the pending values
        /// against.
        /// </summary>
        private readonly CbcExercise _clonedExercise;
        /// <summary>
        /// Receives the settings only through SaveToOriginal, after Verify has succeeded.
        /// </summary>
        private readonly CbcExercise _originalExercise;
        /// <summary>
        /// When false, the ApplyPartialProfile setter refuses to switch partial profile on.
        /// </summary>
        private readonly bool _isAdm;

        public string HelpContextId { get { return "cbc-design-settings"; } }

        /// <summary>
        /// The exercise's randomization and sort values must each match exactly one entry of the
        /// option arrays, or Single throws and the dialog cannot be built; the arrays are field
        /// initializers, so they already exist when this body runs.
        /// </summary>
        public AdvancedCbcDesignSettingsViewModel(CbcExercise exercise, CbcDesignGenerationMethod taskGenerationMethod, bool isAdm)
        {
            _originalExercise = exercise;
            _clonedExercise = exercise.Clone();
            _taskGenerationMethod = taskGenerationMethod;
            _isAdm = isAdm;

            // Values are passed as text so the wrapper can validate them; SaveToOriginal later
            // reads ValidatedValue only after Verify has checked IsValid.
            NumberVersions = new ValidatingNumericSettingViewModel<int>(300, 1, 999, false, null)
            {
                Value = exercise.NumDesigns.ToString()
            };

            DesignSeed = new ValidatingNumericSettingViewModel<int>(1, 1, 999999999, false, null)
            {
                Value = exercise.DesignSeed.ToString()
            };

            SelectedAttributeRandomizationOption = AttributeRandomizationOptions.Single(v => v.AttRandEnum == exercise.RandomizeAttributes);
            // ObservesProperty makes the command re-evaluate CanShowAttributeRandomizationOptions
            // whenever the selected option changes, so the range button follows the subset choice.
            ShowAttributeRandomizationOptionsCommand = new DelegateCommand(ShowAttributeRandomizationOptions, CanShowAttributeRandomizationOptions).ObservesProperty(() => SelectedAttributeRandomizationOption);
            // Stored indexes are zero-based and the dialog shows one-based numbers, so attribute
            // index 0 appears as 1 and SaveToOriginal subtracts the 1 again.
            FirstRandomAtt = exercise.FirstRandomAttribute + 1;
            LastRandomAtt = exercise.LastRandomAttribute + 1;

            SelectedConceptSortingOption = ConceptSortingOptions.Single(v => v.SortingEnum == exercise.ConceptSort);
            ShowConceptSortingOptionsCommand = new DelegateCommand(ShowConceptSortingOptions, CanShowConceptSortingOptions).ObservesProperty(() => SelectedConceptSortingOption);

            ShowLevelsOfFirstAttributeNoMoreThanOncePerTask = exercise.EnforceNoOverlap;

            // Backing fields are set directly so the module check in the ApplyPartialProfile
            // setter does not run, and a partial profile that is already on loads without showing
            // the notice.
            _applyPartialProfile = exercise.ApplyPartialProfile;
            _numberAttributesToShow = exercise.PartialProfileNumAtts;
            _rotateAttributeStart = exercise.PartialProfileFirstAtt + 1;
            _rotateAttributeEnd = exercise.PartialProfileLastAtt + 1;

            CloseWindowSaveCommand = new DelegateCommand(Save);

            CloseWindowCancelCommand = new DelegateCommand(Cancel);
        }
        #endregion

        #region Design Versions and Seed
        public ValidatingNumericSettingViewModel<int> NumberVersions
        {
            get { return _numberVersions; }
            set { _numberVersions = value; RaisePropertyChanged("NumberVersions"); }
        }
        private ValidatingNumericSettingViewModel<int> _numberVersions;

        public ValidatingNumericSettingViewModel<int> DesignSeed
        {
            get { return _designSeed; }
            set { _designSeed = value; RaisePropertyChanged("DesignSeed"); }
        }
        private ValidatingNumericSettingViewModel<int> _designSeed;
        #endregion

        #region Attribute Randomization
        public IEnumerable<AttributeRandomizationOptionViewModel> AttributeRandomizationOptions { get; set; } = new AttributeRandomizationOptionViewModel[]
        {
            new AttributeRandomizationOptionViewModel{ Name = "None", AttRandEnum  = RandomizationType.None},
            new AttributeRandomizationOptionViewModel{ Name = "Randomize all", AttRandEnum  = RandomizationType.All},
            new AttributeRandomizationOptionViewModel{ Name = "Randomize a subset", AttRandEnum  = RandomizationType.Range}
        };

        public AttributeRandomizationOptionViewModel SelectedAttributeRandomizationOption
        {
            get { return _selectedAttributeRandomizationOption; }
            set { SetProperty(ref _selectedAttributeRandomizationOption, value); }
        }
        private AttributeRandomizationOptionViewModel _selectedAttributeRandomizationOption;

        /// <summary>
        /// One-based attribute numbers; they raise no change notification and are only checked, by
        /// VerifyAttributeRandomization, when saving.
        /// </summary>
        public int FirstRandomAtt { get; set; }
        public int LastRandomAtt { get; set; }

        public DelegateCommand ShowAttributeRandomizationOptionsCommand { get; set; }
        private void ShowAttributeRandomizationOptions()
        {
            // The sub-dialog edits its own copy of the range, and the values come back only when
            // it closes with a true result, so cancelling it keeps the previous range.
            RandomizedAttributeRangeWindowViewModel viewModel = new RandomizedAttributeRangeWindowViewModel(FirstRandomAtt, LastRandomAtt);
            RandomizedAttributeRangeWindow window = new RandomizedAttributeRangeWindow() { DataContext = viewModel };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
            {
                FirstRandomAtt = viewModel.FirstRandomAtt;
                LastRandomAtt = viewModel.LastRandomAtt;
            }
        }

        private bool CanShowAttributeRandomizationOptions()
        {
            return SelectedAttributeRandomizationOption.AttRandEnum == RandomizationType.Range;
        }
        #endregion

        #region Concept Sorting
        public IEnumerable<ConceptSortingOptionViewModel> ConceptSortingOptions { get; set; } = new ConceptSortingOptionViewModel[]
        {
            new ConceptSortingOptionViewModel{ Name = "None", SortingEnum  = CbcConceptSortingMethod.SORT_NONE},
            new ConceptSortingOptionViewModel{ Name = "Randomized level order", SortingEnum  = CbcConceptSortingMethod.SORT_RANDOM},
            new ConceptSortingOptionViewModel{ Name = "Natural level order", SortingEnum  = CbcConceptSortingMethod.SORT_FIXED}
        };

        public ConceptSortingOptionViewModel SelectedConceptSortingOption
        {
            get { return _selectedConceptSortingOption; }
            set { SetProperty(ref _selectedConceptSortingOption, value); }
        }
        private ConceptSortingOptionViewModel _selectedConceptSortingOption;

        public DelegateCommand ShowConceptSortingOptionsCommand { get; set; }

        private void ShowConceptSortingOptions()
        {
            // The form is disposed after use; the chosen attribute goes into the clone, and
            // SaveToOriginal copies it to the original only if sorting is not None.
            using (dlgConceptSortAttribute form = new dlgConceptSortAttribute())
            {
                form.AttManager = _clonedExercise.AttManager;
                form.ConceptSortAttribute = _clonedExercise.ConceptSortAttribute;
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
                {
                    _clonedExercise.ConceptSortAttribute = form.ConceptSortAttribute;
                }
            }
        }

        private bool CanShowConceptSortingOptions()
        {
            // Randomized and natural level order both need a sort attribute, so the picker is
            // enabled for either.
            return SelectedConceptSortingOption.SortingEnum != CbcConceptSortingMethod.SORT_NONE;
        }
        #endregion

        #region Show Levels Of First Attribute No More Than Once Per Task
        public bool ShowLevelsOfFirstAttributeNoMoreThanOncePerTask
        {
            get { return _showLevelsOfFirstAttributeNoMoreThanOncePerTask; }
            set { _showLevelsOfFirstAttributeNoMoreThanOncePerTask = value; RaisePropertyChanged("ShowLevelsOfFirstAttributeNoMoreThanOncePerTask"); }
        }
        private bool _showLevelsOfFirstAttributeNoMoreThanOncePerTask;

        private readonly CbcDesignGenerationMethod _taskGenerationMethod;

        /// <summary>
        /// The no-overlap option is offered only for the complete enumeration and shortcut methods, and
        /// only when at least one prohibition exists on the original exercise.
        /// </summary>
        public bool AllowShowLevelsOfFirstAttributeNoMoreThanOncePerTask
        {
            get
            {
                return ((_taskGenerationMethod == CbcDesignGenerationMethod.CompleteEnumeration ||
                    _taskGenerationMethod == CbcDesignGenerationMethod.Shortcut) &&
                    _originalExercise.AttManager.ProhibitionManager.Count > 0);
            }
        }
        #endregion

        #region Apply Partial Profile
        public bool ApplyPartialProfile
        {
            get { return _applyPartialProfile; }
            set
            {
                // Switching off is always accepted; switching on without the module shows a notice
                // and leaves the field unchanged. The change notification is raised in both cases,
                // so a bound check box that already flipped is pulled back to the stored value.
                if (_isAdm || !value)
                {
                    _applyPartialProfile = value;
                }
                else
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Partial Profile is included in the CBC Advanced Design Module. Contact Northwind Analytics to purchase the module."
                        , "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
                RaisePropertyChanged("ApplyPartialProfile");
            }
        }
        private bool _applyPartialProfile;

        public int NumberAttributesToShow
        {
            get { return _numberAttributesToShow; }
            set { _numberAttributesToShow = value; RaisePropertyChanged("NumberAttributesToShow"); }
        }
        private int _numberAttributesToShow;

        public int RotateAttributeStart
        {
            get { return _rotateAttributeStart; }
            set { _rotateAttributeStart = value; RaisePropertyChanged("RotateAttributeStart"); }
        }
        private int _rotateAttributeStart;

        public int RotateAttributeEnd
        {
            get { return _rotateAttributeEnd; }
            set { _rotateAttributeEnd = value; RaisePropertyChanged("RotateAttributeEnd"); }
        }
        private int _rotateAttributeEnd;

        #endregion

        #region OK/Cancel Commands
        public DelegateCommand CloseWindowSaveCommand { get; set; }
        public DelegateCommand CloseWindowCancelCommand { get; set; }

        /// <summary>
        /// Verify shows its own error dialog, so a false result just keeps the window open with the
        /// user's edits intact.
        /// </summary>
        private void Save()
        {
            if (!Verify())
                return;

            SaveToOriginal();
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private void SaveToOriginal()
        {
            _originalExercise.NumDesigns = NumberVersions.ValidatedValue.Value;
            _originalExercise.DesignSeed = DesignSeed.ValidatedValue.Value;
            _originalExercise.RandomizeAttributes = SelectedAttributeRandomizationOption.AttRandEnum;
            _originalExercise.FirstRandomAttribute = FirstRandomAtt - 1;
            _originalExercise.LastRandomAttribute = LastRandomAtt - 1;

            var conceptSort = SelectedConceptSortingOption.SortingEnum;
            _originalExercise.ConceptSort = conceptSort;
            // With sorting off the stored attribute is reset to -1, the same value Verify treats
            // as no attribute chosen; otherwise the attribute picked in the sub-dialog is used.
            _originalExercise.ConceptSortAttribute = conceptSort == CbcConceptSortingMethod.SORT_NONE ? -1 : _clonedExercise.ConceptSortAttribute;
            _originalExercise.EnforceNoOverlap = ShowLevelsOfFirstAttributeNoMoreThanOncePerTask;

            _originalExercise.ApplyPartialProfile = ApplyPartialProfile;
            _originalExercise.PartialProfileNumAtts = NumberAttributesToShow;
            // Back to zero-based: a displayed rotation range of 2..5 is stored as 1..4.
            _originalExercise.PartialProfileFirstAtt = RotateAttributeStart - 1;
            _originalExercise.PartialProfileLastAtt = RotateAttributeEnd - 1;
        }

        /// <summary>
        /// Each check throws with a message for the user, and the first failure is shown in an
        /// error dialog, stopping the rest. The design-file check runs last, so the user is asked
        /// about the design file only once all other inputs are valid.
        /// </summary>
        private bool Verify()
        {
            try
            {
                if (!NumberVersions.IsValid)
                {
                    throw new Exception("The value for Number Versions cannot be saved:\n\n" + NumberVersions.Error);
                }

                if (!DesignSeed.IsValid)
                {
                    throw new Exception("The value for Design Seed cannot be saved:\n\n" + DesignSeed.Error);
                }

                string attRandError = VerifyAttributeRandomization();
                if (!string.IsNullOrEmpty(attRandError))
                {
                    throw new Exception(attRandError);
                }

                // -1 means no sort attribute has been chosen through ShowConceptSortingOptions.
                if (SelectedConceptSortingOption.SortingEnum != CbcConceptSortingMethod.SORT_NONE && _clonedExercise.ConceptSortAttribute == -1)
                {
                    throw new Exception("When you choose to sort concept positions, you must select an attribute to use to sort the concepts by.");
                }

                // Only when a value that feeds design generation differs is the clone asked
                // whether its existing design may be invalidated; a refusal aborts the save.
                if (DesignParamsChanged && !_clonedExercise.AllowInvalidateDesignFile())
                {
                    throw new Exception("Your design file was not deleted.");
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the clone's stored design parameters with the pending version count, seed,
        /// no-overlap flag and partial profile; attribute randomization and concept sorting are not
        /// part of this comparison.
        /// </summary>
        private bool DesignParamsChanged
        {
            get
            {
                if (_clonedExercise.CBCDesignParams.DesignVersionCount != NumberVersions.ValidatedValue.Value ||
                    _clonedExercise.CBCDesignParams.RandomSeed != DesignSeed.ValidatedValue.Value ||
                    _clonedExercise.CBCDesignParams.EnforceNoOverlap != ShowLevelsOfFirstAttributeNoMoreThanOncePerTask ||
                    PartialProfileDesignParamsChanged)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The count and rotation range matter only while partial profile is on: if it is off both
        /// stored and pending, changing NumberAttributesToShow from 3 to 4 still yields false.
        /// Rotation values are compared zero-based, matching what SaveToOriginal writes.
        /// </summary>
        private bool PartialProfileDesignParamsChanged
        {
            get
            {
                return _clonedExercise.CBCDesignParams.ApplyPartialProfile != ApplyPartialProfile || 
                    (ApplyPartialProfile && 
                        (_clonedExercise.CBCDesignParams.PartialProfileAttributeCount != NumberAttributesToShow ||
                        _clonedExercise.CBCDesignParams.PartialProfileFirstAttribute != RotateAttributeStart-1 ||
                        _clonedExercise.CBCDesignParams.PartialProfileLastAttribute != RotateAttributeEnd - 1));
            }
        }

        /// <summary>
        /// Returns null when the subset option is not selected or the range is valid, otherwise the
        /// validator's error text.
        /// </summary>
        private string VerifyAttributeRandomization()
        {
            if (SelectedAttributeRandomizationOption.AttRandEnum == RandomizationType.Range)
            {
                int attCount = _clonedExercise.AttManager.Count;
                if (attCount < 2)
                {
                    return "Randomizing a subset of the attributes is not allowed when fewer than two attributes are defined.";
                }

                NumericValidator nv = new NumericValidator
                {
                    AllowDecimal = false,
                    AllowEmpty = false,
                    AllowScript = false,
                    AllowNegative = false,
                    Description = "First Randomized Attribute",
                    Text = this.FirstRandomAtt.ToString()
                };

                // The first attribute must leave room for a later one. With 5 attributes, first
                // may be 1..4 and last then FirstRandomAtt+1..5, so first 2 allows last 3..5, and
                // a range always spans at least two attributes.
                int min = 1;
                int max = attCount - 1;

                if (!nv.VerifyBetween(min, max))
                {
                    return nv.LastError;
                }

                // The same validator is reused with new text and description, so LastError names
                // the second field.
                nv.Description = "Last Randomized Attribute";
                nv.Text = this.LastRandomAtt.ToString();
                min = this.FirstRandomAtt + 1;
                max = attCount;

                if (!nv.VerifyBetween(min, max))
                {
                    return nv.LastError;
                }
            }

            return null;
        }

        /// <summary>
        /// Closes without touching the original exercise; any change held in the clone is dropped
        /// with this view model.
        /// </summary>
        private void Cancel()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }

    /// <summary>
    /// Pairs a display name with the randomization value it selects; the constructor's Single
    /// lookup needs each value to appear exactly once in the option array.
    /// </summary>
    public class AttributeRandomizationOptionViewModel : BindableBase
    {
        public string Name { get; set; }
        public RandomizationType AttRandEnum { get; set; }
    }

    /// <summary>
    /// Pairs a display name with a concept sorting method, looked up the same way by the
    /// constructor.
    /// </summary>
    public class ConceptSortingOptionViewModel : BindableBase
    {
        public string Name { get; set; }
        public CbcConceptSortingMethod SortingEnum { get; set; }
    }

}
