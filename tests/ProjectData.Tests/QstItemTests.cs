/*
 * Builds one nested QST item tree and checks the Perl-style bless text that GetText writes from
 * it. The tree is a named dictionary holding a string, an offset, a nested dictionary and a list.
 * The text is checked once with a null key map and once with a map that renames keys.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using Xunit;

namespace ProjectData.Tests
{
    public class QstItemTests
    {
        private static QstNamedItemDictionary Question()
        {
            var select = new QstItemDictionary("Select")
            {
                { "list_name", new QstString("Brands") },
                { "cols", new QstInteger(2) },
            };
            return new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"Q1\"}")
            {
                { "name", new QstString("Q1") },
                { "offset", new QstOffset(42) },
                { "body", select },
                { "skips", new QstItemList { new QstString("It's a \\ test") } },
            };
        }

        [Fact]
        public void ItemsAreWrittenWithTheirOwnKeysWhenNotObfuscated()
        {
            // Strings are single-quoted, with ' and \ escaped by a backslash. The offset is
            // right-aligned in nine characters, while a plain integer is not padded.
            Assert.Equal(
                "$authlib::GlobalQuestNameLookup{\"Q1\"}=bless({'name'=>'Q1','offset'=>       42,'body'=>bless({'list_name'=>'Brands','cols'=>2},'Select'),'skips'=>['It\\'s a \\\\ test']},'Quest')",
                Question().GetText(null));
        }

        [Fact]
        public void ItemsAreWrittenWithRenamedKeysWhenObfuscated()
        {
            // Keys missing from the map, such as "cols", keep their names; the map also renames
            // part of the assignment target.
            var keys = new Dictionary<string, string>
            {
                { "::GlobalQuestNameLookup", "::G7" },
                { "name", "a1" }, { "offset", "a2" }, { "body", "a3" }, { "skips", "a4" }, { "list_name", "b1" },
            };

            Assert.Equal(
                "$authlib::G7{\"Q1\"}=bless({'a1'=>'Q1','a2'=>       42,'a3'=>bless({'b1'=>'Brands','cols'=>2},'Select'),'a4'=>['It\\'s a \\\\ test']},'Quest')",
                Question().GetText(keys));
        }
    }
}
