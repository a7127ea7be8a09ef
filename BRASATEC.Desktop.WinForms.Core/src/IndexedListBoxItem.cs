namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// A list entry that shows Label and stands for the position Index; list controls bind it with
    /// DisplayMember "Label" and ValueMember "Index".
    /// </summary>
    public class IndexedListBoxItem
    {
        public int Index { get; set; }

        public string Label { get; set; }

        public override string ToString() => Label;
    }
}
