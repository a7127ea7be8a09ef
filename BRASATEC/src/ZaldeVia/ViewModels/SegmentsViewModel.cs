/*
 * Forms a tree of tri-state check boxes, each node knowing its parent and holding its children in
 * SubCategories. Setting a node's IsChecked pushes a true or false value down to all of its
 * children. The node then makes its parent recompute its state from its children: all true gives
 * true, all false gives false, and a mix gives null. The reentrycheck flag stops the parent's own
 * setter from undoing its value while the change is still being pushed down to its children. Every
 * real change marks the node dirty and raises IsDirtyChanged.
 */
namespace BRASATEC.ZaldeVia.ViewModels;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Defines a view model for the segment list with check boxed
/// </summary>
public class SegmentsViewModel : ViewModelBase {
    private readonly SegmentsViewModel parent;
    /// <summary>
    /// Set while a node's own setter runs, and by Clone while it adds children.
    /// </summary>
    private bool reentrycheck;
    private ObservableCollection<SegmentsViewModel> subcategories;
    private bool isdirty;

    public string Name { get; set; }

    public bool? IsChecked {
        get => ischecked;
        set {
            if(ischecked != value) {
                // Example: a parent set to true updates its first child, which asks the parent to
                // recompute. Its children are now mixed, giving null, and this return keeps the
                // parent's true.
                if(this.reentrycheck) {
                    return;
                }

                this.reentrycheck = true;

                this.ischecked = value;
                UpdateCheckState();

                this.RaisePropertyChanged("IsChecked");
                // Nodes changed by propagation from a parent or a child are marked dirty as well,
                // not only the node the user clicked.
                IsDirty = true;

                this.reentrycheck = false;
            }
        }
    }

    public ObservableCollection<SegmentsViewModel> SubCategories {
        get {
            if(subcategories == null) {
                subcategories = new ObservableCollection<SegmentsViewModel>();
            }
            return subcategories;
        }
    }

    /// <summary>
    /// Raised on every assignment to IsDirty, even when the value was already true.
    /// </summary>
    public event EventHandler IsDirtyChanged;
    public bool IsDirty {
        get => isdirty;
        private set {
            isdirty = value;
            if(IsDirtyChanged != null) {
                IsDirtyChanged(this, EventArgs.Empty);
            }
        }
    }

    private bool? ischecked = false;

    public SegmentsViewModel(SegmentsViewModel parent) {
        this.parent = parent;
    }

    private void UpdateCheckState() {
        // Children are updated before the parent recomputes, so the parent counts this node's new
        // subtree.
        if(SubCategories.Count > 0) {
            UpdateChildrenCheckState();
        }

        if(this.parent != null) {
            var newValue = this.parent.DetermineCheckState();
            parent.IsChecked = newValue;
        }
    }

    private void UpdateChildrenCheckState() {
        foreach(SegmentsViewModel vm in SubCategories) {
            // A null value is never pushed down, so the children keep their own states.
            if(IsChecked.HasValue) {
                vm.IsChecked = IsChecked.Value;
            }
        }
    }

    private bool? DetermineCheckState() {
        // With no subcategories both counts are 0, so this returns true.
        if(SubCategories.Count(x => x.IsChecked == true) == SubCategories.Count) {
            return true;
        }

        if(SubCategories.Count(x => x.IsChecked == false) == SubCategories.Count) {
            return false;
        }

        return null;
    }

    public SegmentsViewModel Clone(SegmentsViewModel parent = null) {
        // Setting IsChecked here runs UpdateCheckState before any children are added, and a
        // non-false value marks this clone dirty. The children's clones do not recompute this
        // clone while they are added.
        var clone = new SegmentsViewModel(parent) { Name = this.Name, IsChecked = this.IsChecked, };
        clone.reentrycheck = true;
        foreach (var vm in this.SubCategories) {
            clone.SubCategories.Add(vm.Clone(clone));
        }
        // Cleared so that later changes to the clone propagate through its tree as usual.
        clone.reentrycheck = false;

        return clone;
    }
}
