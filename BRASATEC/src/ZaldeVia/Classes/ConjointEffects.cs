using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Represents the attribute interaction effects.
    /// </summary>
    public class ConjointEffects : List<(int,int)>, IEquatable<ConjointEffects>, IPersistProjectData, ISerializeSettings
    {
        /// <summary>
        /// The new file version.
        /// </summary>
        private const int CurrentFileVersion = 1;
        /// <summary>
        /// Every method that adds an entry through AddEffect keeps each pair ordered as (min, max)
        /// and sorted by CompareEffects; Equals depends on that order.
        /// </summary>
        public ConjointEffects()
        {
        }
        /// <summary>
        /// Rebuilding the copy through AddEffect normalises and sorts it, so it matches the sorted
        /// form even if the source was not sorted.
        /// </summary>
        public ConjointEffects Clone()
        {
            ConjointEffects result = new ConjointEffects();

            foreach ((int attr1, int attr2) in this)
            {
                // Pairs that AddEffect sees as duplicates appear only once in the copy.
                result.AddEffect(attr1, attr2);
            }

            return result;
        }

        /// <summary>
        /// Add an attribute interaction to this ConjointEffects list.
        /// </summary>
        /// <param name="att1">The first attribute.</param>
        /// <param name="att2">The second attribute.</param>
        public void AddEffect(int att1, int att2)
        {
            // Each pair is stored as (smaller, larger), so (3,1) and (1,3) are the same effect;
            // for example AddEffect(3,1) stores (1,3).
            var effect1 = Math.Min(att1,att2);
            var effect2 = Math.Max(att1,att2);
            // avoid adding duplicates
            if (!EffectExists(effect1, effect2))
            {
                // The list is sorted again after every add so diagonals come first and index-wise
                // comparison stays valid.
                this.Add((effect1, effect2));
                this.Sort(CompareEffects);
            }
        }

        /// <summary>
        /// Gets the index of the effect in this ConjointEffects list.
        /// </summary>
        /// <param name="attribute1">The first attribute.</param>
        /// <param name="attribute2">The second attribute.</param>
        /// <returns>>The index of the effect in the list of attribute effect interactions.</returns>
        public int Find(int attribute1, int attribute2)
        {
            // Both orders are matched, so lookups work however the caller orders the pair; the
            // result is -1 when the pair is absent.
            return FindIndex((x) =>
                x.Item1 == attribute1 &&
                x.Item2 == attribute2 ||
                x.Item1 == attribute2 &&
                x.Item2 == attribute1);
        }

        /// <summary>
        /// Handles changes to the effects after an insert attribute.
        /// </summary>
        /// <param name="index">The index that was inserted.</param>
        public void HandleInsertAtt(int index)
        {
            // Every index at or above the inserted position moves up by one; for example,
            // inserting at 2 turns (1,2) into (1,3) and (2,4) into (3,5).
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].Item1 >= index)
                {
                    // The second check below reads this[i] after this write, which is fine because
                    // each item is updated on its own.
                    this[i] = (this[i].Item1 + 1, this[i].Item2);
                }
                if (this[i].Item2 >= index)
                {
                    this[i] = (this[i].Item1, this[i].Item2 + 1);
                }
            }

            // if att interactions already existed, add the inserted attribute's diagonal (not necessary if att interactions did not previously exist)
            // need to add this otherwise there will not be an effect to send for the diagonal (which needs to be added)
            if (Count > 0)
            {
                // Only when interactions already exist; an empty list means no interactions at
                // all, and adding a diagonal would change that meaning.
                AddEffect(index, index);
            }
            
            Sort(CompareEffects);
        }

        /// <summary>
        /// Handle changes to default effects when an attribute is moved down
        /// </summary>
        /// <param name="index">The index of the attribute being moved down</param>
        public void HandleMoveAttDown(int index)
        {
            // Indices index and index+1 swap in every pair; for example, HandleMoveAttDown(1)
            // turns (1,3) into (2,3) and (1,2) into (2,1).
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].Item1 == index)
                {
                    // The else-if keeps a value from being swapped back after it has been swapped
                    // once.
                    this[i] = (index + 1, this[i].Item2);
                }
                else if (this[i].Item1 == index + 1)
                {
                    this[i] = (index, this[i].Item2);
                }

                if (this[i].Item2 == index)
                {
                    this[i] = (this[i].Item1, index + 1);
                }
                else if (this[i].Item2 == index + 1)
                {
                    this[i] = (this[i].Item1, index);
                }
            }

            // A swap can leave a pair as (larger, smaller); sorting restores the order between
            // entries but does not reorder the items inside a pair.
            Sort(CompareEffects);
        }

        /// <summary>
        /// Handle changes to default effects when an attribute is moved up
        /// </summary>
        /// <param name="index">The index of the attribute being moved up</param>
        public void HandleMoveAttUp(int index)
        {
            // The mirror of HandleMoveAttDown: index and index-1 swap in every pair.
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].Item1 == index)
                {
                    this[i] = (index - 1, this[i].Item2);
                }
                else if (this[i].Item1 == index - 1)
                {
                    this[i] = (index, this[i].Item2);
                }

                if (this[i].Item2 == index)
                {
                    this[i] = (this[i].Item1, index - 1);
                }
                else if (this[i].Item2 == index - 1)
                {
                    this[i] = (this[i].Item1, index);
                }
            }

            // A pair such as (1,2) after moving 2 up becomes (2,1); Find and Contains still match
            // by value, but Contains((i,i)) is not affected because diagonals stay diagonal.
            Sort(CompareEffects);
        }

        /// <summary>
        /// Handles changes to the effects after a remove attribute.
        /// </summary>
        /// <param name="index">The index that was removed.</param>
        public void HandleRemoveAtt(int index)
        {
            // The loop runs backwards so RemoveAt does not shift entries that are still to be
            // visited.
            for (int i=Count-1; i>=0; --i)
            {
                // first check if the effect contains the index in which case it should be removed
                if (this[i].Item1 == index || this[i].Item2 == index)
                {
                    // Any interaction involving the removed attribute is dropped, including its
                    // diagonal.
                    this.RemoveAt(i);
                }
                else
                {   // adjust the rule indices that were on the high side of the removed one
                    // Indices above the removed one move down by one; for example, removing 1
                    // turns (2,4) into (1,3).
                    if (this[i].Item1 > index)
                    {
                        this[i] = (this[i].Item1-1, this[i].Item2);
                    }
                    if (this[i].Item2 > index)
                    {
                        this[i] = (this[i].Item1, this[i].Item2 - 1);
                    }
                }
            }

            // Sorting here restores the order after entries were shifted.
            Sort(CompareEffects);
        }

        /// <summary>
        /// Removes an effect with two attributes. In the order of which attribute was clicked first.
        /// </summary>
        /// <param name="attribute1">The first attribute.</param>
        /// <param name="attribute2">The second attribute.</param>
        public void RemoveEffect(int attribute1, int attribute2)
        {
            // Either order of the two attributes finds the same entry.
            int index = Find(attribute1, attribute2);
            if (index >= 0)
            {
                // Removing an entry keeps the sorted order, so no sort is needed here.
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns true if the input attribute is used in at least one interaction, false if it is not used at all
        /// </summary>
        /// <param name="attribute">The attribute to check if an interaction exists</param>
        public bool UsesAtt(int attribute)
        {
            // Diagonal entries count as a use as well.
            return Exists((x) => x.Item1 == attribute || x.Item2 == attribute);
        }

        /// <summary>
        /// Convert this ConjointEffects to an AttributeModel.
        /// </summary>
        /// <param name="attributeTable">Tge attribute table.</param>
        /// <returns><The AttributeModel that holds the selected effects.</returns>
        public IAttributeModel ToAttributeModel(IAttributeTable attributeTable)
        {
            // When the list is empty, every attribute gets full effect coding and no interactions
            // are added.
            AttributeModel result = new AttributeModel(attributeTable);

            // When the list is not empty, a diagonal (i,i) marks attribute i for full effect
            // coding and attributes without one get pure effect coding.
            if (Count > 0)
            {
                // start out with all attributes to full effects
                for (int i = 0; i < result.Count; ++i)
                {
                    // Contains matches the exact tuple, which works for diagonals because (i,i) is
                    // the same in either order.
                    result.AttributeCodingMethods[i] =  Contains((i,i)) ?
                                    AttributeCodingMethod.PartWorth :
                                    AttributeCodingMethod.Excluded;
                }

                // setup our interactions
                foreach ((int left, int right) in this)
                {   
                    // don't generate the diagonal
                    if (left != right)
                    {   // add our interaction
                        // Only off-diagonal pairs become model interactions; the diagonals have
                        // already been applied as coding methods.
                        result.Interactions.Add(new AttributeInteraction(left, right));
                    }
                }
            }
            else
            {   // set them all to full effects
                for (int i = 0; i < result.Count; ++i)
                {
                    result.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
                }
            }
            return result;
        }

        #region ISerializeSettings Members
        /// <summary>
        /// Converts the specified effects to a settings dictionary.
        /// </summary>
        /// <param name="key">Tne serialization key</param>
        /// <param name="a">Any extra arguments to send</param>
        /// <returns></returns>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] a)
        {
            // Layout is a "Count" key followed by Item1..ItemN, each holding a two-integer array;
            // the load method reads the same layout back.
            Dictionary<string, string> result = new();

            // save the count
            string newKey = SerializationSettingHelpers.CreateKey(key, "Count");
            // An empty list writes only Count = 0.
            result[newKey] = SerializationSettingHelpers.Serialize(Count);


            // save the effects
            for (int i = 0; i < Count; ++i)
            {
                // create the key
                newKey = SerializationSettingHelpers.CreateKey(key, $"Item{i + 1}");

                // create the value
                int[] e = {
                    this[i].Item1,
                    this[i].Item2
                };
                // The pair is serialised as a two-element int array in stored order.
                string effect = SerializationSettingHelpers.Serialize(e);

                // insert
                result[newKey] = effect;
            }

            return result;
        }

        /// <summary>
        /// Loads the effects from a settings dictionary.
        /// </summary>
        /// <param name="key">Tne serialization key</param>
        /// <param name="settings">The settings</param>
        /// <param name="a">Any extra arguments to send</param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] a)
        {

            // clear any existing effect
            Clear();

            // load the count
            string newKey = SerializationSettingHelpers.CreateKey(key, "Count");
            
            // The count decides how many Item keys are read; a shorter array or a missing key
            // breaks the load.
            int length = SerializationSettingHelpers.GetInt32(settings, newKey);

            // load the effects
            for (int i = 0; i < length; ++i)
            {
                // create the key
                newKey = SerializationSettingHelpers.CreateKey(key, $"Item{i + 1}");

                // load the raw data
                int[] effect = SerializationSettingHelpers.GetInt32Collection(settings, newKey).ToArray();

                // add the effect
                Add((effect[0],effect[1]));
            }

        }
        #endregion
        #region IPersistSettings Members
        /// <summary>
        /// Checks to check if the attributes are already used.
        /// </summary>
        /// <param name="attribute1">The first attribute</param>
        /// <param name="attribute2">The second attribute</param>
        /// <returns></returns>
        private bool EffectExists(int attribute1, int attribute2)
        {
            // Find returns -1 when the pair is absent, so any other value means the pair already
            // exists.
            return !Find(attribute1, attribute2).Equals(-1);
        }

        /// <summary>
        /// Comparison delegate for effect pairs passed to List.Sort()
        /// </summary>
        /// <param name="first">First attribute actuall a combination of the two.</param>
        /// <param name="second">Second attribute actuall a combination of the two.</param>
        private static int CompareEffects((int, int) first, (int, int) second)
        { // same exact effects
            // Equal pairs must return 0 so List.Sort sees a consistent comparer.
            if (first.Item1 == second.Item1 && first.Item2 == second.Item2)
            {
                return 0;
            }
            // Diagonals sort before every off-diagonal pair, in ascending order, for example
            // (0,0),(2,2),(0,1),(0,3),(1,2).
            var firstDiagonal = first.Item1 == first.Item2;
            var secondDiagonal = second.Item1 == second.Item2;
            // are both diagonal?
            if (firstDiagonal && secondDiagonal)
            {   // sort ascending
                if (first.Item1 < second.Item1) return -1;
                // Both diagonals but not equal always differ in Item1, so one of these two lines
                // returns.
                if (first.Item1 > second.Item1) return 1;
            }

            // first is diagonal
            if (firstDiagonal && !secondDiagonal)
            {   // diagonal first
                return -1;
            }

            // second is diagonal
            if (!firstDiagonal && secondDiagonal)
            {   // diagonal first
                return 1;
            }

            // they are not diagonals, so sort on the first attribute
            if (first.Item1 < second.Item1) return -1;
            if (first.Item1 > second.Item1) return 1;

            // the first attribute is the same, sort on the second attribute
            if (first.Item2 < second.Item2) return -1;
            if (first.Item2 > second.Item2) return 1;

            // Reachable only if both pairs match in both items, which the first check already
            // handles.
            throw new Exception("No appropriate rule was found");
        }
        /// <summary>
        /// Loads from a text stream.
        /// </summary>
        /// <param name="reader">The text stream reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">Dependencies for serialization.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // read the version
            int fileVersion = reader.ReadLineInt32();

            // check for file conversion
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                // An older version loads only if the reader agrees to convert; otherwise the load
                // is cancelled.
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 1:
                {
                    // The pairs are stored as they were saved and are not normalised or checked
                    // for duplicates; only the sort is applied afterwards.
                    int count = reader.ReadLineInt32();
                    Clear();
                    for (int i = 0; i < count; ++i)
                    {
                        int item1 = reader.ReadLineInt32();
                        int item2 = reader.ReadLineInt32();
                        Add((item1, item2));
                    }
                    // Sorting after loading keeps Equals and GetHashCode consistent with lists
                    // built through AddEffect.
                    Sort(CompareEffects);

                } break;

                default:
                    // Unknown versions throw instead of reading a layout that might not match.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }



        /// <summary>
        /// Saves to a text stream.
        /// </summary>
        /// <param name="writer">The text stream writer.</param>
        /// <param name="dependencies">Dependencies for serialization.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The order here is version, count, then two lines per pair, matching what Load
            // version 1 reads.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach((int item1, int item2) in this)
            {
                writer.WriteLine(item1);
                writer.WriteLine(item2);
            }
        }
        #endregion
        #region IEquatable<ConjointEffects> Members
        /// <summary>
        /// Determines if the new ConjointEffects is different.
        /// </summary>
        /// <param name="other">The other attribute.</param>
        /// <returns>True if they are the same, false otherwise.</returns>
        public bool Equals(ConjointEffects other)
        {
            // A null argument throws here.
            if (Count != other.Count)
            {
                return false;
            }

            // both lists should be sorted in the same pattern so we can compare one index at a time.
            for (int i = 0; i < Count; ++i)
            {
                (int attr1, int attr2) = this[i];
                (int attr1Other, int attr2Other) = other[i];
                // The comparison is by position, so two lists with the same pairs in a different
                // order are not equal.
                if (attr1 != attr1Other || attr2 != attr2Other)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Anything that is not a ConjointEffects, including null, is not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ConjointEffects c)
            {
                return Equals(c);
            }

            return false;
        }

        /// <summary>
        /// The hash depends on order, just as Equals does, so sorted lists with equal content hash
        /// the same.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Allow overflow to wrap around rather than throw an exception
            {
                int hash = 17; // Start with a prime number

                // generate the hash here
                foreach ((int attr1, int attr2) in this)
                {
                    // Multiplying by 31 mixes the two values by position, so (1,2) and (2,1) give
                    // different hashes.
                    hash = hash * 31 + attr1;
                    hash = hash * 31 + attr2;
                }

                return hash;
            }
        }

        #endregion


    }
}
