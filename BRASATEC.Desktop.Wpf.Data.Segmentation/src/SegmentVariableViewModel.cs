namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    /// <summary>
    /// A segmentation variable (no parent) or one of its categories (the variable as parent) in
    /// the segment menu's check tree.
    /// </summary>
    public class SegmentVariableViewModel : SegmentsViewModel
    {
        /// <summary>
        /// A checked state set here is pushed to the parent as any change is, so a category is
        /// best added to its parent before it is checked.
        /// </summary>
        public SegmentVariableViewModel(SegmentVariableViewModel parent, string label, bool? isChecked) : base(parent)
        {
            this.Name = label;
            this.IsChecked = isChecked;
        }
    }
}
