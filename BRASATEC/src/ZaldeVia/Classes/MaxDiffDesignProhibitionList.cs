/*
 * Keeps a list of item pairs that must not appear together in a MaxDiff design, with each item
 * identified by its index. Add(int,int) skips pairs that are already present and re-sorts the
 * list. Each item-list edit (insert, delete or move) rewrites the stored indices so the pairs
 * still name the same items. Equality and hashing compare entries position by position. Save and
 * Load use a version number, then a count, then one pair per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
	public class MaxDiffDesignProhibitionList : List<MaxDiffDesignProhibition>, IPersistProjectData, IEquatable<MaxDiffDesignProhibitionList>
	{
		const int CurrentFileVersion = 1;

		public MaxDiffDesignProhibitionList()
        {
		}

		public MaxDiffDesignProhibitionList Clone()
		{
			var cloned = new MaxDiffDesignProhibitionList();
			for (var i = 0; i < Count; i++)
			{
				// The copy is rebuilt through Add(int,int), so it holds new prohibition objects
				// and goes through the same duplicate check and sort.
				cloned.Add(this[i].FirstItem, this[i].SecondItem);
			}
			return cloned;
		}

		public bool Contains(int firstItem, int secondItem)
		{
			var prohibition = new MaxDiffDesignProhibition(firstItem, secondItem);
			// Matching uses MaxDiffDesignProhibition.Equals, so that type decides what counts as a
			// duplicate.
			return this.Any(x => x.Equals(prohibition));
		}

		public void Add(int firstItem, int secondItem)
        {
            if(Contains(firstItem,secondItem))
            {
				return;
            }
			Add(new MaxDiffDesignProhibition(firstItem, secondItem));
			Sort();
		}

		public bool Remove(int firstItem, int secondItem)
		{
			return Remove(new MaxDiffDesignProhibition(firstItem, secondItem));
		}

		public IEnumerable<int> GetItemsProhibitedWith(int item)
		{
			var items = new List<int>();
			for( int i = 0; i < Count; i++)
            {
				if (this[i].FirstItem == item)
					items.Add(this[i].SecondItem);
				else if(this[i].SecondItem == item)
					items.Add(this[i].FirstItem);
			}

			// With pairs (1,3), (2,3) and (3,5), item 3 yields 1, 2, 5. An item that has no pairs
			// yields an empty sequence.
			return items.Distinct().OrderBy(x => x);
		}

		public void GetProhibition(int index, out int firstItem, out int secondItem)
		{
			firstItem = this[index].FirstItem;
			secondItem = this[index].SecondItem;
        }

		public void HandleAddItems(int insertIndex, int newItemCount)
		{
			// Indices at or after the insert point shift up by the number of new items. For
			// example, inserting 2 items at index 3 turns (1,4) into (1,6) and (3,5) into (5,7).
			for (var i = 0; i < Count; i++)
			{
				if (this[i].FirstItem >= insertIndex)
					this[i].FirstItem += newItemCount;
				if (this[i].SecondItem >= insertIndex)
					this[i].SecondItem += newItemCount;
			}
			Sort();
		}

		public void HandleDeleteItem(int item)
		{
			// Walks backwards so that removing entry i doesn't shift entries not yet visited.
			// Deleting item 2 removes (1,2) and turns (3,5) into (2,4).
			for (var i = Count - 1; i >= 0; i--)
			{
				var deleted = false;

				if (this[i].FirstItem > item)
					this[i].FirstItem--;
				else if (this[i].FirstItem == item)
				{
					Remove(this[i].FirstItem, this[i].SecondItem);
					deleted = true;
				}
				// After a removal, this[i] refers to a different entry or to none, so the second
				// check is skipped.
				if (!deleted)
				{
					if (this[i].SecondItem > item)
						this[i].SecondItem--;
					else if (this[i].SecondItem == item)
						Remove(this[i].FirstItem, this[i].SecondItem);
				}
			}
			Sort();
		}

		public void HandleMoveItemDown(int item)
		{
			// Swaps the index with the next one in every pair. Moving item 2 down turns (2,5) into
			// (3,5) and (1,3) into (1,2).
			Flip(item, item + 1);
		}

		public void HandleMoveItemUp(int item)
		{
			Flip(item, item - 1);
		}

		public bool HasProhibitedItems(int item)
		{
			return this.Any(x => x.FirstItem == item || x.SecondItem == item);
		}

        public override bool Equals(object obj) => Equals(obj as MaxDiffDesignProhibitionList);

        public override int GetHashCode()
        {
			// Combines the entries in order, so the same pairs in a different order hash
			// differently, which matches the positional Equals.
			var hash = 17;
			foreach (var p in this)
				hash = (hash * 31) + p.GetHashCode();
			return hash;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var iFileVersion = reader.ReadLineInt32();

			if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (iFileVersion)
			{
				case 1:
					{
						// Entries are appended to what the list already holds through
						// Add(int,int), so duplicate lines collapse into one.
						var count = reader.ReadLineInt32();

						for (var i = 0; i < count; i++)
						{
							var values = reader.ReadLineInt32Array();

							// Each line must hold exactly two integers. Anything else stops the
							// load and reports the line number.
							if (values == null || values.Length != 2)
								throw new Exception("Invalid MaxDiff prohibition on line " + reader.Line);

							Add(values[0], values[1]);
						}
					}
					break;

				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// The layout written here is exactly what the version 1 case of Load reads back.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Count);
			for (var i = 0; i < Count; i++)
			{
				writer.WriteLineInt32Array(new[] { this[i].FirstItem, this[i].SecondItem });
			}
		}

		private void Flip(int firstItem, int secondItem)
		{
			for (var i = 0; i < Count; i++)
			{
				if (this[i].FirstItem == firstItem)
					this[i].FirstItem = secondItem;
				else if (this[i].FirstItem == secondItem)
					this[i].FirstItem = firstItem;

				if (this[i].SecondItem == firstItem)
					this[i].SecondItem = secondItem;
				else if (this[i].SecondItem == secondItem)
					this[i].SecondItem = firstItem;

				this[i].FixOrder();
			}
			Sort();
		}

		public bool Equals(MaxDiffDesignProhibitionList other)
		{
			if (other == null) return false;
			if (other.Count != Count) return false;
			for(int i=0; i<Count; ++i)
			{
				if (!this[i].Equals(other[i])) return false;
			}
			return true;
		}
	}
}
