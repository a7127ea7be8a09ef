/*
 * Represents one list item as its text plus two flags, compares items by value, and turns an item
 * into the schema import model by copying all three fields.
 */
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    // Question item lists are lists of item text strings that are created during the word import
    // process
    public class ListItem
    {
        public string Text { get; set; }
        public bool OtherSpecify { get; set; }
        public bool Exclusive { get; set; }

        public ListItem(string text)
        {
            this.Text = text;
        }

        public ListItem(string text, bool otherSpecify, bool exclusive)
        {
            this.Text = text;
            this.OtherSpecify = otherSpecify;
            this.Exclusive = exclusive;
        }

        /// <summary>
        /// The reference check comes first, so two nulls count as equal; after it, a single null
        /// side gives false, and the field comparison never dereferences null.
        /// </summary>
        public static bool operator ==(ListItem listItem1, ListItem listItem2)
        {
            if (ReferenceEquals(listItem1, listItem2)) return true;
            if (ReferenceEquals(listItem1, null) || ReferenceEquals(listItem2, null)) return false;
            return listItem1.Text == listItem2.Text
                && listItem1.OtherSpecify == listItem2.OtherSpecify
                && listItem1.Exclusive == listItem2.Exclusive;
        }

        public static bool operator !=(ListItem listItem1, ListItem listItem2)
        {
            return !(listItem1 == listItem2);
        }

        /// <summary>
        /// Compares the same three fields as ==, so Equals and == agree; an object that is not a
        /// ListItem gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var that = obj as ListItem;
            return !ReferenceEquals(that, null) &&
                (this.Text == that.Text
                && this.OtherSpecify == that.OtherSpecify
                && this.Exclusive == that.Exclusive);
        }

        /// <summary>
        /// Equal items always hash equally because the same three fields feed the product. A bool
        /// hashes to 1 or 0, so with both flags true the result is 67 times the text hash, and with
        /// either flag false it is 0.
        /// </summary>
        public override int GetHashCode()
        {
            return 67 * Text.GetHashCode() * OtherSpecify.GetHashCode() * Exclusive.GetHashCode();
        }

        public QListItemImportModel ToImportModel()
        {
            return new QListItemImportModel
            {
                Text = Text,
                OtherSpecify = OtherSpecify,
                Exclusive = Exclusive
            };
        }
    }
}
