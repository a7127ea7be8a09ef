// Stand-in for Prism (Prism.Commands.DelegateCommandBase): written from the calls this code base makes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Common part of <see cref="DelegateCommand"/> and <see cref="DelegateCommand{T}"/>: raises
    /// <see cref="CanExecuteChanged"/> on the thread that created the command and re-queries it when an
    /// observed property changes.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext;
        private readonly HashSet<string> _observedPropertiesExpressions = new HashSet<string>();

        protected DelegateCommandBase()
        {
            _synchronizationContext = SynchronizationContext.Current;
        }

        public virtual event EventHandler CanExecuteChanged;

        /// <summary>Tells whether the command is running now; set by commands that run asynchronous work.</summary>
        public bool IsActive { get; set; }

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }

            if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
            {
                _synchronizationContext.Post(_ => handler.Invoke(this, EventArgs.Empty), null);
            }
            else
            {
                handler.Invoke(this, EventArgs.Empty);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);

        /// <summary>
        /// Subscribes to <see cref="INotifyPropertyChanged.PropertyChanged"/> of the object that owns the
        /// property in <paramref name="propertyExpression"/> (and of each object along a member chain), and
        /// raises <see cref="CanExecuteChanged"/> whenever that property changes.
        /// </summary>
        protected internal void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            if (!_observedPropertiesExpressions.Add(propertyExpression.ToString()))
            {
                throw new ArgumentException($"{propertyExpression} is already being observed.", nameof(propertyExpression));
            }

            PropertyObserver.Observe(propertyExpression.Body, RaiseCanExecuteChanged);
        }

        /// <summary>Follows a member chain such as <c>() =&gt; A.B.C</c> and watches every link of it.</summary>
        private static class PropertyObserver
        {
            public static void Observe(Expression body, Action onChanged)
            {
                var chain = new Stack<MemberExpression>();
                var expression = body;
                while (expression is MemberExpression member)
                {
                    chain.Push(member);
                    expression = member.Expression;
                }

                if (chain.Count == 0)
                {
                    throw new NotSupportedException("Operation not supported for the given expression type. Only MemberExpression is supported.");
                }

                var root = expression == null ? null : Expression.Lambda(expression).Compile().DynamicInvoke();
                new Node(chain.ToArray(), 0, onChanged).Attach(root);
            }

            private sealed class Node
            {
                private readonly MemberExpression[] _chain;
                private readonly int _index;
                private readonly Action _onChanged;
                private INotifyPropertyChanged _source;
                private Node _next;

                public Node(MemberExpression[] chain, int index, Action onChanged)
                {
                    _chain = chain;
                    _index = index;
                    _onChanged = onChanged;
                }

                public void Attach(object owner)
                {
                    if (_source != null)
                    {
                        _source.PropertyChanged -= OnPropertyChanged;
                    }

                    _source = owner as INotifyPropertyChanged;
                    if (_source != null)
                    {
                        _source.PropertyChanged += OnPropertyChanged;
                    }

                    if (_index + 1 < _chain.Length)
                    {
                        _next = _next ?? new Node(_chain, _index + 1, _onChanged);
                        _next.Attach(GetValue(owner));
                    }
                }

                private object GetValue(object owner)
                {
                    if (owner == null)
                    {
                        return null;
                    }

                    var member = _chain[_index].Member;
                    return member is System.Reflection.PropertyInfo property
                        ? property.GetValue(owner)
                        : ((System.Reflection.FieldInfo)member).GetValue(owner);
                }

                private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
                {
                    var name = _chain[_index].Member.Name;
                    if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != name)
                    {
                        return;
                    }

                    if (_next != null)
                    {
                        _next.Attach(GetValue(sender));
                    }

                    _onChanged();
                }
            }
        }
    }
}
