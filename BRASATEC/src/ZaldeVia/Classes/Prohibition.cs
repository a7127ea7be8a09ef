using System;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>Defines the Prohibition object.</summary>
    /// <seealso cref="ICloneable{T}" />
    public class Prohibition : List<(int Attribute, int Level)>, ICloneable<Prohibition>, IEquatable<Prohibition>, IPersistProjectData
    {
        #region Constants

        private const int CurrentFileVersion = 2;

        #endregion

        #region Constructors/Destructors

        /// <summary>Initializes an instance of the <see cref="Prohibition" /> class.</summary>
        public Prohibition() : base()
        { }

        #endregion

        #region Methods

        /// <summary>Returns a <see cref="string" /> that represents this instance.</summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Pairs are laid out concept by concept. Each concept lists the same attributes in the
            // same order, so a slash is placed every Count / concepts items. For example, 6 pairs
            // over 2 concepts puts "/" before index 3.
            var concepts = ConceptCount;
            var builder = new StringBuilder();
            for (var index = 0; index < Count; index++)
            {
                if (index > 0)
                {
                    builder.Append(" ");
                    if (concepts > 1 && (index % Convert.ToInt32(Count / (double) concepts)) == 0)
                    {
                        builder.Append("/ ");
                    }
                }

                // Attributes and levels are zero-based inside the list and shown one-based.
                builder.Append($"({this[index].Attribute + 1}, {this[index].Level + 1})");
            }

            return builder.ToString();
        }

        /// <summary>Gets the attribute count.</summary>
        /// <value>The attribute count.</value>
        public int AttributeCount => (Count == 0 ? 0 : Convert.ToInt32(Count / (double) ConceptCount));

        /// <summary>Gets the number of concepts.</summary>
        /// <value>The number of concepts.</value>
        public int ConceptCount
        {
            get
            {
                // A concept is counted each time the first pair's attribute appears again. This
                // relies on each concept starting with that same attribute.
                var startingAttribute = 0;
                var count = 0;
                if (Count > 0)
                {
                    startingAttribute = this[0].Item1;
                    
                    //first one is different so no plus one required
                    count = 1;
                }

                for (var index = 1; index < Count; index++)
                {
                    if (this[index].Item1 == startingAttribute)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>Handles the insert att.</summary>
        /// <param name="att">The att.</param>
        public void HandleInsertAtt(int att)
        {
            // Attributes at or after the insert point shift up by one, keeping their levels.
            for (int each = 0; each < Count; each++)
            {
                if (this[each].Item1 >= att)
                {
                    var setting = (this[each].Item1 + 1, this[each].Item2);
                    this[each] = setting;
                }
            }
        }

        /// <summary>Handles the remove att.</summary>
        /// <param name="att">The att.</param>
        public void HandleRemoveAtt(int att)
        {
            for (int each = 0; each < Count; each++)
            {
                // Pairs for the removed attribute itself are left unchanged. Only later attributes
                // shift down.
                if (this[each].Item1 > att)
                {
                    var setting = (this[each].Item1 - 1, this[each].Item2);
                    this[each] = setting;
                }
            }
        }

        /// <summary>Handles the move att up.</summary>
        /// <param name="att">The att.</param>
        public void HandleMoveAttUp(int att)
        {
            var attrsChanged = false;
            //we will be swapping the positions, the attribute and the one between it and the level above
            var numConcepts = ConceptCount;
            for (var index = 0; index < Count; index++)
            {
                if (this[index].Item1 == att)
                {
                    var setting = (att-1, this[index].Item2);
                    this[index] = setting;
                    attrsChanged = true;
                }
                else if (this[index].Item1 == att - 1)
                {
                    var setting = (att, this[index].Item2);
                    this[index] = setting;
                    attrsChanged = true;
                }
            }

            if (attrsChanged)
            {
                // After renumbering, the attributes within a concept can be out of order. They are
                // re-sorted so every concept lists them ascending again, which ToString and
                // ConceptCount depend on.
                SortWithinConcepts(numConcepts);
            }
        }

        /// <summary>Handles the move att down.</summary>
        /// <param name="att">The att.</param>
        public void HandleMoveAttDown(int att)
        {
            var attrsChanged = false;
            //we will be swapping the positions, the attribute and the one between it and the level below
            var numConcepts = ConceptCount;
            for (var index = 0; index < Count; index++)
            {
                if (this[index].Item1 == att)
                {
                    var setting = (att + 1, this[index].Item2);
                    this[index] = setting;
                    attrsChanged = true;
                }
                else if (this[index].Item1 == att + 1)
                {
                    var setting = (att, this[index].Item2);
                    this[index] = setting;
                    attrsChanged = true;
                }
            }

            if (attrsChanged)
            {
                SortWithinConcepts(numConcepts);
            }
        }

        /// <summary>Handles the insert level.</summary>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public void HandleInsertLev(int att, int lev)
        {
            for (var each = 0; each < Count; each++)
            {
                // Only levels of the given attribute move. Levels at or after lev shift up by one.
                if (this[each].Item1 == att && this[each].Item2 >= lev)
                {
                    var setting = (this[each].Item1, this[each].Item2 + 1);
                    this[each] = setting;
                }
            }
        }

        /// <summary>Handles the remove level.</summary>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public void HandleRemoveLev(int att, int lev)
        {
            for (var each = 0; each < Count; each++)
            {
                if (this[each].Item1 == att)
                {
                    // Levels equal to lev stay where they are. Only higher levels shift down.
                    if (this[each].Item2 > lev)
                    {
                        var setting = (this[each].Item1, this[each].Item2 - 1);
                        this[each] = setting;
                    }
                }
            }
        }

        /// <summary>Handles the move level up.</summary>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public void HandleMoveLevUp(int att, int lev)
        {
            for (var each = 0; each < Count; each++)
            {
                // Levels lev and lev-1 of the attribute swap numbers. Both branches test the
                // original value, so no pair is changed twice.
                if (this[each].Item1 == att && this[each].Item2 == lev)
                {
                    var setting = (this[each].Item1, lev-1);
                    this[each] = setting;
                }
                else if (this[each].Item1 == att && this[each].Item2 == lev - 1)
                {
                    var setting = (this[each].Item1, lev);
                    this[each] = setting;
                }
            }
        }

        /// <summary>Handles the move level down.</summary>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public void HandleMoveLevDown(int att, int lev)
        {
            for (var each = 0; each < Count; each++)
            {
                // Levels lev and lev+1 of the attribute swap numbers, in the same way as
                // HandleMoveLevUp.
                if (this[each].Item1 == att && this[each].Item2 == lev)
                {
                    var setting = (this[each].Item1, lev + 1);
                    this[each] = setting;
                }
                else if (this[each].Item1 == att && this[each].Item2 == lev + 1)
                {
                    var setting = (this[each].Item1, lev);
                    this[each] = setting;
                }
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>A clone of this instance.</returns>
        object ICloneable.Clone() => Clone();

        /// <summary>Clones this instance.</summary>
        /// <returns>A clone of this instance.</returns>
        public Prohibition Clone()
        {
            var clone = new Prohibition();
            for (var each = 0; each < Count; each++)
            {
                clone.Add((this[each].Item1, this[each].Item2));
            }

            return clone;
        }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Prohibition other)
        {
            // Equality is by order as well as content, so the same pairs in a different order are
            // not equal.
            if (other.Count != Count)
            {
                return false;
            }

            for (var i = 0; i < Count; i++)
            {
                if (other[i].Item1 != this[i].Item1 || other[i].Item2 != this[i].Item2)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Loads the current object with data from the reader.</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">The dependencies for the load.</param>
        /// <exception cref="InvalidFileVersionException">Invalid file version.</exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // Older files are read only after the reader agrees to convert. Newer versions fall
            // through to the default case and are rejected.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action readAction;
            switch (fileVersion)
            {
                case 1:
                    // Version 1 always held exactly two pairs, with no count line.
                    readAction = () =>
                    {
                        Clear();
                        int attNum = reader.ReadLineInt32();
                        int lev = reader.ReadLineInt32();

                        int attNum2 = reader.ReadLineInt32();
                        int lev2 = reader.ReadLineInt32();

                        Add((attNum, lev));
                        Add((attNum2, lev2));
                    };
                    break;
                case 2:
                    readAction = () =>
                    {
                        Clear();
                        int numPairs = reader.ReadLineInt32();
                        for (int each = 0; each < numPairs; each++)
                        {
                            int attNum = reader.ReadLineInt32();
                            int lev = reader.ReadLineInt32();
                            this.Add((attNum, lev));
                        }
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            readAction(); // This is the actual read statement.
        }

        /// <summary>Saves the data from the current object to the writer.</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="dependencies">The dependencies for the save.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            // The pair count comes before the pairs, so the version 2 load knows how many to read.
            writer.WriteLine(this.Count);
            for (var each = 0; each < this.Count; each++)
            {
                writer.WriteLine(this[each].Item1);
                writer.WriteLine(this[each].Item2);
            }
        }
        
        private void SortWithinConcepts(int lNumConcepts)
        {                    
            // Each concept block is treated as a run of Count / concepts pairs. The pairs in each
            // block are sorted by attribute with an in-place exchange sort, and levels travel with
            // their attribute.
            int attrsPerConcept = Convert.ToInt32(Count / (double)lNumConcepts);

            for (int iCurrentConcept = 0; iCurrentConcept < lNumConcepts; iCurrentConcept++)
            {
                int iStart = iCurrentConcept * attrsPerConcept;
                int iEnd = iStart + attrsPerConcept - 1;
                for (int iCur = iStart; iCur < iEnd; iCur++)
                {
                    for (int iBy = iCur+1; iBy <= iEnd; iBy++)
                    {
                        if (this[iCur].Item1 > this[iBy].Item1)
                        {
                            //swap
                            this.Swap(iCur, iBy);
                        }
                    }
                }
            }
        }

        #endregion

        public int GetNumConcepts() => ConceptCount;

        public void AddAttLev(int att, int lev) => Add((att, lev));

        public void GetAttLev(int index, out int att, out int lev) => (att, lev) = this[index];

        private int _iteratorIndex;

        public void InitializeIterator() => _iteratorIndex = 0;

        /// <summary>
        /// Gives the next pair with the concept it belongs to (pairs are stored concept by
        /// concept); false once every pair has been given.
        /// </summary>
        public bool GetNext(ref int concept, ref int att, ref int lev)
        {
            if (_iteratorIndex >= Count)
            {
                return false;
            }
            concept = _iteratorIndex / AttributeCount;
            (att, lev) = this[_iteratorIndex++];
            return true;
        }
    }
}
