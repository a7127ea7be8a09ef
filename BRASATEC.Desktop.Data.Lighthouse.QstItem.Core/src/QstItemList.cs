/*
 * List of items rendered as a bracketed, comma-separated sequence, e.g. [1,'a']; Add drops nulls,
 * and each element renders with the same key map.
 */
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstItemList : List<IQstItem>, IQstItem
    {
        public new void Add(IQstItem item)
        {
            if (item != null)
            {
                base.Add(item);
            }
        }

        public string GetText(Dictionary<string, string> obfuscationKeys)
        {
            return "[" + string.Join(",", this.Select(x => x.GetText(obfuscationKeys))) + "]";
        }
    }
}
