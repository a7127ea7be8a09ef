/*
 * Dynamic object backed by a string-keyed dictionary, so bindings and dynamic code can read and
 * write keys as if they were properties. Every write through a dynamic member or the indexer
 * stores the value, raises PropertyChanged named after the key, then raises ValueChanged with the
 * old and new value. RemoveKey and ChangeKey alter keys without raising either event. Selected is
 * an extra flag kept outside the dictionary.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class BindableDynamicDictionary : DynamicObject, INotifyPropertyChanged
    {
        private Dictionary<string, object> _data = new Dictionary<string, object>();
        private bool _selected;

        public BindableDynamicDictionary()
        {
        }

        public BindableDynamicDictionary(IDictionary<string, object> data)
        {
            // Copies the entries into a new dictionary, so later changes to the passed-in
            // dictionary are not seen here.
            _data = new Dictionary<string, object>(data);
        }

        public BindableDynamicDictionary Clone()
        {
            BindableDynamicDictionary clone = new BindableDynamicDictionary();
            foreach (var kvp in _data)
            {
                // Values are copied by reference, so mutable values end up shared between the
                // original and the clone.
                clone[kvp.Key] = kvp.Value;
            }
            clone.Selected = Selected;
            return clone;
        }

        public BindableDynamicDictionary EmptyCopy()
        {
            BindableDynamicDictionary clone = new BindableDynamicDictionary();
            foreach (var kvp in _data)
            {
                // Only bool values keep their type, as false; every other value, including null
                // and numbers, becomes an empty string, giving a blank row with the same keys.
                if (kvp.Value is bool)
                {
                    clone[kvp.Key] = false;
                }
                else
                {
                    clone[kvp.Key] = string.Empty;
                }
            }
            clone.Selected = Selected;
            return clone;
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; RaisePropertyChanged("Selected"); }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return _data.TryGetValue(binder.Name, out result);
        }

        private event DictionaryValueChangedEventHandler _valuechanged;
        public event DictionaryValueChangedEventHandler ValueChanged
        {
            // A handler already in the invocation list is not added again, so subscribing it twice
            // still delivers each change once.
            add { if (_valuechanged == null || !_valuechanged.GetInvocationList().Contains(value)) _valuechanged += value; }
            remove { _valuechanged -= value; }
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // old stays null when the key is absent, so listeners cannot tell a new key from one
            // that held null.
            object old = null;
            if (_data.ContainsKey(binder.Name))
            {
                old = _data[binder.Name];
            }
            _data[binder.Name] = value;

            RaisePropertyChanged(binder.Name);
            _valuechanged?.Invoke(this, DictionaryValueChangedEventArgs.Create(binder.Name, old, _data[binder.Name]));

            // Always true, so any member name can be set and a missing key is created.
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return _data.Keys;
        }

        public bool ContainsKey(string key)
        {
            return _data.ContainsKey(key);
        }

        public void RemoveKey(string key)
        {
            _data.Remove(key);
        }

        public void ChangeKey(string oldkey, string newkey)
        {
            Dictionary<string, object> newdata = new Dictionary<string, object>();
            foreach (var k in _data.Keys)
            {
                if (k == oldkey)
                {
                    // The other keys keep their enumeration order. If newkey already exists,
                    // whichever entry comes later in enumeration wins: for keys a then b,
                    // ChangeKey(a, b) leaves b with its own value. An absent oldkey yields a plain
                    // copy.
                    newdata[newkey] = _data[k];
                }
                else
                {
                    newdata[k] = _data[k];
                }
            }
            _data = newdata;
        }

        public object this[string key]
        {
            get
            {
                if (_data.ContainsKey(key))
                {
                    return _data[key];
                }

                // Missing keys read as null instead of throwing.
                return null;
            }
            set
            {
                object old = null;
                if (_data.ContainsKey(key))
                {
                    old = _data[key];
                }
                _data[key] = value;
                RaisePropertyChanged(key);
                _valuechanged?.Invoke(this, DictionaryValueChangedEventArgs.Create(key, old, _data[key]));
            }
        }

        /// <summary>
        /// Returns the backing dictionary itself, so edits made through the result raise neither
        /// PropertyChanged nor ValueChanged.
        /// </summary>
        public static implicit operator Dictionary<string, object>(BindableDynamicDictionary bdd) => bdd._data;

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
