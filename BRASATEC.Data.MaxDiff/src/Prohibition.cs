/*
 * An unordered pair of item indexes that must not share a set; equality, hashing and IsMatch all
 * ignore which item comes first.
 */
using System;

namespace BRASATEC.Data.MaxDiff
{
	public class Prohibition
	{
		public int Item1
		{
			get;
			set;
		}

		public int Item2
		{
			get;
			set;
		}
        /// <summary>
        /// -1 marks both items as unset.
        /// </summary>
        public Prohibition()
        {
            Item1 = -1;
            Item2 = -1;
        }

		public Prohibition Clone()
		{
			return new Prohibition
			{
										Item1 = this.Item1,
                                        Item2 = this.Item2
								};
		}
		public bool IsMatch(int item1, int item2)
		{
			if ((this.Item1 == item1 && this.Item2 == item2) || (this.Item1 == item2 && this.Item2 == item1))
			{
				return true;
			}
			return false;
		}
        public override bool Equals(object obj)
        {
            Prohibition p = obj as Prohibition;
            if (p == null) return false;
            return IsMatch(p.Item1, p.Item2);
        }
        /// <summary>
        /// Hashes the smaller index first, so reversed pairs, which Equals treats as equal, hash
        /// alike: (3,7) and (7,3) both give (101*41 + 3)*41 + 7 = 169911.
        /// </summary>
        public override int GetHashCode()
        {
            int low = Math.Min(Item1, Item2);
            int high = Math.Max(Item1, Item2);
            int hash = 101;
            hash = (hash * 41) + low;
            return (hash * 41) + high;
        }

        public override string ToString()
        {
            return "Prohibition(Item1 = " + Item1.ToString() + ", Item2 = " + Item2.ToString() + ")";
        }

    }
}
