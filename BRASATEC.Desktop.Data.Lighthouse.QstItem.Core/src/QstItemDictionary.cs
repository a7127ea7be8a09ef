/*
 * Keyed collection of items rendered as a Perl-style hash literal, where each entry becomes
 * 'key'=>value and each value renders itself recursively with the same key map. A non-empty type
 * wraps the braces in bless({...},'type'). When enabled at construction, keys can be swapped for
 * mapped names on output.
 */
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstItemDictionary : Dictionary<string, IQstItem>, IQstItemList
    {
        private readonly string _qstType;
        private readonly bool _obfuscateKeys;

        public QstItemDictionary(string qstType="", bool obfuscateKeys=true)
        {
            _qstType = qstType;
            _obfuscateKeys = obfuscateKeys;
        }

        /// <summary>
        /// Hides the base Add: null values are skipped, and a repeated key replaces the earlier
        /// value instead of throwing. Calls through a base-typed reference still reach
        /// Dictionary.Add.
        /// </summary>
        public new void Add(string key, IQstItem value)
        {
            if (value != null)
            {
                this[key] = value;
            }
        }
       public string GetText(Dictionary<string, string> obfuscationKeys)
        {
            StringBuilder sb;
            if (_qstType!="")
            {
                sb = new StringBuilder("bless({");
                if (Count > 0)
                {
                    sb.Append(string.Join(",", this.Select(x =>
                    {
                        var key = x.Key;
                            if (_obfuscateKeys)
                            {

                                    // A null map, or a key with no entry, leaves the key
                                    // unchanged, so partial maps are allowed.
                                    if (obfuscationKeys?.TryGetValue(key, out string fieldName) == true)
                                    {
                                    key = fieldName;
                                }
                            }
                            // Keys are placed between quotes as they are, without escaping.
                            return $"'{key}'=>{x.Value.GetText(obfuscationKeys)}";
                    })));
                }
                sb.Append("},'" + _qstType + "')");
            }
            else
            {
                sb = new StringBuilder("{");
                if (this.Count > 0)
                {
                    sb.Append(string.Join(",", this.Select(x =>
                    {
                        var key = x.Key;
                            if (_obfuscateKeys)
                            {
                                if (obfuscationKeys?.TryGetValue(key, out string fieldName) == true)
                                {
                                    key = fieldName;
                                }
                            }
                            return $"'{key}'=>{x.Value.GetText(obfuscationKeys)}";
                    })));
                }
                sb.Append("}");
            }

            return sb.ToString();
        }
    }
}
