/*
 * Lists the project's coded numeric data variables as checkable segment options and tracks which
 * ones are included. RefreshVariableList rebuilds Segments from the data manager's info. It keeps
 * Integer or Numeric variables whose owner returns value labels, and it hides omitted variables
 * unless they are already included. Each option's IsDirtyChanged handler marks the view model
 * dirty, recomputes the select-all state and rewrites the included list from the current checks,
 * so a later refresh keeps those choices. UpdateOmittedVariables only replaces the stored list, so
 * RefreshVariableList must be called afterwards for Segments to change.
 */
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;


internal class RespondentSegmentSelectionViewModel
    : BindableBase, ISupportDirtyEvents
{
    
    private readonly ILighthouseProject _lighthouseProject;
    private readonly List<string> _includedSegments;
    private readonly List<string> _omittedVariables;


    public RespondentSegmentSelectionViewModel(ILighthouseProject lighthouseProject, IList<string> includedSegments, IEnumerable<string>? omittedVariables)
    {
        Segments = new();
        _lighthouseProject = lighthouseProject;
        // The input is copied so that UpdateIncluded never changes the caller's list. A null input
        // becomes an empty list.
        _includedSegments = (includedSegments?.ToList()) ?? new();
        _omittedVariables = omittedVariables?.ToList() ?? new();
        // Segments must be filled before the select-all state is computed. ClearDirty comes last
        // so the view model starts out clean.
        RefreshVariableList();
        UpdateSelectAllState();
        ClearDirty();
    }


    public void UpdateOmittedVariables(IEnumerable<string> omittedVariables)
    {
        // This does not rebuild Segments.
        _omittedVariables.Clear();
        _omittedVariables.AddRange(omittedVariables);
    }


    public void RefreshVariableList()
    {
        // The existing collection is cleared rather than replaced, so bindings keep the same
        // instance.
        Segments.Clear();
        var dataInfo = _lighthouseProject.DataManager.GetDataInfo();
        foreach (var item in dataInfo)
        {
            if (item.Value.Owner is not null)
            {
                // Selection and labels use item.Key, while the value-label lookup and the omission
                // check use item.Value.Name.
                if (item.Value.DataType is LegacyDataType.Integer or LegacyDataType.Numeric)
                {
                    //is this variable coded?
                    var vl = item.Value.Owner.GetValueLabels(_lighthouseProject, item.Value.Name);
                    if (vl is not null)
                    {
                        var check = _includedSegments?.Contains(item.Key) ?? false;
                        var option = new CheckBoxOption(item.Key, check);
                        // Any check change recomputes _includedSegments, so a later
                        // RefreshVariableList sees the user's current choices and not the
                        // constructor's list.
                        option.IsDirtyChanged += (sender, _) =>
                        {
                            SetDirty();
                            UpdateSelectAllState();
                            RaisePropertyChanged(nameof(Segments));
                            UpdateIncluded();
                        };

                        // An omitted variable still appears when it is included. For example, if
                        // "Q5" is both omitted and included, it is shown checked, so the existing
                        // selection stays visible.
                        if (!_omittedVariables.Contains(item.Value.Name) || check)
                        {
                            Segments.Add(option);
                        }
                    }
                }
            }
        }

        RaisePropertyChanged(nameof(Segments));
    }


    public IEnumerable<string> GetSelectedSegments()
    {
        // This is a deferred query that is evaluated when the caller enumerates it.
        return Segments.Where(s => s.IsChecked).Select(s => s.Label);
    }


    public ObservableCollection<CheckBoxOption> Segments
    {
        get => _segments;
        set => SetProperty(ref _segments, value);
    }
    ObservableCollection<CheckBoxOption> _segments;


    public bool? SelectAllState
    {
        get => _selectAllState;
        set
        {
            if (value is not null)
            {
                if (value == true)
                {
                    foreach (var item in Segments)
                    {
                        item.IsChecked = true;
                    }
                }
                else
                {
                    foreach (var item in Segments)
                    {
                        item.IsChecked = false;
                    }
                }
            }

            // Items change before the field is stored. Each item's handler may already have
            // rewritten _selectAllState through UpdateSelectAllState.
            SetProperty(ref _selectAllState, value);
            RaisePropertyChanged(nameof(Segments));
        }
    }
    bool? _selectAllState;



    #region ISupportDirtyEvents Members


    public event DirtyEventHandler? DirtyChanged;


    public bool IsDirty { get; private set; }


    public void SetDirty()
    {
        IsDirty = true;
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        // This raises the IsDirty change so that bindings to IsDirty update as well.
        RaisePropertyChanged(nameof(IsDirty));
    }


    public void ClearDirty()
    {
        IsDirty = false;
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        RaisePropertyChanged(nameof(IsDirty));
    }


    #endregion



    /// <summary>
    /// Only options present in Segments count. Any included key with no matching option is dropped
    /// the first time any option raises IsDirtyChanged.
    /// </summary>
    private void UpdateIncluded()
    {
        _includedSegments.Clear();
        _includedSegments.AddRange(Segments.Where(s => s.IsChecked).Select(s => s.Label));
    }

    /// <summary>
    /// An empty Segments yields true, because All returns true on an empty sequence.
    /// </summary>
    private void UpdateSelectAllState()
    {
        if (Segments.All(e => e.IsChecked))
        {
            _selectAllState = true;
        }
        else if (Segments.All(e => !e.IsChecked))
        {
            _selectAllState = false;
        }
        else
        {
            _selectAllState = null;
        }

        RaisePropertyChanged(nameof(SelectAllState));
    }
}
