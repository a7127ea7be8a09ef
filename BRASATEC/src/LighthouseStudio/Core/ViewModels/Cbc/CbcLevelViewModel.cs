/*
 * Wraps one conjoint level for binding by copying its friendly label, display text and null-level
 * flag into properties. The constructor also stores the position, the first selection and a
 * selection callback, while UpdateFromLevel refreshes only the three level values and leaves Index
 * and IsSelected untouched.
 */
using System;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcLevelViewModel : CbcDisplayAndFriendlyTextViewModelBase
    {
        private bool _nullLevel;
        public CbcLevelViewModel(LhsConjointLevel level, int index, bool isSelected = false, Action? selectionChangedAction = null)
        {
            FriendlyLabel = level.FriendlyLabel;
            DisplayText = level.DisplayText;
            NullLevel = level.NullLevel;
            Index = index;
            IsSelected = isSelected;
            SelectionChangedAction = selectionChangedAction;
        }

        internal void UpdateFromLevel(LhsConjointLevel level)
        {
            FriendlyLabel = level.FriendlyLabel;
            DisplayText = level.DisplayText;
            NullLevel = level.NullLevel;
        }

        public bool NullLevel
        {
            get => _nullLevel;
            // SetProperty stores the value and raises a change notification only when it differs
            // from the current one.
            set => SetProperty(ref _nullLevel, value);
        }
    }
}
