using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes {
  /// <summary>
  /// Represents an sorted dictionary with the string data type. Keys represent integers that correspond
  /// to a particular anchor. Values represent the string within the dictionary that correspond to each integer key.
  /// Not ordered by the string value, but rather by the key.
  /// </summary>
  public class AcaImportancesDictionary : SortedDictionary<int, string>, ICloneable<AcaImportancesDictionary> {
    #region Constructors and Destructors

    /// <summary>
    /// Constructor that initializes a new instance of the <see cref="AcaImportancesDictionary"/> class, creating the dictionary.
    /// </summary>
    public AcaImportancesDictionary() {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Handles the result of an insertion of anchors into an AnchorList.
    /// </summary>
    /// <param name="insertIndex">The index to insert the anchors at.</param>
    /// <param name="count">The number of anchors to insert.</param>
    public void HandleAddIndices(int insertIndex, int count) {
      // Keys are copied to an array first, because moving an entry changes the dictionary and
      // would break enumeration over the live key collection.
      var keys = Keys.ToArray();
      // The walk runs from the highest key down so that a shifted key never lands on an entry that
      // has not moved yet. With keys 2,3 and count 1, moving 2 to 3 first would collide with the
      // existing 3.
      for (var i = keys.Length - 1; i >= 0; i--) {
        var key = keys[i];
        if (key >= insertIndex) {
          MoveEntryToNewKey(key, key + count);
        }
      }
    }

    /// <summary>
    /// Handles the result of a deletion of anchors into an AnchorList.
    /// </summary>
    /// <param name="indices">The indices of the anchors to delete.</param>
    public void HandleDeleteIndices(IEnumerable<int> indices) {
      // Deletions are applied from the highest index down, so each removal only shifts keys above
      // it and the lower indices still to be removed keep their meaning. Deleting 1 and 3 from
      // keys 0..4 leaves 0,1,2 either way, but only in this order.
      foreach (var index in indices.OrderByDescending(i => i).ToArray()) {
        // First remove the entry
        Remove(index);

        // Now we have a hole where we removed one. We need to move all of the entries above that location down one.
        var positionsToMove = new List<KeyValuePair<int, string>>();

        // We can't modify what we loop over, so make a list of modified positions.
        foreach (var entry in this) {
          // Find all keys above the removed entry
          if (entry.Key > index) {
            positionsToMove.Add(entry);
          }
        }

        // Now actually move all entries
        foreach (var entry in positionsToMove) {
          // Entries are taken in ascending key order, so each key minus one is already free,
          // because the removed hole or the entry just moved down made room for it.
          Remove(entry.Key);
          Add(entry.Key - 1, entry.Value);
        }
      }
    }

    /// <summary>
    /// Handles the result of a move down of indices.
    /// </summary>
    /// <param name="indices">The indices of the anchors that were moved down.</param>
    public void HandleMoveIndicesDown(IEnumerable<int> indices) {
      // Moving down goes from the highest index first, so a run such as 2,3 becomes 3,4 without
      // swapping the same value twice.
      foreach (var index in indices.OrderByDescending(x => x)) {
        SwapEntries(index, index + 1);
      }
    }

    /// <summary>
    /// Handles the result of a move up of indices.
    /// </summary>
    /// <param name="indices">The indices of the anchors that were moved up.</param>
    public void HandleMoveIndicesUp(IEnumerable<int> indices) {
      // Moving up goes from the lowest index first for the same reason. The run 2,3 becomes 1,2.
      foreach (var index in indices.OrderBy(x => x)) {
        SwapEntries(index, index - 1);
      }
    }

    /// <summary>
    /// Loads an instance of the class represented as a text block.
    /// </summary>
    /// <param name="reader">The reader to read the text block from.</param>
    public void LoadAsTextBlocks(TextStreamReader reader) {
      // Loading replaces the whole content. The format is a count and then, for each entry, a key
      // line followed by a text block, which is the same order SaveAsTextBlocks writes.
      Clear();

      var count = reader.ReadLineInt32();
      for (var i = 0; i < count; i++) {
        var key = reader.ReadLineInt32();
        var value = reader.ReadTextBlock();

        // Add throws on a duplicate key, so a stream with a repeated key fails to load rather than
        // overwriting.
        Add(key, value);
      }
    }

    /// <summary>
    /// Saves an instance of the class as a text block.
    /// </summary>
    /// <param name="writer">The writer to write the text block to.</param>
    public void SaveAsTextBlocks(TextStreamWriter writer) {
      writer.WriteLine(Count);
      foreach (var x in this) {
        writer.WriteLine(x.Key);
        writer.WriteTextBlock(x.Value);
      }
    }

    /// <summary>
    /// Implementation of IClonable.
    /// </summary>
    /// <returns>
    /// A new <see cref="object"/> that is a copy of this instance.
    /// </returns>
    object ICloneable.Clone() {
      return Clone();
    }

    /// <summary>
    /// Returns a new copy of the object.
    /// </summary>
    public AcaImportancesDictionary Clone() {
      var clone = new AcaImportancesDictionary();

      // The values are strings, so copying the pairs gives an independent dictionary.
      foreach (var x in this) {
        clone.Add(x.Key, x.Value);
      }

      return clone;
    }

    /// <summary>
    /// Moves an entry from the oldKey to the newKey.
    /// </summary>
    /// <param name="oldKey">The old key.</param>
    /// <param name="newKey">The new key.</param>
    private void MoveEntryToNewKey(int oldKey, int newKey) {
      var valueOldKey = this[oldKey];

      Remove(oldKey);
      Add(newKey, valueOldKey);
    }

    /// <summary>
    /// Swaps two entries.
    /// </summary>
    /// <param name="oldIndex">One entry.</param>
    /// <param name="newIndex">Another entry.</param>
    private void SwapEntries(int oldIndex, int newIndex) {
      // An index that holds no text only takes the neighbour's text, if any. A missing neighbour
      // just takes the moved entry, so text stays tied to its anchor position.
      if (!ContainsKey(oldIndex)) {
        if (ContainsKey(newIndex)) {
          MoveEntryToNewKey(newIndex, oldIndex);
        }
        return;
      }

      var moveData = this[oldIndex];

      if (ContainsKey(newIndex)) {
        var data = this[newIndex];

        this[oldIndex] = data;
        this[newIndex] = moveData;
      } else {
        Remove(oldIndex);
        Add(newIndex, moveData);
      }
    }
    #endregion
  }
}
