/*
 * Display record for one merged-row group. RefreshMergedRows copies the group's fields into it and
 * adds the group's position in the manager as Index, plus a comma-joined string of attribute
 * labels. The properties are auto-implemented, so setting them raises no change notification.
 */
using System.Collections.Generic;
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcMergedRowViewModel : BindableBase
    {
        #region Properties

        public List<int> AttributesInvolved { get; set; } = new List<int>();
        public string MergedRowLabel { get; set; } = string.Empty;
        public string MultipleStartText { get; set; } = string.Empty;
        public string MultipleItemSeparator { get; set; } = string.Empty;
        public string MultipleEndText { get; set; } = string.Empty;
        public int MergedDestination { get; set; } = -1;
        public int Index { get; set; }
        public string AttributesInvolvedStrings { get; set; } 
        public MergedRowsMultipleItemStyle MultipleItemStyle { get; set; }
        #endregion
    }
}
