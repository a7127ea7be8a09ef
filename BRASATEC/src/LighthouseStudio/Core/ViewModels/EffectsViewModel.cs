/*
 * Builds a square check grid from a list of attribute labels and a set of (column, row) index
 * pairs. It lets the user tick cells and turns the ticked cells back into pairs when Save runs.
 * Diagonal cells stand for main effects and cells below the diagonal for two-way interactions,
 * while cells above the diagonal hold null. SaveAndClose must rebuild the pairs with
 * ReadAndPopulateEffects before calling Verify, because Verify reads only the pair set and never
 * the grid.
 */
namespace LighthouseStudio.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Prism.Commands;
    using Prism.Mvvm;

    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    using BRASATEC.ZaldeVia.Classes; // tuple type.

    public class EffectsViewModel : BindableBase
    {
        private string _helpContextId;
        private IList<string> _attributeLabels;
        private ConjointEffects _effects;
        private string _uiText;

        /// <summary>
        /// VerifyData throws when attributeLabels is empty; it runs after the grid is built, which
        /// for zero labels is just an empty collection.
        /// </summary>
        public EffectsViewModel(string helpId, IList<string> attributeLabels, ConjointEffects effects)
        {
            _helpContextId = helpId;
            _attributeLabels = attributeLabels;
            _effects = effects;

            _gridData = PopulateEffectData(_attributeLabels, _effects);

            _uiText = ""
                    + "Specify main effects by putting checks down the diagonal of the grid below.  "
                    + "Checks off the diagonal specify two-way interaction effects.";
            VerifyData();

            SaveAndCloseCommand = new DelegateCommand(SaveAndClose, CanSaveAndClose);
        }


        #region GridData


        /// <summary>
        /// Indicates whether main effects have been checked: 
        /// -1 null, future need
        ///  0 off,
        ///  1 on.
        /// </summary>
        public class EffectRow
        {
            public string Attribute { get; set; }
            /// <summary>
            /// One entry per attribute column: true or false for cells on or below the diagonal and
            /// null for every cell above it, so the row for index 1 of 3 labels has one null at the
            /// end.
            /// </summary>
            public bool?[] Effects { get; set; }
        }


        ObservableCollection<EffectRow> _gridData;
        private ObservableCollection<EffectRow> PopulateEffectData(IList<string> attLabels, ConjointEffects effects)
        {
            ObservableCollection<EffectRow> gridData = new ObservableCollection<EffectRow>();

            int att = attLabels.Count;
            for (int attIndex = 0; attIndex < att; attIndex++)
            {
                var row = new EffectRow();
                row.Effects = new bool?[att];

                row.Attribute = attLabels[attIndex];

                // No effects loaded from the config file
                if (effects.Count == 0)
                {
                    // With no pairs supplied, every diagonal cell starts checked so all main
                    // effects are on, cells to its left start unchecked, and cells to its right
                    // are null; for 3 labels, row 1 becomes [false, true, null].
                    for (int x = 0; x < att; x++)
                    {
                        if (x < attIndex)
                            row.Effects[x] = false;
                        else if (x > attIndex)
                            row.Effects[x] = null;
                        else
                            row.Effects[x] = true;
                    }
                }
                else
                {
                    // Collects the column indexes of pairs whose second value is this row; for
                    // pairs {(0,0),(1,1),(0,2)}, row 2 gets [0].
                    List<int> rowEffects = effects
                        .Where(x => x.Item2 == attIndex)
                        .Select(x => x.Item1).ToList();

                    for (int eff = 0; eff < att; eff++)
                    {
                        // Only columns up to the row index can be checked, so a supplied pair
                        // whose column exceeds its row is never shown and is dropped on the next
                        // save; in the example above, row 2 becomes [true, false, false].
                        if (eff <= attIndex)
                        {
                            if (rowEffects.Contains(eff))
                                row.Effects[eff] = true;
                            else
                                row.Effects[eff] = false;
                        }
                        else
                            row.Effects[eff] = null;
                    }
                }

                gridData.Add(row);
            }
            return gridData;
        }
        public ObservableCollection<EffectRow> EffectsGridData
        {
            get
            {
                return _gridData;
            }
            set
            {
                if (value != _gridData)
                {
                    _gridData = value;
                    this.RaisePropertyChanged(nameof(EffectsGridData));
                }
            }
        }


        #endregion // GridData


        #region Properties


        public IList<string> AttributeLabels
        {
            get { return _attributeLabels; }
        }


        /// <summary>
        /// Holds the pairs passed in until Save runs. ReadAndPopulateEffects then replaces the
        /// field directly, so no change notification is raised for that replacement, even when
        /// Verify then fails.
        /// </summary>
        public ConjointEffects Effects
        {
            get
            {
                return _effects;
            }
            set
            {
                if (value != _effects)
                {
                    _effects = value;
                    this.RaisePropertyChanged(nameof(Effects));
                }
            }
        }


        public string UIText
        {
            get
            {
                return _uiText;
            }
        }


        /// <summary>
        /// Minimum width of label column = 390.
        /// 
        /// Minimum width of data grid = # atts * 34 + 68 pixels.
        /// </summary>
        public int InstructionsWidth
        {
            get
            {
                int minLabelWidth = 390;
                // For 5 labels the grid needs 5 * 34 + 120 = 290, so 390 is returned; from 8
                // labels on (8 * 34 + 120 = 392), the grid width wins.
                int gridWidth = _attributeLabels.Count * 34 + 68 + 52; // 68 (minimum width of grid) + 52 avoids horizontal scroll bar.

                if (minLabelWidth > gridWidth)
                    return minLabelWidth;
                else
                    return gridWidth;
            }
        }


        public String HelpContextId
        {
            get { return _helpContextId; }
        }


        #endregion // Properties


        #region Commands

        public DelegateCommand SaveAndCloseCommand { get; private set; }
        /// <summary>
        /// When verification fails the dialog stays open, but the pair set has already been rebuilt
        /// from the grid by then.
        /// </summary>
        private void SaveAndClose()
        {
            ReadAndPopulateEffects();
            if (!Verify())
                return;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private void ReadAndPopulateEffects()
        {
            // Starts from an empty set and adds (column, row) for each checked cell, the same
            // order PopulateEffectData reads; null cells above the diagonal fail the null test and
            // are skipped.
            _effects = new ConjointEffects();

            _ = _gridData;
            for (int i = 0; i < _gridData.Count; i++)
            {
                var row = _gridData[i];
                var rowEffects = row.Effects;
                for (int j = 0; j < _attributeLabels.Count; j++)
                {
                    if (rowEffects[j] != null && (bool)rowEffects[j])
                    {
                        _effects.Add((j, i));
                    }
                }
            }
        }

        /// <summary>
        /// Called by the command to decide whether Save is enabled; Save itself rebuilds and
        /// verifies the effects when it runs.
        /// </summary>
        protected bool CanSaveAndClose()
        {
            return true;
        }


        #endregion // Commands


        #region Verification


        private void VerifyData()
        {
            if (_attributeLabels.Count == 0)
            {
                throw new Exception("Must have attributes to use this view.");
            }
        }
        /// <summary>
        /// Shows a message and returns false at the first problem found: either no checked diagonal
        /// cell at all, or a pair whose column or row attribute lacks its own diagonal check.
        /// </summary>
        public bool Verify()
        {
            var mainEffectAttribsSpecified = new bool[_attributeLabels.Count];

            bool mainEffectFound = false;
            // This first pass records which attributes have a main effect, so the second pass can
            // test every pair against the full set.
            foreach (var (att1Index, att2Index) in _effects)
            {
                // main effect
                if (att1Index == att2Index)
                {
                    mainEffectFound = true;
                    mainEffectAttribsSpecified[att1Index] = true;
                }
            }

            if (mainEffectFound == false)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "At least one main effect must be checked.  (Main effects are those on the diagonal.)",
                    "Lighthouse Studio");
                return false;
            }

            // Main effects pass trivially because both indexes name the same checked attribute;
            // for {(0,0),(0,2)}, the pair (0,2) fails because attribute 2 has no diagonal check.
            foreach (var (att1Index, att2Index) in _effects)
            {
                if ((mainEffectAttribsSpecified[att1Index] == false) || (mainEffectAttribsSpecified[att2Index] == false))
                {
                    string att1Label = _attributeLabels[att1Index];
                    string att2Label = _attributeLabels[att2Index];

                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        $"An interaction was specified (Attribute {att1Label} and Attribute {att2Label}) "
                            + "without specifying main effects for both attributes.  (Main effects are those "
                            + "on the diagonal.)  Please correct this problem to continue.",
                        "Lighthouse Studio");
                    return false;
                }
            }
            return true;
        }


        #endregion // Verification
    }
}
