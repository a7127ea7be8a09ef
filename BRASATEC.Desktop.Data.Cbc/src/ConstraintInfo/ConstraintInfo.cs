/*
 * Keeps an editable, ordered list of constraints of three kinds: level, linear-zero and
 * two-linears. Callers use zero-based attribute and level indices, while the stored constraint
 * objects hold one-based numbers, so every getter subtracts 1 and every setter or adder adds 1.
 * Each successful add, replace, change or remove marks the object dirty and raises DirtyChanged.
 * The flag stays set until ClearDirty is called. When Enabled, QueryErrors looks for circular
 * ordering among level constraints and among two-linears constraints. It resolves names through an
 * attribute table passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.ConstraintInfo
{
    public class ConstraintInfo : IConstraintInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// The getter hands out a new array, so editing it leaves the list unchanged. The setter
        /// copies the given elements into a fresh list and does not mark the object dirty.
        /// </summary>
        public CbcConstraint[] Constraints
        {
            get
            {
                return _constraints.ToArray();
            }
            set
            {
                _constraints = new List<CbcConstraint>(value);
            }
        }

        #region IConstraintInfo Implementation

        /// <summary>
        /// Backing store for every member below; list order is the index order used by all idx
        /// parameters.
        /// </summary>
        private List<CbcConstraint> _constraints = new List<CbcConstraint>();

        public ConstraintInfo()
        {
        }

        public int ConstraintCount
        {
            get
            {
                return _constraints.Count;
            }
        }

        public CbcConstraintType GetConstraintType(int idx)
        {
            // Valid indices are 0 to ConstraintCount - 1; an empty list rejects every index.
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            return _constraints[idx].Type;
        }

        public CbcLevelConstraint GetLevelConstraint(int idx)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            // Returns null rather than throwing when the entry at idx is of another kind.
            return _constraints[idx] as CbcLevelConstraint;
        }

        public void GetLevelConstraint(int idx, ref int iAtt, ref int iLev1, ref int iLev2)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            // Unlike the single-argument overload, this overload throws when the entry is not a
            // level constraint.
            if (!(_constraints[idx] is CbcLevelConstraint))
            {
                throw new ArgumentException();
            }
            var c = _constraints[idx] as CbcLevelConstraint;
            // Stored values are one-based; a stored Attribute 3, Level1 1, Level2 2 comes back as
            // 2, 0, 1.
            iAtt = c.Attribute - 1;
            iLev1 = c.Level1 - 1;
            iLev2 = c.Level2 - 1;
        }

        public bool SetLevelConstraint(int idx, int iAtt, int iLev1, int iLev2)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            if (_constraints[idx] is CbcLevelConstraint)
            {
                var c = _constraints[idx] as CbcLevelConstraint;
                // The dirty flag is raised only if at least one value actually changes, so writing
                // back the values just read leaves a clean object clean.
                if ((iAtt + 1 != c.Attribute) || (iLev1 + 1 != c.Level1) || (iLev2 + 1 != c.Level2))
                {
                    c.Attribute = iAtt + 1;
                    c.Level1 = iLev1 + 1;
                    c.Level2 = iLev2 + 1;
                    SetDirty();
                }
            }
            else
            {
                // An entry of another kind at idx is replaced in place by a new level constraint,
                // which always counts as a change.
                _constraints[idx] = new CbcLevelConstraint(iAtt + 1, iLev1 + 1, iLev2 + 1);
                SetDirty();
            }
            // Reports the object-wide flag, so the result is true if any earlier edit is still
            // uncleared, even when this call changed nothing.
            return IsDirty;
        }

        public bool AddLevelConstraint(int iAtt, int iLev1, int iLev2)
        {
            // Appends at the end, so the new constraint's index is the old ConstraintCount.
            _constraints.Add(new CbcLevelConstraint(iAtt + 1, iLev1 + 1, iLev2 + 1));
            SetDirty();
            return IsDirty;
        }

        public CbcLinearZeroConstraint GetLinearZeroConstraint(int idx)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            return _constraints[idx] as CbcLinearZeroConstraint;
        }

        public void GetLinearZeroConstraint(int idx, ref int iAtt, ref CbcConstraintComparator comparator)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            if (!(_constraints[idx] is CbcLinearZeroConstraint))
            {
                throw new ArgumentException();
            }
            var c = _constraints[idx] as CbcLinearZeroConstraint;
            iAtt = c.Attribute - 1;
            comparator = c.Comparator;
        }

        public bool SetLinearZeroConstraint(int idx, int iAtt, CbcConstraintComparator comparator)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            if (_constraints[idx] is CbcLinearZeroConstraint)
            {
                var c = _constraints[idx] as CbcLinearZeroConstraint;
                // As with level constraints, an update with identical attribute and comparator
                // does not raise the dirty flag.
                if ((iAtt + 1 != c.Attribute) || (comparator != c.Comparator))
                {
                    c.Attribute = iAtt + 1;
                    c.Comparator = comparator;
                    SetDirty();
                }
            }
            else
            {
                _constraints[idx] = new CbcLinearZeroConstraint(iAtt + 1, comparator);
                SetDirty();
            }
            return IsDirty;
        }

        public bool AddLinearZeroConstraint(int iAtt, CbcConstraintComparator comparator)
        {
            _constraints.Add(new CbcLinearZeroConstraint(iAtt + 1, comparator));
            SetDirty();
            return IsDirty;
        }

        public CbcTwoLinearsConstraint GetTwoLinearsConstraint(int idx)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            return _constraints[idx] as CbcTwoLinearsConstraint;
        }

        public void GetTwoLinearsConstraint(int idx, ref int iAtt1, ref CbcConstraintComparator comparator, ref int iAtt2)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            if (!(_constraints[idx] is CbcTwoLinearsConstraint))
            {
                throw new ArgumentException();
            }
            var c = _constraints[idx] as CbcTwoLinearsConstraint;
            iAtt1 = c.Attribute1 - 1;
            comparator = c.Comparator;
            iAtt2 = c.Attribute2 - 1;
        }

        public bool SetTwoLinearsConstraint(int idx, int iAtt1, CbcConstraintComparator comparator, int iAtt2)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            if (_constraints[idx] is CbcTwoLinearsConstraint)
            {
                var c = _constraints[idx] as CbcTwoLinearsConstraint;
                // All three values are compared; changing only the comparator is enough to mark
                // the object dirty.
                if ((iAtt1 + 1 != c.Attribute1) || (comparator != c.Comparator) || (iAtt2 + 1 != c.Attribute2))
                {
                    c.Attribute1 = iAtt1 + 1;
                    c.Comparator = comparator;
                    c.Attribute2 = iAtt2 + 1;
                    SetDirty();
                }
            }
            else
            {
                _constraints[idx] = new CbcTwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1);
                SetDirty();
            }
            return IsDirty;
        }

        public bool AddTwoLinearsConstraint(int iAtt1, CbcConstraintComparator comparator, int iAtt2)
        {
            _constraints.Add(new CbcTwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1));
            SetDirty();
            return IsDirty;
        }

        /// <summary>
        /// The constraint is stored as given, with no one-based conversion, so its numbers must
        /// already be one-based.
        /// </summary>
        public bool AddConstraint(CbcConstraint con)
        {
            _constraints.Add(con);
            SetDirty();
            return IsDirty;
        }

        public bool RemoveConstraint(int idx)
        {
            if ((idx < 0) || (idx >= _constraints.Count))
            {
                throw new ArgumentException();
            }
            // Removing shifts every later entry down by one index.
            _constraints.RemoveAt(idx);
            SetDirty();
            return IsDirty;
        }
        #endregion

        #region ISupportDirtyEvents Implementation

        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // The same delegate is never subscribed twice, so a handler added repeatedly is
                // called once per event.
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

        private event DirtyEventHandler EventDirtyChanged;

        /// <summary>
        /// The flag is runtime state and is left out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDirty
        {
            get;
            private set;
        }

        public void SetDirty()
        {
            var dirty = true;
            // ORing with true always leaves the flag set, so every call raises DirtyChanged with
            // Dirty, even when the object was already dirty.
            IsDirty |= dirty;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            // Always raises NotDirty, even if the object was already clean.
            IsDirty = false;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        #endregion

        #region ISupportErrorQueries Implementation
        /// <summary>
        /// Treats each constraint of attribute att as an edge from Level1 to Level2 and returns
        /// true if a path starting at level b leads back to level a. Example: with edges 1→2, 2→3
        /// and 3→1, calling with a=1, b=2 follows 2→3, then 3→1 reaches a, so it returns true.
        /// </summary>
        private bool LevelConstraintCycleCheck(IEnumerable<CbcLevelConstraint> constraints, int att, int a, int b)
        {
            foreach (var constraint in constraints.Where(x => x.Attribute == att && x.Level1 == b))
            {
                if (constraint.Level2 == a)
                {
                    return true;
                }
                // The edge just used is dropped from the set passed down, so no path reuses an
                // edge and the recursion ends even when the graph has other loops.
                if (LevelConstraintCycleCheck(constraints.Where(y => y != constraint), att, a, constraint.Level2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as the level check, but over attributes: each two-linears constraint is an
        /// edge from Attribute1 to Attribute2, and true means a path from b returns to a.
        /// </summary>
        private bool LinearConstraintCycleCheck(IEnumerable<CbcTwoLinearsConstraint> constraints, int a, int b)
        {
            foreach (var constraint in constraints.Where(x => x.Attribute1 == b))
            {
                if (constraint.Attribute2 == a)
                {
                    return true;
                }
                if (LinearConstraintCycleCheck(constraints.Where(y => y != constraint), a, constraint.Attribute2))
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] dependencies)
        {
            ErrorQueryList eql = new ErrorQueryList();
            // A disabled constraint set reports no errors and needs no dependencies.
            if (Enabled)
            {
                // Exactly one dependency, the attribute table, is required; a null array also
                // fails this test and throws.
                if (dependencies?.Length != 1)
                {
                    throw new ArgumentException();
                }
                var attributeTable = (IAttributeTable)dependencies[0];

                //Check for level constraint cycles
                var levelConstraints = new List<CbcLevelConstraint>();
                // Reversed level constraints are rewritten with their levels swapped, so every
                // edge points the same way before the cycle search.
                foreach (var constraint in _constraints.Where((CbcConstraint c) => c is CbcLevelConstraint).Cast<CbcLevelConstraint>())
                {
                    if (constraint.Comparator == CbcConstraintComparator.Reversed)
                    {
                        levelConstraints.Add(new CbcLevelConstraint(constraint.Attribute, constraint.Level2, constraint.Level1));
                    }
                    else
                    {
                        levelConstraints.Add(new CbcLevelConstraint(constraint.Attribute, constraint.Level1, constraint.Level2));
                    }
                }
                foreach (var levelConstraint in levelConstraints)
                {
                    // Each constraint seeds a search from its own target level back to its source
                    // level.
                    if (LevelConstraintCycleCheck(levelConstraints, levelConstraint.Attribute, levelConstraint.Level1, levelConstraint.Level2))
                    {
                        eql.Add(ErrorQueryType.Error, $"The constraints contain circular logic involving attribute '{attributeTable[levelConstraint.Attribute - 1].Label}', level '{attributeTable[levelConstraint.Attribute - 1][levelConstraint.Level1 - 1].Label}'.");
                        // Only the first cycle found is reported. Its one-based attribute and
                        // level are turned back into zero-based indices for the label lookup.
                        break;
                    }
                }

                //Check for linear constraint cycles
                var linearConstraints = new List<CbcTwoLinearsConstraint>();
                foreach (var constraint in _constraints.Where((CbcConstraint c) => c is CbcTwoLinearsConstraint).Cast<CbcTwoLinearsConstraint>())
                {
                    if (constraint.Comparator == CbcConstraintComparator.Reversed)
                    {
                        // Reversed two-linears constraints become Direct ones with the attributes
                        // swapped, giving one consistent edge direction.
                        linearConstraints.Add(new CbcTwoLinearsConstraint(constraint.Attribute2, CbcConstraintComparator.Direct, constraint.Attribute1));
                    }
                    else
                    {
                        linearConstraints.Add(new CbcTwoLinearsConstraint(constraint.Attribute1, CbcConstraintComparator.Direct, constraint.Attribute2));
                    }
                }
                foreach (var linearConstraint in linearConstraints)
                {
                    if (LinearConstraintCycleCheck(linearConstraints, linearConstraint.Attribute1, linearConstraint.Attribute2))
                    {
                        eql.Add(ErrorQueryType.Error, $"The constraints contain circular logic involving attribute '{attributeTable[linearConstraint.Attribute1 - 1].Label}'.");
                        // As with levels, at most one linear-cycle error is added, so the result
                        // holds zero, one or two errors.
                        break;
                    }
                }
            }
            return eql;
        }
        #endregion
    }
}
