namespace BRASATEC.OpenXml.Data {
    /// <summary>
    /// Lists consist of multiple list items.  These items represent one piece of text within a list.
    /// </summary>
    public class ListItem {
        /// <summary>
        /// The text this list item displays.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Marks an item whose answer also asks the respondent for free text.
        /// </summary>
        public bool OtherSpecify { get; set; }

        public bool Exclusive { get; set; }

        public ListItem(string text) {
            Text = text;
        }

        public ListItem(string text, bool otherSpecify, bool exclusive) {
            Text = text;
            OtherSpecify = otherSpecify;
            Exclusive = exclusive;
        }

        /// <summary>
        /// Compares by Text, OtherSpecify and Exclusive, so two separate items with the same
        /// content are equal.
        /// </summary>
        public static bool operator ==(ListItem listItem1, ListItem listItem2) {
            if (object.ReferenceEquals(listItem1, listItem2)) return true;
            if (object.ReferenceEquals(listItem1, null) || object.ReferenceEquals(listItem2, null)) return false;
            return listItem1.Text == listItem2.Text &&
                listItem1.OtherSpecify == listItem2.OtherSpecify &&
                listItem1.Exclusive == listItem2.Exclusive;
        }

        public static bool operator !=(ListItem listItem1, ListItem listItem2) {
            return !(listItem1 == listItem2);
        }
    }
}
