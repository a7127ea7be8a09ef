/*
 * Adds an AddRange method to a list of choice task items.
 */
using System.Collections.Generic;

namespace BRASATEC.Data.Cbc.Abstractions {
    public interface ICbcChoiceTaskListItemList : IList<CbcChoiceTaskListItem> {
        void AddRange(IEnumerable<CbcChoiceTaskListItem> items);
    }
}
