/*
 * Event data for one dictionary write, holding the key, its previous value and its new value;
 * Create fills all three, and other code can only read them afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class DictionaryValueChangedEventArgs : EventArgs
    {
        public string Key { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public static DictionaryValueChangedEventArgs Create(string key, object oldvalue, object newvalue)
        {
            return new DictionaryValueChangedEventArgs() { Key = key, OldValue = oldvalue, NewValue = newvalue };
        }
    }
}
