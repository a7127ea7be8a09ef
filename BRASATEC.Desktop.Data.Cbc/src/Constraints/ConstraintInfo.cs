/*
 * Holds an editable, ordered list of CBC constraints behind an API that takes and returns
 * zero-based attribute and level numbers but stores them one higher in the constraint objects.
 * Typed Get, Set and Add methods check the index, then read the entry, update it in place or
 * replace it. Each change calls SetDirty, which sets the sticky IsDirty flag and raises
 * DirtyChanged, and every mutator returns IsDirty. When Enabled, QueryErrors rewrites the level
 * and two-attribute constraints so they all point one way, runs the recursive cycle tests on them,
 * and reports at most one error of each kind, using labels from the supplied attribute table.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using CbcConstraints = BRASATEC.Analysis.Cbc.Constraints;
using AbstractConstraintInfo = BRASATEC.Desktop.Data.Cbc.Constraints;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    public interface IConstraintInfo
    {
        bool Enabled { get; }

        int ConstraintCount { get; }

        CbcConstraints.CbcConstraint[] Constraints { get; }

        CbcConstraints.CbcConstraintType GetConstraintType(int idx);

        CbcConstraints.CbcLevelConstraint GetLevelConstraint(int idx);

        void GetLevelConstraint(int idx, out int attribute, out int level1, out int level2);

        bool SetLevelConstraint(int idx, int attribute, int level1, int level2);

        bool AddLevelConstraint(int attribute, int level1, int level2);

        CbcConstraints.CbcLinearZeroConstraint GetLinearZeroConstraint(int idx);

        void GetLinearZeroConstraint(int idx, out int attribute,
            out CbcConstraints.CbcConstraintComparator comparator);

        bool SetLinearZeroConstraint(int idx, int attribute, CbcConstraints.CbcConstraintComparator comparator);

        bool AddLinearZeroConstraint(int attribute, CbcConstraints.CbcConstraintComparator comparator);

        CbcConstraints.CbcTwoLinearsConstraint GetTwoLinearsConstraint(int idx);

        void GetTwoLinearsConstraint(int idx, out int attribute1,
            out CbcConstraints.CbcConstraintComparator comparator, out int attribute2);

        bool SetTwoLinearsConstraint(int idx, int attribute1,
            CbcConstraints.CbcConstraintComparator comparator, int attribute2);

        bool AddTwoLinearsConstraint(int attribute1,
            CbcConstraints.CbcConstraintComparator comparator, int attribute2);

        bool AddConstraint(CbcConstraints.CbcConstraint con);

        bool RemoveConstraint(int idx);
    }

    /// <summary>
    /// Besides the constraint list, the only state is Enabled, IsDirty and the set of dirty
    /// handlers.
    /// </summary>
    public class ConstraintInfo : IConstraintInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        private List<CbcConstraints.CbcConstraint> _constraints = new List<CbcConstraints.CbcConstraint>();

        public ConstraintInfo()
        {

        }

        public bool Enabled { get; set; }

        public int ConstraintCount
        {
            get { return _constraints.Count; }
        }

        /// <summary>
        /// The getter returns a new array on each call, but its elements are the same objects as in
        /// the list, so editing one changes this instance without marking it dirty. The setter
        /// copies the given array into a new list and does not call SetDirty.
        /// </summary>
        public CbcConstraints.CbcConstraint[] Constraints
        {
            get { return _constraints.ToArray(); }
            set { _constraints = new List<CbcConstraints.CbcConstraint>(value); }
        }

        public CbcConstraints.CbcConstraintType GetConstraintType(int idx)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            return _constraints[idx].Type;
        }

        public CbcConstraints.CbcLevelConstraint GetLevelConstraint(int idx)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            // The as-cast gives null when the entry is of another type, whereas the out-parameter
            // overload throws. The returned object carries the stored one-based numbers.
            return _constraints[idx] as CbcConstraints.CbcLevelConstraint;
        }

        public void GetLevelConstraint(int idx, out int attribute, out int level1, out int level2)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            if (!(_constraints[idx] is CbcConstraints.CbcLevelConstraint))
            {
                throw new System.ArgumentException("Invalid constraint type", "idx");
            }

            var temp = _constraints[idx] as CbcConstraints.CbcLevelConstraint;
            // Converts the stored one-based values back to zero-based: stored Attribute 3, Level1
            // 1, Level2 2 comes out as 2, 0, 1.
            attribute = temp.Attribute - 1;
            level1 = temp.Level1 - 1;
            level2 = temp.Level2 - 1;
        }

        /// <summary>
        /// If the entry is already a level constraint it is updated and keeps its Comparator.
        /// Otherwise whatever was at that index is overwritten with a new level constraint.
        /// </summary>
        public bool SetLevelConstraint(int idx, int attribute, int level1, int level2)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }

            if (_constraints[idx] is CbcConstraints.CbcLevelConstraint)
            {
                var temp = _constraints[idx] as CbcConstraints.CbcLevelConstraint;
                // Only a real change marks the object dirty. The comparison uses the shifted
                // values, so passing back the numbers read from the out-parameter getter changes
                // nothing.
                if (attribute + 1 != temp.Attribute ||
                    level1 + 1 != temp.Level1 ||
                    level2 + 1 != temp.Level2)
                {
                    temp.Attribute = attribute + 1;
                    temp.Level1 = level1 + 1;
                    temp.Level2 = level2 + 1;
                    SetDirty();
                }
            }
            else
            {
                _constraints[idx] = new CbcConstraints.CbcLevelConstraint(attribute + 1, level1 + 1, level2 + 1);
                SetDirty();
            }
            // Returns the accumulated flag, not whether this call changed anything: once any
            // earlier edit has set IsDirty, this stays true until ClearDirty.
            return this.IsDirty;
        }

        public bool AddLevelConstraint(int attribute, int level1, int level2)
        {
            // Shifts to one-based storage, so AddLevelConstraint(0, 2, 3) stores Attribute 1,
            // Level1 3, Level2 4. The entry is always appended and marked dirty, even when an
            // identical one already exists.
            _constraints.Add(new CbcConstraints.CbcLevelConstraint(attribute + 1, level1 + 1, level2 + 1));
            SetDirty();
            return this.IsDirty;
        }

        public CbcConstraints.CbcLinearZeroConstraint GetLinearZeroConstraint(int idx)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            // As with levels, a mismatched type gives null here rather than an exception.
            return _constraints[idx] as CbcConstraints.CbcLinearZeroConstraint;
        }

        public void GetLinearZeroConstraint(int idx, out int attribute, out CbcConstraints.CbcConstraintComparator comparator)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            if (!(_constraints[idx] is CbcConstraints.CbcLinearZeroConstraint))
            {
                throw new System.ArgumentException("Invalid constraint type", "idx");
            }

            var temp = _constraints[idx] as CbcConstraints.CbcLinearZeroConstraint;
            attribute = temp.Attribute - 1;
            comparator = temp.Comparator;
        }

        public bool SetLinearZeroConstraint(int idx, int attribute, CbcConstraints.CbcConstraintComparator comparator)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }

            if (_constraints[idx] is CbcConstraints.CbcLinearZeroConstraint)
            {
                var temp = _constraints[idx] as CbcConstraints.CbcLinearZeroConstraint;
                if (attribute + 1 != temp.Attribute ||
                    comparator != temp.Comparator)
                {
                    temp.Attribute = attribute + 1;
                    temp.Comparator = comparator;
                    SetDirty();
                }
            }
            else
            {
                // A constraint of a different type at this index is replaced outright, not
                // converted.
                _constraints[idx] = new CbcConstraints.CbcLinearZeroConstraint(attribute + 1, comparator);
                SetDirty();
            }
            return this.IsDirty;
        }

        public bool AddLinearZeroConstraint(int attribute, CbcConstraints.CbcConstraintComparator comparator)
        {
            _constraints.Add(new CbcConstraints.CbcLinearZeroConstraint(attribute + 1, comparator));
            SetDirty();
            return this.IsDirty;
        }

        public CbcConstraints.CbcTwoLinearsConstraint GetTwoLinearsConstraint(int idx)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            return _constraints[idx] as CbcConstraints.CbcTwoLinearsConstraint;
        }

        public void GetTwoLinearsConstraint(int idx, out int attribute1,
            out CbcConstraints.CbcConstraintComparator comparator, out int attribute2)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            if (!(_constraints[idx] is CbcConstraints.CbcTwoLinearsConstraint))
            {
                throw new System.ArgumentException("Invalid constraint type", "idx");
            }

            var temp = _constraints[idx] as CbcConstraints.CbcTwoLinearsConstraint;
            // Both attributes are returned zero-based, and the comparator is passed through
            // unchanged.
            attribute1 = temp.Attribute1 - 1;
            comparator = temp.Comparator;
            attribute2 = temp.Attribute2 - 1;
        }

        public bool SetTwoLinearsConstraint(int idx, int attribute1,
            CbcConstraints.CbcConstraintComparator comparator, int attribute2)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }

            if (_constraints[idx] is CbcConstraints.CbcTwoLinearsConstraint)
            {
                var temp = _constraints[idx] as CbcConstraints.CbcTwoLinearsConstraint;
                // A difference in any one of the three fields triggers the in-place update of all
                // three.
                if (attribute1 + 1 != temp.Attribute1 ||
                    comparator != temp.Comparator ||
                    attribute2 + 1 != temp.Attribute2)
                {
                    temp.Attribute1 = attribute1 + 1;
                    temp.Comparator = comparator;
                    temp.Attribute2 = attribute2 + 1;
                    SetDirty();
                }
            }
            else
            {
                _constraints[idx] = new CbcConstraints.CbcTwoLinearsConstraint(attribute1 + 1, comparator, attribute2 + 1);
                SetDirty();
            }

            return this.IsDirty;
        }

        public bool AddTwoLinearsConstraint(int attribute1,
            CbcConstraints.CbcConstraintComparator comparator, int attribute2)
        {
            _constraints.Add(new CbcConstraints.CbcTwoLinearsConstraint(attribute1 + 1, comparator, attribute2 + 1));
            SetDirty();
            return this.IsDirty;
        }
        /// <summary>
        /// Unlike the typed Add methods, the object is stored exactly as given with no shift, so
        /// its numbers must already be one-based.
        /// </summary>
        public bool AddConstraint(CbcConstraints.CbcConstraint con)
        {
            _constraints.Add(con);
            SetDirty();
            return this.IsDirty;
        }

        /// <summary>
        /// Entries after idx move down one place, so any indexes callers hold for them shift by
        /// one.
        /// </summary>
        public bool RemoveConstraint(int idx)
        {
            if (idx < 0 || idx >= _constraints.Count)
            {
                throw new System.ArgumentException("Invalid index", "idx");
            }
            _constraints.RemoveAt(idx);
            SetDirty();
            return this.IsDirty;
        }

        private event DirtyEventHandler EventDirtyChanged;
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // A handler already in the invocation list is not added again, so subscribing
                // twice still gives one call per notification.
                if (EventDirtyChanged == null || !EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    EventDirtyChanged += value;
                }
            }
            remove
            {
                EventDirtyChanged -= value;
            }
        }

        /// <summary>
        /// Excluded from XmlSerializer reading and writing.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            bool isDirty = true;
            IsDirty |= isDirty;

            // Raised on every call, even when the object was already dirty, and always with Dirty,
            // because IsDirty is true at this point.
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            // Only this method resets the flag, and it notifies handlers with NotDirty.
            IsDirty = false;

            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
        {
            var results = new ErrorQueryResultList();

            // When disabled, an empty result is returned and dependencies is never examined. When
            // enabled, dependencies must hold exactly one entry or the method throws.
            if (Enabled)
            {
                if (dependencies == null || dependencies.Count != 1)
                {
                    throw new System.ArgumentException("Invalid dependency count", "dependencies");
                }

                // A missing AttributeTable key throws KeyNotFoundException, and a value of another
                // type throws InvalidCastException.
                var attribTable = (IAttributeTable)dependencies["AttributeTable"];

                // Copies each level constraint, swapping the two levels of GreaterThan ones. The
                // cycle test reads only Level1 and Level2, so after this step every copy points
                // the same way, and the stored constraints are left untouched.
                var levelCon = new List<CbcConstraints.CbcLevelConstraint>();
                foreach (CbcConstraints.CbcLevelConstraint c in _constraints.Where
                    ((c) => c as CbcConstraints.CbcLevelConstraint != null))
                {
                    if (c.Comparator == CbcConstraints.CbcConstraintComparator.GreaterThan)
                    {
                        levelCon.Add(new CbcConstraints.CbcLevelConstraint(c.Attribute, c.Level2, c.Level1));
                    }
                    else
                    {
                        levelCon.Add(new CbcConstraints.CbcLevelConstraint(c.Attribute, c.Level1, c.Level2));
                    }
                }

                // Stops at the first constraint found in a cycle, so only one circular-logic error
                // is reported however many cycles exist. The label lookups subtract one because
                // the stored numbers are one-based.
                foreach (var con in levelCon)
                {
                    if (CircularLevelTest(levelCon, con.Attribute, con.Level1, con.Level2))
                    {
                        results.Add(ErrorQueryResultType.Error, $"The constraints contain circular logic involving attribute '{attribTable[con.Attribute - 1].Label}', level '{attribTable[con.Attribute - 1][con.Level1 - 1].Label}'.");
                        break;
                    }
                }

                // Applies the same rewrite to two-attribute constraints. GreaterThan becomes
                // LessThan with the attributes swapped, so 3 GreaterThan 5 becomes 5 LessThan 3.
                // Any other comparator is recorded as LessThan in the original order.
                var linCon = new List<CbcConstraints.CbcTwoLinearsConstraint>();
                foreach (CbcConstraints.CbcTwoLinearsConstraint c in _constraints.Where
                    ((c) => c as CbcConstraints.CbcTwoLinearsConstraint != null))
                {
                    if (c.Comparator == CbcConstraints.CbcConstraintComparator.GreaterThan)
                    {
                        linCon.Add(new CbcConstraints.CbcTwoLinearsConstraint(c.Attribute2,
                            CbcConstraints.CbcConstraintComparator.LessThan, c.Attribute1));
                    }
                    else
                    {
                        linCon.Add(new CbcConstraints.CbcTwoLinearsConstraint(c.Attribute1,
                            CbcConstraints.CbcConstraintComparator.LessThan, c.Attribute2));
                    }
                }

                // Also reports at most one error, naming the first attribute of the first
                // constraint that closes a cycle.
                foreach (var con in linCon)
                {
                    if (CircularTwoLinearsTest(linCon, con.Attribute1, con.Attribute2))
                    {
                        results.Add(ErrorQueryResultType.Error, $"The constraints contain circular logic involving attribute '{attribTable[con.Attribute1 - 1].Label}'.");
                        break;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Depth-first search for a path back to level a within attribute att. It follows
        /// constraints from Level1 to Level2, starting at level b, and drops the constraint just
        /// used at each step, so recursion depth is bounded by the constraint count. Example: for
        /// attribute 1 with pairs 1 to 2, 2 to 3 and 3 to 1, testing a=1, b=2 takes 2 to 3, then
        /// from 3 finds 3 to 1. Its Level2 equals a, so the method returns true.
        /// </summary>
        internal static bool CircularLevelTest(IEnumerable<CbcConstraints.CbcLevelConstraint> constraints,
            int att, int a, int b)
        {
            foreach (var x in constraints.Where((x) => x.Attribute == att && x.Level1 == b))
            {
                // A pair whose two levels are equal counts as circular, because it matches itself
                // with Level2 equal to a.
                if (x.Level2 == a ||
                    ConstraintInfo.CircularLevelTest(constraints.Where((y) => y != x),
                    att, a, x.Level2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the same search across attributes, following constraints from Attribute1 to
        /// Attribute2 starting at b and returning true on reaching a. An attribute compared with
        /// itself is therefore reported as circular.
        /// </summary>
        internal static bool CircularTwoLinearsTest(IEnumerable<CbcConstraints.CbcTwoLinearsConstraint> constraints,
            int a, int b)
        {
            foreach (var x in constraints.Where((x) => x.Attribute1 == b))
            {
                if (x.Attribute2 == a ||
                    ConstraintInfo.CircularTwoLinearsTest(constraints.Where((y) => y != x),
                    a, x.Attribute2))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
