using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// The list indices selected when a SelectedIndicesChanged event was raised, copied at that time.
    /// </summary>
    public class SelectedIndicesChangedEventArgs : EventArgs
    {
        public List<int> SelectedIndices { get; private set; }

        public SelectedIndicesChangedEventArgs(IEnumerable<int> selectedIndices)
        {
            SelectedIndices = new List<int>(selectedIndices);
        }
    }
}
