/*
 * Named hash literal that is always blessed: output is name=bless({...},'type'), and entry values
 * render recursively. With a non-null map, the name's lookup prefix and every key are replaced
 * strictly.
 */
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstNamedItemDictionary : Dictionary<string, IQstItem>, IQstItemList
    {
        const string NameToBeObd = "::GlobalQuestNameLookup";
        private readonly string _qstType;
        private readonly string _name;

        public QstNamedItemDictionary(string qstType = "", string name="")
        {
            _qstType = qstType;
            _name = name;
        }

        public new void Add(string key, IQstItem value)
        {
            if (value != null)
            {
                this[key] = value;
            }
        }
        public string GetText(Dictionary<string, string> obfuscationKeys)
        {
            // With a map, it must contain "::GlobalQuestNameLookup" or the indexer throws; only
            // that prefix followed by "{" in the name is replaced.
            var name = obfuscationKeys == null
                ? _name
                : _name.Replace("::GlobalQuestNameLookup{", $"{obfuscationKeys[NameToBeObd]}{{");
            var sb = new StringBuilder();
            sb.Append(name + "=bless({");
            if (Count > 0)
            {
                sb.Append(string.Join(",", this.Select(x =>
                {
                    var key = x.Key;
                    if (obfuscationKeys != null)
                    {
                        // Unlike QstItemDictionary, every key must be in the map; a missing key
                        // throws KeyNotFoundException.
                        key = obfuscationKeys[key];
                    }
                    return $"'{key}'=>{x.Value.GetText(obfuscationKeys)}";
                })));
            }
            sb.Append("},'" + _qstType + "')");
            return sb.ToString();
        }
    }
}
