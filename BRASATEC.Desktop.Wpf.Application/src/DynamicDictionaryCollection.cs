/*
 * Observable collection of BindableDynamicDictionary rows that share one set of keys, with an
 * optional ItemTemplate row standing for that schema. Schema queries read the template first and
 * fall back to the first row. AddKey, RemoveKey and ChangeKey apply to the template and to every
 * row. DictionaryValueChanged gathers row ValueChanged events: rows added after construction
 * forward through OnValueChanged, while rows present when a handler subscribes get it attached
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class DynamicDictionaryCollection : ObservableCollection<BindableDynamicDictionary>
    {
        public BindableDynamicDictionary ItemTemplate { get; set; }
        private readonly List<string> _readonlyfields = new List<string>();
        /// <summary>
        /// Rows that already forward to the collection's own event; the add accessor skips them so
        /// a handler is not called twice for one change.
        /// </summary>
        private readonly List<BindableDynamicDictionary> _forwardedRows = new List<BindableDynamicDictionary>();

        public DynamicDictionaryCollection( BindableDynamicDictionary template = null)
        {
            if (template != null)
            {
                ItemTemplate = template;
            }
        }

        /// <summary>
        /// ObservableCollection copies these initial rows without raising CollectionChanged, so
        /// they are never forwarded and only get handlers attached directly when someone
        /// subscribes.
        /// </summary>
        public DynamicDictionaryCollection(IEnumerable<BindableDynamicDictionary> collection, BindableDynamicDictionary template = null) : base(collection)
        {
            if (template != null)
            {
                ItemTemplate = template;
            }
            else
            {
                if (collection != null && collection.Any())
                {
                    // With no template given, the schema comes from the first row: its keys with
                    // blank values (false for bools, empty string otherwise).
                    ItemTemplate = collection.First().EmptyCopy();
                }
            }
        }

        public IEnumerable<string> GetDynamicMemberNames()
        {
            if (ItemTemplate != null)
            {
                return ItemTemplate.GetDynamicMemberNames();
            }
            else
            {
                if (this.Any() && this.First() != null)
                {
                    return this.First().GetDynamicMemberNames();
                }
                // Null rather than an empty sequence when there is no template and no non-null
                // first row.
                return null;
            }
        }
        
        public bool ContainsKey(string key)
        {
            if (ItemTemplate != null)
            {
                return ItemTemplate.ContainsKey(key);
            }
            else
            {
                return this.Any() && this.First() != null && this.First().ContainsKey(key);
            }
        }

        public IEnumerable<string> ReadOnlyFields { get { return _readonlyfields; }
            // Setting replaces the whole list; a null value leaves it empty.
            set { _readonlyfields.Clear();
                if (value != null)
                {
                    _readonlyfields.AddRange(value);
                }
            } }

        public void AddKey(string key, object defaultvalue = null)
        {
            if (ItemTemplate != null)
            {
                ItemTemplate[key] = defaultvalue;          
            }
            foreach(var bdd in Items)
            {
                // Each row write raises that row's PropertyChanged and ValueChanged, so
                // subscribers see one change per row; RemoveKey and ChangeKey below raise nothing.
                bdd[key] = defaultvalue;
            }
        }

        public void RemoveKey(string key)
        {
            if (ItemTemplate != null)
            {
                ItemTemplate.RemoveKey(key);
            }

            foreach (var bdd in Items)
            {
                bdd.RemoveKey(key);
            }
        }

        public void ChangeKey(string oldkey, string newkey)
        {
            if (ItemTemplate != null)
            {
                ItemTemplate.ChangeKey(oldkey, newkey);
            }

            foreach (var bdd in Items)
            {
                bdd.ChangeKey(oldkey, newkey);
            }
        }

        private event DictionaryValueChangedEventHandler valuechanged;
        public event DictionaryValueChangedEventHandler DictionaryValueChanged
        {
            add
            {
                // The collection keeps one subscription per handler. Rows present now that are not
                // forwarded get the handler directly, while rows added through Add reach it through OnValueChanged.
                if (valuechanged == null || !valuechanged.GetInvocationList().Contains(value))
                {
                    valuechanged += value;
                }

                // also add it to all items already in the collection
                foreach (var bdd in Items)
                {
                    // Forwarded rows already reach the handler through OnValueChanged; attaching
                    // it here as well would call it twice for each change in such a row.
                    if (!_forwardedRows.Any(r => ReferenceEquals(r, bdd)))
                    {
                        bdd.ValueChanged += value;
                    }
                }
            }
            remove
            {
                valuechanged -= value;

                // also remove it from all items already in the collection
                foreach (var bdd in Items)
                {
                    // For forwarded rows the handler was never attached directly, so this removal
                    // has no effect on them.
                    bdd.ValueChanged -= value;
                }
            }
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add is handled: rows from Add or Insert become forwarded, while rows brought in
            // by Replace are not subscribed.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var newItem in e.NewItems.Cast<BindableDynamicDictionary>())
                {
                    // Subscribed before base raises CollectionChanged, so a CollectionChanged
                    // handler that writes into the new row already has that write forwarded.
                    newItem.ValueChanged += OnValueChanged;
                    _forwardedRows.Add(newItem);
                }
            }
            base.OnCollectionChanged(e);
        }

        private void OnValueChanged(object sender, DictionaryValueChangedEventArgs e)
        {
            // Passes the original row as sender, so subscribers can tell which row changed.
            valuechanged?.Invoke(sender, e);
        }
    }
}
