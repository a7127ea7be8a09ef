/*
 * A named list of answer items with value equality: two lists are equal when their names match and
 * their items match pairwise in order, each pair compared with ListItem's own operator. Equals and
 * != both go through ==. GetHashCode uses only the name and the item count, so equal lists always
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class BrasatecList
    {
        public IList<ListItem> Items { get; set; } = new List<ListItem>();
        public string Name { get; set; }

        public static bool operator ==(BrasatecList brasatecList1, BrasatecList brasatecList2)
        {
            var brasatecList1IsNull = ReferenceEquals(brasatecList1, null);
            var brasatecList2IsNull = ReferenceEquals(brasatecList2, null);

            if (brasatecList1IsNull && brasatecList2IsNull)
            {
                return true;
            }
            // Exactly one side is null here, since both-null returned above, so the member
            // accesses below never see null.
            if (brasatecList1IsNull ^ brasatecList2IsNull)
            {
                return false;
            }
            // Compare Name and all items
            if (brasatecList1.Name != brasatecList2.Name
                || brasatecList1.Items.Count != brasatecList2.Items.Count)
            {
                return false;
            }

            // Order matters: [A, B] and [B, A] have the same count but differ at index 0, so they
            // are unequal.
            for (int i = 0; i < brasatecList1.Items.Count; i++)
            {
                if(brasatecList1.Items[i] != brasatecList2.Items[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(BrasatecList brasatecList1, BrasatecList brasatecList2)
        {
            return !(brasatecList1 == brasatecList2);
        }

        public override bool Equals(object obj)
        {
            if (obj is BrasatecList brasatecList)
            {
                return this == brasatecList;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return 67 * (Name?.GetHashCode() ?? 0) + Items.Count;
        }
    }
}
