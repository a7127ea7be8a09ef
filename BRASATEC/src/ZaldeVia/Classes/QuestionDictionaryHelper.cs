/*
 * A string-to-int dictionary whose indexer returns -1 for a missing key instead of throwing, and
 * adds or overwrites when set.
 */
using System.Collections.Generic;


namespace BRASATEC.ZaldeVia.Classes
{
    public class QuestionDictionaryHelper : Dictionary<string, int>
    {
        public QuestionDictionaryHelper()
        {
        }

        public QuestionDictionaryHelper(int capacity, IEqualityComparer<string> comparer) : base(capacity, comparer)
        {
        }

        /// <summary>
        /// This indexer hides the base one, so it applies only through a QuestionDictionaryHelper
        /// reference.
        /// </summary>
        public new int this[string key]
        {
            get
            {
                if (TryGetValue(key, out var val))
                {
                    return val;
                }

                return -1;
            }
            set { base[key] = value; }
        }
    }
}
