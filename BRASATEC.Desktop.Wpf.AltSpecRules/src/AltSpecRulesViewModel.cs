/*
 * Holds the editable state of alternative-specific rules and turns it back into rule info. Create
 * fills the rule list from stored rules. CreateRule builds, per rule, a row for each level of the
 * primary attribute and, per level, a check box entry for each other selectable attribute. ToModel
 * writes the list back. Adding, deleting or toggling an entry goes through Changed, which sets
 * IsDirty, refreshes the primary attribute choices and calls the optional dirty callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.Wpf.AltSpecRules
{
    /// <summary>
    /// Edits alternative-specific rules: for a primary attribute, which other attributes apply at
    /// each of its levels. Attributes and levels are numbered from 1, as in the rule info.
    /// </summary>
    public class AltSpecRulesViewModel : BindableBase
    {
        private readonly IAttributeTable _attributes;
        private readonly Action _dirtyAction;
        /// <summary>
        /// Holds 0-based table indices, unlike the 1-based attribute numbers used everywhere else.
        /// </summary>
        private readonly HashSet<int> _excludedAttributes;
        private bool _isDirty;

        private AltSpecRulesViewModel(object owner, IAttributeTable attributes, IDialogService dialogService,
            Action dirtyAction, IEnumerable<int> excludedAttributes)
        {
            Owner = owner;
            _attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            DialogService = dialogService;
            _dirtyAction = dirtyAction;
            _excludedAttributes = new HashSet<int>(excludedAttributes ?? Enumerable.Empty<int>());
            // The can-execute test rejects a null parameter, the value a command source sends when
            // no primary attribute is picked.
            AddRuleCommand = new DelegateCommand<int?>(a => AddRule(a.Value), a => a.HasValue && CanAddRule(a.Value));
            DeleteRuleCommand = new DelegateCommand<AltSpecRuleViewModel>(DeleteRule, r => r != null);
        }

        /// <summary>
        /// Builds the editor from existing rules. Excluded attributes (0-based indices into the
        /// attribute table) are offered neither as primary nor as conditional attributes.
        /// </summary>
        public static AltSpecRulesViewModel Create(object owner, IAlternativeSpecificRuleInfo rules, IAttributeTable attributes,
            IDialogService dialogService, Action dirtyAction = null, IEnumerable<int> excludedAttributes = null)
        {
            var viewModel = new AltSpecRulesViewModel(owner, attributes, dialogService, dirtyAction, excludedAttributes);
            foreach (var rule in rules ?? Enumerable.Empty<AlternativeSpecificRule>())
            {
                // Stored rules whose primary attribute lies outside 1 to the table's count are
                // dropped; excluded or repeated primaries are not checked here.
                if (rule.PrimaryAttribute >= 1 && rule.PrimaryAttribute <= attributes.Count)
                {
                    // Built directly rather than through AddRule, so loading bypasses CanAddRule
                    // and Changed.
                    viewModel.AltSpecRules.Add(viewModel.CreateRule(rule.PrimaryAttribute, rule.ConditionalAttsByLevel));
                }
            }
            // Set on the field so the loaded state counts as unchanged without raising a property
            // change.
            viewModel._isDirty = false;
            return viewModel;
        }

        public object Owner { get; }

        public IDialogService DialogService { get; }

        public ObservableCollection<AltSpecRuleViewModel> AltSpecRules { get; } = new ObservableCollection<AltSpecRuleViewModel>();

        public DelegateCommand<int?> AddRuleCommand { get; }

        public DelegateCommand<AltSpecRuleViewModel> DeleteRuleCommand { get; }

        /// <summary>
        /// True once any rule has been added, removed or changed.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { SetProperty(ref _isDirty, value); }
        }

        /// <summary>
        /// The attributes that may still become the primary attribute of a rule (1-based).
        /// </summary>
        public IEnumerable<AltSpecAttributeViewModel> AvailablePrimaryAttributes =>
            SelectableAttributes().Where(a => AltSpecRules.All(r => r.PrimaryAttribute != a.Attribute));

        /// <summary>
        /// Example: with three attributes and excluded index 1, the selectable numbers are 1 and 3,
        /// so CanAddRule(2) is false, and CanAddRule(1) turns false once a rule for 1 exists.
        /// </summary>
        public bool CanAddRule(int primaryAttribute)
        {
            return SelectableAttributes().Any(a => a.Attribute == primaryAttribute)
                && AltSpecRules.All(r => r.PrimaryAttribute != primaryAttribute);
        }

        public AltSpecRuleViewModel AddRule(int primaryAttribute)
        {
            // Throws for a number that is out of range, excluded or already the primary of a rule.
            if (!CanAddRule(primaryAttribute))
            {
                throw new ArgumentOutOfRangeException(nameof(primaryAttribute));
            }

            // A new rule starts with every check box clear.
            var rule = CreateRule(primaryAttribute, new SortedDictionary<int, SortedSet<int>>());
            AltSpecRules.Add(rule);
            Changed();
            return rule;
        }

        public void DeleteRule(AltSpecRuleViewModel rule)
        {
            // Remove returns false for a rule not in the list, so no change is reported then.
            if (AltSpecRules.Remove(rule))
            {
                Changed();
            }
        }

        /// <summary>
        /// Replaces the contents of the given rule info with the rules as edited.
        /// </summary>
        public void ToModel(IAlternativeSpecificRuleInfo ruleInfo)
        {
            // Rules are written in the order of the list.
            ruleInfo.Clear();
            foreach (var rule in AltSpecRules)
            {
                ruleInfo.Add(rule.ToRule());
            }
        }

        internal void Changed()
        {
            IsDirty = true;
            // AvailablePrimaryAttributes is computed, not stored, so bindings learn of its new
            // contents only through this notification.
            RaisePropertyChanged(nameof(AvailablePrimaryAttributes));
            _dirtyAction?.Invoke();
        }

        private IEnumerable<AltSpecAttributeViewModel> SelectableAttributes()
        {
            // Pairs each attribute with its 0-based index before filtering, so excluded indices
            // match table positions; the result is renumbered from 1. Each call returns new
            // AltSpecAttributeViewModel instances.
            return _attributes
                .Select((attribute, index) => new { attribute, index })
                .Where(a => !_excludedAttributes.Contains(a.index))
                .Select(a => new AltSpecAttributeViewModel(a.index + 1, a.attribute.Label));
        }

        private AltSpecRuleViewModel CreateRule(int primaryAttribute, SortedDictionary<int, SortedSet<int>> conditionalAttsByLevel)
        {
            // primaryAttribute is 1-based, hence the minus one; each level of the primary becomes
            // one row.
            var primary = _attributes[primaryAttribute - 1];
            // Listed once so each level gets entries for the same attributes; the primary never
            // conditions its own levels.
            var conditional = SelectableAttributes().Where(a => a.Attribute != primaryAttribute).ToList();
            var levels = primary.Select((level, index) =>
            {
                SortedSet<int> selected;
                // Levels are looked up by 1-based number; a level with no stored entry starts with
                // nothing checked. Stored levels beyond the primary's level count, and stored
                // attributes that are excluded or are the primary, get no entry and are not
                // written back by ToModel.
                if (!conditionalAttsByLevel.TryGetValue(index + 1, out selected))
                {
                    selected = new SortedSet<int>();
                }
                // Entries take the stored selection through the constructor, not the IsSelected
                // setter, so loading does not mark the editor changed.
                return new AltSpecLevelViewModel(index + 1, level.Label,
                    conditional.Select(a => new AltSpecConditionalAttributeViewModel(this, a.Attribute, a.Label, selected.Contains(a.Attribute))));
            });
            return new AltSpecRuleViewModel(primaryAttribute, primary.Label, levels);
        }
    }

    public class AltSpecAttributeViewModel
    {
        public AltSpecAttributeViewModel(int attribute, string label)
        {
            Attribute = attribute;
            Label = label;
        }

        public int Attribute { get; }

        public string Label { get; }
    }

    /// <summary>
    /// The rule of one primary attribute: a row per level of it.
    /// </summary>
    public class AltSpecRuleViewModel : BindableBase
    {
        public AltSpecRuleViewModel(int primaryAttribute, string label, IEnumerable<AltSpecLevelViewModel> levels)
        {
            PrimaryAttribute = primaryAttribute;
            Label = label;
            // Copying into the collection runs the deferred level projection from CreateRule once.
            Levels = new ObservableCollection<AltSpecLevelViewModel>(levels);
        }

        public int PrimaryAttribute { get; }

        public string Label { get; }

        public ObservableCollection<AltSpecLevelViewModel> Levels { get; }

        public AlternativeSpecificRule ToRule()
        {
            var rule = new AlternativeSpecificRule { PrimaryAttribute = PrimaryAttribute };
            foreach (var level in Levels)
            {
                // Every level gets an entry, empty when nothing is checked. Example: a primary
                // with three levels and attribute 4 checked at level 2 gives level 1 an empty set,
                // level 2 the set {4} and level 3 an empty set.
                rule.ConditionalAttsByLevel[level.Level] = new SortedSet<int>(
                    level.ConditionalAttributes.Where(a => a.IsSelected).Select(a => a.Attribute));
            }
            return rule;
        }
    }

    /// <summary>
    /// One level of a primary attribute and the attributes that apply when it is shown.
    /// </summary>
    public class AltSpecLevelViewModel : BindableBase
    {
        public AltSpecLevelViewModel(int level, string label,
            IEnumerable<AltSpecConditionalAttributeViewModel> conditionalAttributes)
        {
            Level = level;
            Label = label;
            ConditionalAttributes = new ObservableCollection<AltSpecConditionalAttributeViewModel>(conditionalAttributes);
        }

        public int Level { get; }

        public string Label { get; }

        public ObservableCollection<AltSpecConditionalAttributeViewModel> ConditionalAttributes { get; }
    }

    public class AltSpecConditionalAttributeViewModel : BindableBase
    {
        /// <summary>
        /// The editor whose Changed method each real change of IsSelected calls.
        /// </summary>
        private readonly AltSpecRulesViewModel _owner;
        private bool _isSelected;

        public AltSpecConditionalAttributeViewModel(AltSpecRulesViewModel owner, int attribute, string label, bool isSelected)
        {
            _owner = owner;
            Attribute = attribute;
            Label = label;
            _isSelected = isSelected;
        }

        public int Attribute { get; }

        public string Label { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // SetProperty reports true only when the value differs, so setting the same value
                // again leaves IsDirty untouched.
                if (SetProperty(ref _isSelected, value))
                {
                    _owner.Changed();
                }
            }
        }
    }
}
