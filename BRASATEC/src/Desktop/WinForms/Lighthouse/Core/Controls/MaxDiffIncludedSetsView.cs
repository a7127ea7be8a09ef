/*
 * Lists one checkbox per set label and reports which set positions are checked. Initialize fills
 * the list, Reset and the Check All button check every entry, Uncheck All clears them, and
 * GetIncludedTasks yields the checked zero-based positions, which follow the order of the labels
 * passed to Initialize.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// UI for selecting which MaxDiff sets to include in the analysis.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class MaxDiffIncludedSetsView : UserControl
    {
        public MaxDiffIncludedSetsView()
        {
            InitializeComponent();
            Text = "Sets to Include";
        }

        /// <summary>
        /// Clears old entries; an entry starts checked when its position is in includedTasks, so
        /// labels A, B, C with {0, 2} check A and C.
        /// </summary>
        public void Initialize(IList<string> taskLabels, IList<int> includedTasks)
        {
            _tasksToIncludeCheckedListBox.Items.Clear();
            for (int i = 0; i < taskLabels.Count; i++)
            {
                _tasksToIncludeCheckedListBox.Items.Add(taskLabels[i], includedTasks.Contains(i));
            }
        }

        public void Reset()
        {
            for (int i = 0; i < _tasksToIncludeCheckedListBox.Items.Count; i++)
            {
                _tasksToIncludeCheckedListBox.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Runs lazily, so it reads check states when enumerated, not when called.
        /// </summary>
        public IEnumerable<int> GetIncludedTasks()
        {
            for (int i = 0; i < _tasksToIncludeCheckedListBox.Items.Count; i++)
            {
                if (_tasksToIncludeCheckedListBox.GetItemChecked(i))
                    yield return i;
            }
        }

        private void CheckAllButton_Click(object sender, System.EventArgs e)
        {
            Reset();
        }

        private void UncheckAllButton_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _tasksToIncludeCheckedListBox.Items.Count; i++)
            {
                _tasksToIncludeCheckedListBox.SetItemChecked(i, false);
            }
        }
    }
}
