/*
 * Represents one conjoint task as a matrix of doubles, with one row per concept and one column per
 * attribute. Equality and hashing both walk every cell row by row, so tasks with equal matrices
 * compare equal and hash alike. The debug view shows the same matrix as nested brackets.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.Conjoint.Design {
  [DebuggerTypeProxy(typeof(ConjointTaskDebugView))]
  [DebuggerDisplay("{DebuggerDisplay,nq}")]
  [ExcludeFromCodeCoverage]
  public class ConjointTask : IEquatable<ConjointTask>, ICloneable<ConjointTask>, System.ICloneable {
    public const int MissingValue = 0;

    public ConjointTask() { }

    public ConjointTask(int conceptCount, int attributeCount) {
      // Rows are concepts and columns are attributes, matching the indexer and the nested loops
      // below.
      Concepts = MatrixExtensions.AllocateMatrix<double>(conceptCount, attributeCount);
    }

    public double[][] Concepts { get; set; }

    public int ConceptCount => Concepts.RowCount();
    public int AttributeCount => Concepts.ColumnCount();

    public double[] this[int concept] {
      get { return Concepts[concept]; }
      set { Concepts[concept] = value; }
    }

    /// <summary>
    /// A row of all zeros marks a none concept; a zero-width row also counts, since All is true on
    /// an empty sequence.
    /// </summary>
    public bool HasNoneConcept => Concepts.Any(c => c.All(x => x == 0d)); // i.e. None

    public override int GetHashCode() {
      unchecked {
        var hash = 17;

        for (var c = 0; c < ConceptCount; c++) {
          for (var a = 0; a < AttributeCount; a++) {
            // Row-major fold seeded with 17 and multiplied by 31; unchecked lets overflow wrap.
            hash = hash * 31 + Concepts[c][a].GetHashCode();
          }
        }

        return hash;
      }
    }

    public bool Equals(ConjointTask other) {
      // Equals(object) filters out null before delegating here.
      if (ConceptCount != other.ConceptCount) { return false; }
      if (AttributeCount != other.AttributeCount) { return false; }

      for (var c = 0; c < ConceptCount; c++) {
        if (!Concepts[c].SequenceEqual(other.Concepts[c])) {
          return false;
        }
      }

      return true;
    }

    public override bool Equals(object obj) {
      var other = obj as ConjointTask;
      return other != null && Equals(other);
    }

    public ConjointTask Clone() {
      return new ConjointTask() {
        Concepts = Concepts.Copy()
      };
    }

    object System.ICloneable.Clone() {
      return Clone();
    }

    /// <summary>
    /// A null Concepts interpolates as empty text, giving just "Concepts = ".
    /// </summary>
    private string DebuggerDisplay => $"Concepts = {new ConjointTaskDebugView(this).ConceptsPreview}";
  }

  [ExcludeFromCodeCoverage]
  internal class ConjointTaskDebugView {
    private readonly ConjointTask _model;

    public ConjointTaskDebugView(ConjointTask model) {
      _model = model;
    }

    public string ConceptsPreview => _model.Concepts == null ? null : "[" + string.Join(", ", _model.Concepts.Select(row => "[" + string.Join(", ", row.Select(d => d.ToString())) + "]")) + "]";
  }
}
