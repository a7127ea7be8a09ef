/*
 * One list entry holding text plus other-specify and exclusive flags, compared by value on all
 * three fields. The == operator and Equals each apply the same three-field test on their own, and
 * != negates ==.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class ListItem
    {
        /// <summary>
        /// Both flags stay false.
        /// </summary>
        public ListItem(string text)
        {
            Text = text;
        }

        public ListItem(string text, bool otherSpecify, bool exclusive)
        {
            Text = text;
            OtherSpecify = otherSpecify;
            Exclusive = exclusive;
        }

        /// <summary>
        /// Items are compared by value, so BrasatecList equality follows their content.
        /// </summary>
        public static bool operator ==(ListItem listItem1, ListItem listItem2)
        {
            // The reference check comes first, so two nulls are equal and the same instance
            // returns at once.
            if (ReferenceEquals(listItem1, listItem2))
                return true;
            if (listItem1 is null || listItem2 is null)
                return false;
            return listItem1.Text == listItem2.Text
                && listItem1.OtherSpecify == listItem2.OtherSpecify
                && listItem1.Exclusive == listItem2.Exclusive;
        }

        public static bool operator !=(ListItem listItem1, ListItem listItem2)
        {
            return !(listItem1 == listItem2);
        }

        public override bool Equals(object obj)
        {
            return obj is ListItem listItem
                && Text == listItem.Text
                && OtherSpecify == listItem.OtherSpecify
                && Exclusive == listItem.Exclusive;
        }

        public override int GetHashCode()
        {
            // All three fields feed the hash, so items that compare equal hash equally; Text must
            // be non-null here because its GetHashCode is called directly.
            return 67 * Text.GetHashCode() * OtherSpecify.GetHashCode() * Exclusive.GetHashCode();
        }

        public string Text { get; set; }
        public bool OtherSpecify { get; set; }
        public bool Exclusive { get; set; }
    }
}
