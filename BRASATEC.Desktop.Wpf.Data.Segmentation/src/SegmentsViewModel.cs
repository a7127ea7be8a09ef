/*
 * Tree node for a three-state checkbox hierarchy; each node holds a name, an optional parent and
 * child nodes. Setting IsChecked pushes a definite value down to the children and then recomputes
 * the parent from its children, and a per-node reentry flag stops the cascade from looping back.
 * Each IsChecked change marks the node dirty and raises IsDirtyChanged. Clone copies a subtree
 * with new parent links.
 */
namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BRASATEC.Desktop.Wpf.Application;

    public class SegmentsViewModel : ViewModelBase {
        private readonly SegmentsViewModel _parent;
        private bool? _ischecked = false;
        /// <summary>
        /// True while this node is propagating its own change. Assignments made to it by its
        /// children during that time are ignored, so the node updates its parent only once,
        /// afterwards.
        /// </summary>
        private bool _reentrycheck = false;
        private ObservableCollection<SegmentsViewModel> _subcategories = null;

        public string Name { get; set; }

        public bool? IsChecked
        {
            get {
                return this._ischecked;
            }

            set
            {
                if (this._ischecked != value)
                {
                    if (this._reentrycheck)
                    {
                        return;
                    }

                    this._reentrycheck = true;
                    this._ischecked = value;
                    this.UpdateCheckState();
                    this.RaisePropertyChanged(nameof(this.IsChecked));
                    this.IsDirty = true;
                    this._reentrycheck = false;
                }
            }
        }

        public ObservableCollection<SegmentsViewModel> SubCategories
        {
            get
            {
                if (this._subcategories == null)
                {
                    this._subcategories = new ObservableCollection<SegmentsViewModel>();
                }
                return this._subcategories;
            }
        }

        private event EventHandler isdirtychanged;

        public event EventHandler IsDirtyChanged {
            add {
                // The same handler is added only once, so repeated subscriptions do not fire it
                // twice.
                if (this.isdirtychanged == null || !this.isdirtychanged.GetInvocationList().Contains(value))
                {
                    this.isdirtychanged += value;
                }
            }
            remove {
                this.isdirtychanged -= value;
            }
        }

        private bool _isdirty;
        public bool IsDirty {
            get {
                return this._isdirty;
            }
            // Raises IsDirtyChanged on every assignment, even when the value is unchanged.
            private set {
                this._isdirty = value;
                this.isdirtychanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SegmentsViewModel(SegmentsViewModel parent) => this._parent = parent;

        public SegmentsViewModel Clone(SegmentsViewModel parent = null)
        {
            var clone = new SegmentsViewModel(parent)
            {
                Name = this.Name,
                IsChecked = this.IsChecked
            };
            // Blocks the parent recalculation that each copied child would otherwise trigger on
            // this clone while the subtree is rebuilt.
            clone._reentrycheck = true;
            foreach (var item in this.SubCategories)
            {
                clone.SubCategories.Add(item.Clone(clone));
            }
            clone._reentrycheck = false;

            return clone;
        }

        private void UpdateCheckState()
        {
            if (this.SubCategories.Count > 0)
            {
                this.UpdateChildrenCheckState();
            }

            if (this._parent != null)
            {
                // Runs after the children were updated, so the parent sees their new states.
                var parentstate = this._parent.DetermineCheckState();
                this._parent.IsChecked = parentstate;
            }
        }

        private void UpdateChildrenCheckState()
        {
            foreach (var child in this.SubCategories)
            {
                // A null (indeterminate) state is not pushed down, and the children keep their own
                // values.
                if (this.IsChecked.HasValue)
                {
                    child.IsChecked = this.IsChecked;
                }
            }
        }

        /// <summary>
        /// Example: children true, true, false give null, and all true give true. A node with no
        /// children returns true, and any null child makes the result null.
        /// </summary>
        private bool? DetermineCheckState()
        {
            if (this.SubCategories.Count(x => x.IsChecked.GetValueOrDefault()) == this.SubCategories.Count)
            {
                return true;
            }
            else if (this.SubCategories.Count(x => x.IsChecked == false) == this.SubCategories.Count)
            {
                return false;
            }

            return null;
        }
    }
}
