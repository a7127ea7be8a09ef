/*
 * Backs the ACA attributes tab. It pairs an attribute list view model with a level list view model
 * and keeps the level list on the active attribute through ActiveAttributeChangedEvent. It opens
 * the prohibitions editor on a cloned attribute manager and copies the edits back only when the
 * dialog is accepted. It shows and writes the a-priori ranking of the selected attributes through
 * a combo box index. A validation request from the attribute list is passed on as
 * RedoAttributeBasedValidation for the owning settings view model to act on and reset.
 */
using LighthouseStudio.Core.ViewModels.Shared;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace LighthouseStudio.Core.ViewModels.Aca
{
    /// <summary>
    /// Also serves as the configuration object handed to ProhibitionsForm, through the
    /// IProhibitionsUIConfiguration members below.
    /// </summary>
    public class AcaAttributesViewModel : BindableBase, IProhibitionsUIConfiguration
    {
        #region Private Class Fields

        private ILighthouseProject _lighthouseProject;
        private AcaExercise _exercise;
        /// <summary>
        /// Not read or written anywhere in this class; the active attribute is tracked by
        /// AttributeListManagerVM.ActiveAttributeIndex.
        /// </summary>
        private int? _activeAttribute;

        #endregion Private Class Fields

        #region Public Properties

        public IEventAggregator EventAggregator
        { get; private set; }

        public ManageAttributeListUserControlViewModel AttributeListManagerVM { get; set; }
        public ManageLevelListUserControlViewModel LevelListManagerVM { get; set; }

        public bool RedoAttributeBasedValidation { get; set; }

        /// <summary>
        /// Re-evaluates its can-execute state whenever AttributeListManagerVM.ActiveAttributeIndex
        /// changes, through the ObservesProperty call in the constructor.
        /// </summary>
        public DelegateCommand UpdateLevelFromAttributeCommand;

        #endregion // public Properties

        #region Initialization

        /// <summary>
        /// Order matters here: the level list needs the attribute list's initial active index, and
        /// RefreshRank must run after both AttributeListManagerVM and LevelRanking exist. A null
        /// eventAggregator skips the subscriptions, so the level list and ranking then no longer
        /// follow attribute changes.
        /// </summary>
        public AcaAttributesViewModel(ILighthouseProject lighthouseProject, AcaExercise exercise, EventAggregator eventAggregator)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = exercise;
            EventAggregator = eventAggregator;

            //Attribute List
            AttributeListManagerVM = new ManageAttributeListUserControlViewModel(_lighthouseProject, _exercise, eventAggregator);
            AttributeListManagerVM.PropertyChanged += AttributeListManagerVM_PropertyChanged;

            //Level List
            LevelListManagerVM = new ManageLevelListUserControlViewModel(_lighthouseProject, _exercise, eventAggregator, AttributeListManagerVM.ActiveAttributeIndex);

            //Prohititions Command
            ShowProhibitionsCommand = new DelegateCommand(ShowProhibitionsExecute);

            //update levels from attribute command
            UpdateLevelFromAttributeCommand = new DelegateCommand(UpdateLevelsByAttribute);
            UpdateLevelFromAttributeCommand.ObservesProperty(() => AttributeListManagerVM.ActiveAttributeIndex);

            //subscription to event aggregator by active attribute changed
            if (eventAggregator != null)
            {
                // Two separate handlers on the same event: the first moves the level list to the
                // new active attribute, the second recomputes the ranking shown for the new
                // selection.
                eventAggregator.GetEvent<ActiveAttributeChangedEvent>().Subscribe(
                    () => { UpdateLevelsByAttribute(); });
                eventAggregator.GetEvent<ActiveAttributeChangedEvent>().Subscribe(
                    () => { UpdateRankingByAttribute(); });
            }

            //ranking
            LevelRanking = new ObservableCollection<RankOrderForComboBox>()
            {
                new RankOrderForComboBox(AttributeRankOrder.None),
                new RankOrderForComboBox(AttributeRankOrder.WorstToBest),
                new RankOrderForComboBox(AttributeRankOrder.BestToWorst)
            };
            RefreshRank();
        }

        #endregion // Initialization

        #region Event Handlers

        /// <summary>
        /// Turns the child's NeedNewListValidation flag into RedoAttributeBasedValidation.
        /// Resetting the child flag to false lets a later true raise a change again.
        /// </summary>
        private void AttributeListManagerVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AttributeListManagerVM.NeedNewListValidation)
                && AttributeListManagerVM.NeedNewListValidation == true)
            {
                RedoAttributeBasedValidation = true;
                RaisePropertyChanged(nameof(RedoAttributeBasedValidation));
                AttributeListManagerVM.NeedNewListValidation = false;
            }
        }


        #endregion Event Handlers

        #region Command methods
        public void UpdateLevelsByAttribute()
        {
            LevelListManagerVM.SetActiveAttribute(AttributeListManagerVM.ActiveAttributeIndex);
        }

        public void UpdateRankingByAttribute()
        {
            RefreshRank();
        }

        public DelegateCommand ShowProhibitionsCommand { get; set; }

        /// <summary>
        /// Returns without opening the form when the exercise lacks the minimum attributes and
        /// levels.
        /// </summary>
        public void ShowProhibitionsExecute()
        {
            bool hasValidSetup = _exercise.VerifyMinimumAttributesAndLevelsBeforeEditing("Prohibitions");
            if (!hasValidSetup)
            {
                return;
            }

            // launch the tester
            ProhibitionsForm prohibitionsForm = new ProhibitionsForm();
            // The form edits a clone, so cancelling the dialog leaves the exercise's attributes
            // and prohibitions unchanged.
            prohibitionsForm.Initialize(_lighthouseProject, _exercise.AttManager.Clone(), this);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(prohibitionsForm) == true)
            {
                //Copy new ProhibitionManager to exercise.AttManager
                _exercise.AttManager.ProhibitionManager = prohibitionsForm.AttributeManager.ProhibitionManager;

                //copy the prohibition manager altered by the tester
                for (int i = 0; i < _exercise.AttManager.Count; i++)
                {
                    _exercise.AttManager[i] = prohibitionsForm.AttributeManager[i];
                }

                // Shows a warning only when alternative-specific attribute rules and prohibitions
                // are both present after the edit.
                if ((_exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0)
                    && (_exercise.AttManager.ProhibitionManager.Count > 0))
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Using prohibitions with an alternative-specific design might fail or result in a poor quality design.  Please run the appropriate design test and review your survey prior to data collection.", "Lighthouse Studio");
            }
        }
        #endregion

        #region IProhibitionsUIConfiguration

        public bool AdvancedTab
        {
            get { return false; }
        }

        public bool AllowProhibitAllLevels
        {
            get { return false; }
        }

        public bool NullLevelsTab
        {
            get { return false; }
        }

        public string ProhibitedPairsTabHelpId
        {
            get { return "aca-prohibitions"; }
        }

        public int MaxConceptsPerTask
        {
            get { return 0; } // 0 = not supported.
        }

        public bool AllowProhibitionsInvalidateDesignFile
        {
            get { return true; }
        }

        #endregion

        public ObservableCollection<RankOrderForComboBox> LevelRanking { get; set; }
        public bool LevelRankingEnabled { get; set; }

        /// <summary>
        /// Items in the ranking combo box. Index is the legacy index of the rank, which is what
        /// SelectedLevelRankingIndex holds.
        /// </summary>
        public class RankOrderForComboBox
        {
            public RankOrderForComboBox(AttributeRankOrder rank)
            {
                Index = rank.AttributeRankOrderToLegacyIndex();
                RankOrder = rank;
                Name = rank.ToDescription();
            }

            public int Index { get; set; }
            public AttributeRankOrder RankOrder { get; set; }
            public string Name { get; set; }
        }

        private int _selectedLevelRankingIndex;
        /// <summary>
        /// A user-driven change writes the ranking to the selected attributes through SetRank. A
        /// change made by RefreshRank is ignored there.
        /// </summary>
        public int SelectedLevelRankingIndex
        {
            get { return _selectedLevelRankingIndex; }
            set
            {
                if (SetProperty(ref _selectedLevelRankingIndex, value))
                {
                    SetRank();
                }
            }
        }

        /// <summary>
        /// Looks up the combo item whose legacy Index equals the selected index and sets its
        /// RankOrder as APrioriRanking on every selected attribute. If no item matches, nothing is
        /// written.
        /// </summary>
        private void SetRank()
        {
            if (_refreshingRank)
                return;

            foreach (var index in AttributeListManagerVM.GetSelectedListItemIndexes())
            {
                var selectedItem = LevelRanking.FirstOrDefault(x => x.Index == _selectedLevelRankingIndex);
                if (selectedItem != null)
                    _exercise.AttManager[index].APrioriRanking = selectedItem.RankOrder;
            }
        }

        /// <summary>
        /// True only while RefreshRank pushes a value into SelectedLevelRankingIndex, so that
        /// displaying a ranking does not write it back to the attributes.
        /// </summary>
        private bool _refreshingRank;

        /// <summary>
        /// Shows the shared ranking of the selected attributes, or None when they differ. For
        /// example, two attributes ranked WorstToBest show WorstToBest, while WorstToBest and
        /// BestToWorst show None. With no selection the combo is disabled and shows None.
        /// </summary>
        private void RefreshRank()
        {
            LevelRankingEnabled = AttributeListManagerVM.GetSelectedListItems().Count > 0;
            RaisePropertyChanged(nameof(LevelRankingEnabled));
            // Set once the first selected attribute has supplied the reference ranking; each later
            // attribute is compared against it.
            var first = false;
            var rank = AttributeRankOrder.None;
            if (_exercise.AttManager.Any())
            {
                foreach (var index in AttributeListManagerVM.GetSelectedListItemIndexes())
                {
                    if (first)
                    {
                        if (rank != _exercise.AttManager[index].APrioriRanking)
                        {
                            rank = AttributeRankOrder.None;
                            break;
                        }
                    }
                    else
                    {
                        rank = _exercise.AttManager[index].APrioriRanking;
                        first = true;
                    }
                }
            }
            _refreshingRank = true;
            SelectedLevelRankingIndex = rank.AttributeRankOrderToLegacyIndex();
            _refreshingRank = false;
            // Raised explicitly because SetProperty raises nothing when the index is unchanged,
            // and the view still has to be refreshed.
            RaisePropertyChanged(nameof(SelectedLevelRankingIndex));
        }
    }
}
