/*
 * Models a tree of checkable items for a three-state checkbox tree, in an object-valued form and a
 * typed form with the same logic. Setting IsChecked on a node pushes a definite value down to
 * every descendant. It then recomputes each ancestor from its siblings, so a parent reads true,
 * false, or null for a mix. IsEnabled cascades down the whole subtree, and disabled nodes ignore
 * IsChecked assignments. Each change raises PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRASATEC.Shared.TreeNodes
{
    /*
        # Usage: Binding to list of CheckTreeNodes in WPF

        ```XML
        <TreeView ItemsSource="{Binding DisplayList}">
            <TreeView.ItemTemplate>
                <HierarchicalDataTemplate ItemsSource="{Binding Children}">
                <StackPanel Orientation="Horizontal">
                    <CheckBox IsChecked="{Binding IsChecked}" IsThreeState="False"
                                Focusable="False" VerticalAlignment="Center" />
                    <TextBlock Text="{Binding Value}" />
                </StackPanel>
                </HierarchicalDataTemplate>
            </TreeView.ItemTemplate>
        </TreeView>
        ```
    */
    public class CheckTreeNode : INotifyPropertyChanged
    {
        /// <summary>
        /// The _initializing flag stops the IsChecked setter from propagating during construction,
        /// when Parent is still null and Children is empty. IsEnabled is assigned first, so a node
        /// created with isEnabled false skips the IsChecked assignment and starts with IsChecked
        /// null rather than false.
        /// </summary>
        public CheckTreeNode(object value, bool isChecked = false, bool isEnabled = true)
        {
            _initializing = true;
            Value = value;
            IsEnabled = isEnabled;
            IsChecked = isChecked;
            _initializing = false;
        }

        public object Value { get; }
        public CheckTreeNode Parent { get; private set; }

        /// <summary>
        /// Each read wraps the live child list in a new read-only view, so callers can only change
        /// children through the methods below.
        /// </summary>
        public ReadOnlyCollection<CheckTreeNode> Children => _children.AsReadOnly();
        public CheckTreeNode this[int i] => _children[i];

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                // Children is never null, so this only checks for any child. The assignment
                // recurses, so the whole subtree gets the flag and each node raises its own
                // notification.
                if (Children?.Any() ?? false)
                {
                    foreach (var child in Children) child.IsEnabled = _isEnabled;
                }
                RaisePropertyChanged();
            }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Equal values are ignored, which ends the back-and-forth recursion between a node
                // and its parent once states settle. A disabled node ignores every assignment.
                if (value != _isChecked && IsEnabled)
                {
                    _isChecked = value;
                    if (!_initializing)
                    {
                        // Only true or false is pushed down, so a null coming from the parent
                        // recomputation below leaves the children's own states alone.
                        if ((Children?.Any() ?? false) && _isChecked.HasValue)
                        {
                            foreach (var child in Children) child.IsChecked = _isChecked;
                        }

                        // Only enabled siblings count here, and null siblings count as neither
                        // checked nor unchecked. For example, siblings true, true, false give 2
                        // and 1, so the parent becomes null. Siblings true, true give 2 and 0, so
                        // it becomes true. With no checked sibling it becomes false. At the root
                        // both counts are 0 because Parent is null.
                        var checkedCount = (Parent?.Children.Where(c => c.IsEnabled && c.IsChecked == true)
                                             .Count()).GetValueOrDefault();
                        var uncheckedCount = (Parent?.Children.Where(c => c.IsEnabled && c.IsChecked == false)
                                               .Count()).GetValueOrDefault();

                        // The first two branches only run when a parent exists, since a nonzero
                        // count needs one. Each assignment re-enters the parent's setter, so the
                        // result climbs to the root.
                        if (uncheckedCount > 0 && checkedCount > 0)
                        {
                            Parent.IsChecked = null;
                        }
                        else if (checkedCount > 0)
                        {
                            Parent.IsChecked = true;
                        }
                        else if (Parent != null)
                        {
                            Parent.IsChecked = false;
                        }
                    }
                    RaisePropertyChanged();
                }
            }
        }

        public CheckTreeNode AddChild(object value, bool? isEnabled = null)
        {
            // The child starts unchecked whatever this node's state. It inherits this node's
            // enabled flag unless one is given. Adding a child does not recompute this node's
            // IsChecked.
            var n = new CheckTreeNode(value, isChecked: false, isEnabled ?? _isEnabled) { Parent = this };
            _children.Add(n);
            return n;
        }
        public IEnumerable<CheckTreeNode> AddChildren(params object[] values)
        {
            var l = new List<CheckTreeNode>(values.Length);

            // Children are added eagerly and in order, and the created nodes are returned in that
            // order.
            foreach (var x in values) l.Add(AddChild(x));

            return l;
        }
        public bool RemoveChild(CheckTreeNode node) => _children.Remove(node);
        public void RemoveAllChildren() => _children.Clear();

        /// <summary>
        /// Yields values depth-first and lazily, each node before its descendants.
        /// </summary>
        public IEnumerable<object> Flatten() => new[] {Value}.Concat(_children.SelectMany(x => x.Flatten()));

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Readonly, but the constructor may still write it. After construction it stays false.
        /// </summary>
        private readonly bool _initializing;

        private bool? _isChecked;
        private bool _isEnabled;

        private readonly List<CheckTreeNode> _children = new List<CheckTreeNode>();
    }


    /*
        # Usage: Binding to list of CheckTreeNodes in WPF

        ```XML
        <TreeView ItemsSource="{Binding DisplayList}">
            <TreeView.ItemTemplate>
                <HierarchicalDataTemplate ItemsSource="{Binding Children}">
                <StackPanel Orientation="Horizontal">
                    <CheckBox IsChecked="{Binding IsChecked}" IsThreeState="False"
                                Focusable="False" VerticalAlignment="Center" />
                    <TextBlock Text="{Binding Value}" />
                </StackPanel>
                </HierarchicalDataTemplate>
            </TreeView.ItemTemplate>
        </TreeView>
        ```
    */
    public class CheckTreeNode<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Built like the object-valued node, with propagation switched off while the constructor
        /// runs.
        /// </summary>
        public CheckTreeNode(T value, bool isChecked = false, bool isEnabled = true)
        {
            _initializing = true;
            Value = value;
            IsEnabled = isEnabled;
            IsChecked = isChecked;
            _initializing = false;
        }

        public T Value { get; }
        public CheckTreeNode<T> Parent { get; private set; }

        public ReadOnlyCollection<CheckTreeNode<T>> Children => _children.AsReadOnly();
        public CheckTreeNode<T> this[int i] => _children[i];

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                if (Children?.Any() ?? false)
                {
                    foreach (var child in Children) child.IsEnabled = _isEnabled;
                }
                RaisePropertyChanged();
            }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value != _isChecked && IsEnabled)
                {
                    _isChecked = value;
                    if (!_initializing)
                    {
                        if ((Children?.Any() ?? false) && _isChecked.HasValue)
                        {
                            foreach (var child in Children) child.IsChecked = _isChecked;
                        }

                        // Unlike the object-valued node, disabled siblings count here too. So a
                        // disabled unchecked sibling can still make an enabled parent null or
                        // false.
                        var checkedCount = (Parent?.Children.Where(c => c.IsChecked == true)
                                             .Count()).GetValueOrDefault();
                        var uncheckedCount = (Parent?.Children.Where(c => c.IsChecked == false)
                                               .Count()).GetValueOrDefault();

                        if (uncheckedCount > 0 && checkedCount > 0)
                        {
                            Parent.IsChecked = null;
                        }
                        else if (checkedCount > 0)
                        {
                            Parent.IsChecked = true;
                        }
                        else if (Parent != null)
                        {
                            Parent.IsChecked = false;
                        }
                    }
                    RaisePropertyChanged();
                }
            }
        }

        public CheckTreeNode<T> AddChild(T value, bool? isEnabled = null)
        {
            var n = new CheckTreeNode<T>(value, isChecked: false, isEnabled ?? _isEnabled) { Parent = this };
            _children.Add(n);
            return n;
        }
        public IEnumerable<CheckTreeNode<T>> AddChildren(params T[] values)
        {
            var l = new List<CheckTreeNode<T>>(values.Length);

            foreach (var x in values) l.Add(AddChild(x));

            return l;
        }
        public bool RemoveChild(CheckTreeNode<T> node) => _children.Remove(node);
        public void RemoveAllChildren() => _children.Clear();

        public IEnumerable<T> Flatten() => new[] {Value}.Concat(_children.SelectMany(x => x.Flatten()));

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        private readonly bool _initializing;

        private bool? _isChecked;
        private bool _isEnabled;

        private readonly List<CheckTreeNode<T>> _children = new List<CheckTreeNode<T>>();
    }
}
