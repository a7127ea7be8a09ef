/*
 * Offers numeric data columns that can serve as a respondent weight, with a first entry meaning no
 * weighting, and tracks which one is chosen. RefreshVariableList replaces WeightVariables with a
 * new collection while keeping the current selection. It then filters the data manager's columns
 * by CLR type, the omission list and the owning question's category. An empty selection becomes
 * the none entry, and GetWeightVariable maps that entry back to null. Changing the selection
 * through the property marks the view model dirty; the constructor and the refresh write the
 * backing field directly, so they do not.
 */
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;


internal class RespondentWeightSelectionViewModel
    : BindableBase, ISupportDirtyEvents
{
    /// <summary>
    /// This sentinel is always the first list entry and stands for no weight variable.
    /// </summary>
    private const string NoneText = "<Do not weight respondents>";


    private readonly ILighthouseProject _lighthouseProject;
    private readonly List<string> _omittedVariables;


    public RespondentWeightSelectionViewModel(ILighthouseProject lighthouseProject, string weightVariable, IEnumerable<string>? omittedVariables)
    {
        _lighthouseProject = lighthouseProject;
        // Writing the field directly bypasses the setter, so construction does not raise a dirty
        // event.
        _selectedWeightVariable = weightVariable;
        _omittedVariables = omittedVariables?.ToList() ?? new();
        RefreshVariableList();
    }


    /// <summary>
    /// Only the stored list is replaced; RefreshVariableList must be called for WeightVariables to
    /// change.
    /// </summary>
    public void UpdateOmittedVariables(IEnumerable<string> omittedVariables)
    {
        _omittedVariables.Clear();
        _omittedVariables.AddRange(omittedVariables);
    }


    public void RefreshVariableList()
    {
        // This must run first, because it resets the list to just the none entry while keeping the
        // chosen name.
        ClearWeightListSaveSelectedWeight();
        // A set collapses duplicates, because the Grid case can add the same column once for each
        // qualifying grid variable.
        HashSet<string> weightVariables = new();

        var dataInfo = _lighthouseProject.DataManager.GetDataInfo();
        foreach (DataColumn column in _lighthouseProject.DataManager.Columns)
        {
            // The current selection stays listed even when it is omitted, so a saved weight choice
            // does not vanish.
            if ((!_omittedVariables.Contains(column.ColumnName)) || (column.ColumnName == SelectedWeightVariable))
            {
                // Only int, long, double or float columns go on to the category checks; for
                // example, a string column is skipped.
                if (column.DataType.IsOneOf(typeof(int), typeof(long), typeof(double), typeof(float)))
                {
#pragma warning disable S1067 // Expressions should not be too complex
                    // A column with no data info entry, or with no owner, is accepted without any
                    // category check.
                    if (dataInfo.TryGetValue(column.ColumnName, out var info) && info.Owner is not null)
                    {
                        switch (info.Owner.Category)
                        {
                            case DataCategory.Numeric:
                            case DataCategory.FreeFormatNumeric:
                            case DataCategory.Ranking:
                            case DataCategory.ConstantSum:
                            case DataCategory.Quota:
                            case DataCategory.SemanticDifferential:
                            case DataCategory.SegmentVariable:
                                weightVariables.Add(column.ColumnName);
                                break;
                            case DataCategory.Select:
                                // This cast assumes that an owner in the Select category is a
                                // SelectQuestion. Only radio or combo inputs, which are single
                                // choice, qualify.
                                var selectQuestion = (ZaldeVia.Classes.SelectQuestion)info.Owner;
                                if (selectQuestion.SelectType is SelectQuestionInputType.RADIO or SelectQuestionInputType.COMBO)
                                {
                                    weightVariables.Add(column.ColumnName);
                                }
                                break;
                            case DataCategory.Grid:
                                var grid = (ZaldeVia.Classes.GridQuestion)info.Owner;
                                // If any grid variable is numeric, constant sum, ranking, or a
                                // radio or combo select, the column named in info.DBInfo is added.
                                for (int i = 0; i < grid.Variables.Count; i++)
                                {
                                    switch (grid.Variables[i].VariableType)
                                    {
                                        case GridVariableInputType.Numeric:
                                        case GridVariableInputType.CONSTANT_SUM:
                                        case GridVariableInputType.Ranking:
                                            weightVariables.Add(info.DBInfo.ColumnName);
                                            break;
                                        case GridVariableInputType.Select:
                                            var selectVariable = (ZaldeVia.Classes.GridVariableSelect)grid.Variables[i];
                                            if (selectVariable.SelectType is SelectQuestionInputType.RADIO or SelectQuestionInputType.COMBO)
                                            {
                                                weightVariables.Add(info.DBInfo.ColumnName);
                                            }
                                            break;
                                    }
                                }
                                break;
                            case DataCategory.FreeFormatComboBox:
                            case DataCategory.FreeFormatRadio:
                            case DataCategory.RespondentIdentifier:
                            case DataCategory.MergedField:
                            case DataCategory.FreeFormatHidden:
                            case DataCategory.LinkVariable:
                            case DataCategory.MergedVariable:
                                // These free-format and identifier categories qualify only when
                                // the legacy data type is Integer or Numeric.
                                switch (info.DataType)
                                {
                                    case LegacyDataType.Integer:
                                    case LegacyDataType.Numeric:
                                        weightVariables.Add(column.ColumnName);
                                        break;
                                }
                                break;
                        }
                    }
                    else
                    {
                        weightVariables.Add(column.ColumnName);
                    }
#pragma warning restore S1067 // Expressions should not be too complex
                }
            }
        }

        // The accepted columns are appended after the none entry.
        WeightVariables.AddRange(weightVariables);
        // For example, constructing with null or "" makes the selection the none entry. A
        // non-empty name is kept even if it is not in the list.
        if (string.IsNullOrEmpty(SelectedWeightVariable))
        {
            _selectedWeightVariable = NoneText;
        }
        RaisePropertyChanged(nameof(WeightVariables));
        RaisePropertyChanged(nameof(SelectedWeightVariable));
    }


    public string? GetWeightVariable()
    {
        // The sentinel is mapped back to null, so callers never see the display text.
        if (SelectedWeightVariable == NoneText)
        {
            return null;
        }
        else
        {
            return SelectedWeightVariable;
        }
    }


    public ObservableCollection<string> WeightVariables
    {
        get => _weightVariables;
        private set => SetProperty(ref _weightVariables, value);
    }
    ObservableCollection<string> _weightVariables;


    public string SelectedWeightVariable
    {
        get => _selectedWeightVariable;
        set
        {
            // SetDirty runs only when SetProperty reports a real change, so re-selecting the same
            // entry does not mark the view model dirty.
            if (SetProperty(ref _selectedWeightVariable, value))
            {
                SetDirty();
            }
        }
    }
    string _selectedWeightVariable;


    #region ISupportDirtyEvents Members


    public event DirtyEventHandler? DirtyChanged;


    public bool IsDirty { get; private set; }


    public void SetDirty()
    {
        IsDirty = true;
        // The event fires on every call, even when the view model is already dirty.
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
    }


    public void ClearDirty()
    {
        IsDirty = false;
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
    }


    #endregion



    /// <summary>
    /// The chosen name is saved and then written back around the list replacement, so the rebuild
    /// does not lose the selection or raise SetDirty.
    /// </summary>
    private void ClearWeightListSaveSelectedWeight()
    {
        var weight = _selectedWeightVariable;
        // The private setter raises a WeightVariables change through SetProperty whenever the new
        // collection is a different instance.
        WeightVariables = [NoneText];
        _selectedWeightVariable = weight;
    }
}
