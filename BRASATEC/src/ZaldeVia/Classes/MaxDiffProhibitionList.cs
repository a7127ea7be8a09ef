/*
 * Keeps a list of item pairs that must not appear together, each pair stored once. When items are
 * inserted, deleted or moved, it shifts, removes or swaps the item numbers in step. In the study
 * file it writes a version number, a count and one two-integer line per pair. Equality compares
 * pairs position by position, and the sort after adds and renumbering gives lists with the same
 * pairs the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using IProjectConversion = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffProhibitionList : List<MaxDiffProhibition>, IPersistProjectData, IEquatable<MaxDiffProhibitionList>
    {
        #region Constants
        private const int CurrentFileVersion = 1;
        #endregion

        #region Constructors
        public MaxDiffProhibitionList()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Copies through Add(int, int), so each pair is rebuilt as a new object rather than
        /// shared, and the result comes out sorted.
        /// </summary>
        public MaxDiffProhibitionList Clone()
        {
            var toReturn = new MaxDiffProhibitionList();
            for (var i = 0; i < Count; i++)
                toReturn.Add(this[i].FirstItem, this[i].SecondItem);
            return toReturn;
        }

        public bool Contains(int firstItem, int secondItem)
        {
            var prohibition = new MaxDiffProhibition(firstItem, secondItem);
            return this.Any(x => x.Equals(prohibition));
        }

        /// <summary>
        /// A pair already present is ignored. Otherwise the list is re-sorted after each insertion,
        /// so Equals and saved files see one order.
        /// </summary>
        public void Add(int firstItem, int secondItem)
        {
            if (Contains(firstItem, secondItem))
                return;
            Add(new MaxDiffProhibition(firstItem, secondItem));
            Sort();
        }

        public bool Remove(int firstItem, int secondItem)
        {
            return Remove(new MaxDiffProhibition(firstItem, secondItem));
        }

        /// <summary>
        /// Collects the partner from each pair that contains the item; e.g. pairs (1,3), (2,3) and
        /// (3,5) give 1, 2, 5 for item 3, deduplicated and ascending.
        /// </summary>
        public IEnumerable<int> GetItemsProhibitedWith(int item)
        {
            var toReturn = new List<int>();
            for (var i = 0; i < Count; i++)
                if (this[i].FirstItem == item)
                    toReturn.Add(this[i].SecondItem);
                else if (this[i].SecondItem == item)
                    toReturn.Add(this[i].FirstItem);
            return toReturn.Distinct().OrderBy(x => x);
        }

        public void GetProhibition(int index, out int firstItem, out int secondItem)
        {
            firstItem = this[index].FirstItem;
            secondItem = this[index].SecondItem;
        }

        /// <summary>
        /// Each item number at or above insertIndex moves up by newItemCount; e.g. inserting 2
        /// items at 3 turns (2,4) into (2,6).
        /// </summary>
        public void HandleAddItems(int insertIndex, int newItemCount)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].FirstItem >= insertIndex)
                    this[i].FirstItem += newItemCount;
                if (this[i].SecondItem >= insertIndex)
                    this[i].SecondItem += newItemCount;
            }
            Sort();
        }

        /// <summary>
        /// The loop walks backward so a removal does not skip the next pair. Pairs holding the
        /// deleted item are removed, and numbers above it drop by one; e.g. deleting 3 removes
        /// (3,4) and turns (2,5) into (2,4).
        /// </summary>
        public void HandleDeleteItem(int item)
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                var fixOrder = false;
                if (this[i].FirstItem > item)
                    this[i].FirstItem--;
                else if (this[i].FirstItem == item)
                {
                    // After this removal, this[i] refers to a different pair or lies past the end.
                    // The fixOrder flag keeps the second-item checks below from touching it.
                    Remove(this[i].FirstItem, this[i].SecondItem);
                    fixOrder = true;
                }
                if (!fixOrder)
                    if (this[i].SecondItem > item)
                        this[i].SecondItem--;
                    else if (this[i].SecondItem == item)
                        Remove(this[i].FirstItem, this[i].SecondItem);
            }
            Sort();
        }

        public void HandleMoveItemDown(int item)
        {
            // A move swaps the item's number with its neighbor's in every pair. HandleMoveItemUp
            // does the same with item - 1.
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

        public override bool Equals(object obj)
        {
            return Equals(obj as MaxDiffProhibitionList);
        }

        public override int GetHashCode()
        {
            // The hash is built from the pairs alone, so lists that are equal under Equals give
            // the same hash.
            return this.Aggregate(0, (hash, x) => unchecked(hash + x.GetHashCode()));
        }
        #endregion

        #region File Input / Output
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line is the version. A version below the current one is read only if the
            // study converts; otherwise the load is canceled.
            var fileVersion = studyFile.Stream.ReadLineInt32();

            //If the file version number is less than the current version and hasn't been converted, then the user must have canceled out of the conversion process
            if (fileVersion < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
                throw new StudyConversionCancelException("The study load has been canceled.");

            switch (fileVersion)
            {
                case 1:
                    ReadVersion1(studyFile);
                    break;
                default:
                    // Any version other than 1, including a newer one, throws and reports the
                    // stream's current line.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
        }

        public void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            // Writes the version, then the count, then each pair as a two-integer line, the layout
            // ReadVersion1 reads back.
            studyFile.Stream.WriteLine(CurrentFileVersion);
            studyFile.Stream.WriteLine(Count);
            for (var i = 0; i < Count; i++)
                studyFile.Stream.WriteLineInt32Array(new[] { this[i].FirstItem, this[i].SecondItem });
        }

        private void ReadVersion1(StudyFile studyFile)
        {
            var numberOfItems = studyFile.Stream.ReadLineInt32();
            for (var i = 0; i < numberOfItems; i++)
            {
                // Each line must hold exactly two integers. Pairs go through Add(int, int), so a
                // pair repeated in the file is kept once and the list ends sorted.
                var item = studyFile.Stream.ReadLineInt32Array();
                if (item == null || item.Length != 2)
                    throw new Exception("Invalid MaxDiff prohibition on line " + studyFile.Stream.Line);
                Add(item[0], item[1]);
            }
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// The same pairs in a different order compare unequal. The sorts after Add and after
        /// renumbering keep equal sets in one order.
        /// </summary>
        public bool Equals(MaxDiffProhibitionList other)
        {
            if (other == null)
                return false;

            //Make sure that there is exactly the same number of items
            if (other.Count != Count)
                return false;

            //Make sure all the items in this list are in the same exact order in the other list
            for (var i = 0; i < Count; i++)
                if (!this[i].Equals(other[i]))
                    return false;

            //If we've made it this far, they must be equal
            return true;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Swaps the two numbers wherever they appear; e.g. Flip(2,3) turns (1,2) into (1,3).
        /// FixOrder is then called on every pair, and the list is re-sorted.
        /// </summary>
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
        #endregion
    }
}
