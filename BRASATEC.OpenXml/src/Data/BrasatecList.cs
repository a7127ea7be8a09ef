using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Represents a list within a questionnaire.  Multiple questions may reference
    /// the same list, so the list is defined outside all questions, and is merely
    /// referenced from within the questions.
    /// </summary>
    public class BrasatecList
    {
        public string Name { get; set; }

        public IList<ListItem> Items { get; set; } = new List<ListItem>();

        /// <summary>
        /// Compares by Name and by the items in order, not by reference.
        /// </summary>
        public static bool operator ==(BrasatecList brasatecList1, BrasatecList brasatecList2)
        {
            // ReferenceEquals avoids calling this operator again on a null check.
            bool brasatecList1IsNull = ReferenceEquals(brasatecList1, null);
            bool brasatecList2IsNull = ReferenceEquals(brasatecList2, null);

            if (brasatecList1IsNull && brasatecList2IsNull)
            {
                return true;
            }

            // Exactly one list is null, so the lists differ.
            if (brasatecList1IsNull ^ brasatecList2IsNull)
            {
                return false;
            }

            if (brasatecList1.Name != brasatecList2.Name ||
                brasatecList1.Items.Count != brasatecList2.Items.Count)
            {
                return false;
            }

            // Items are compared position by position, so the same items in a different order
            // count as unequal.
            for (int i = 0; i < brasatecList1.Items.Count; i++)
            {
                if (brasatecList1.Items[i] != brasatecList2.Items[i])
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
    }
}
