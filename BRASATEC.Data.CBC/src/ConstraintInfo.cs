/*
 * Keeps an editable list of constraints and lets callers read, replace, add and remove them by
 * index. Callers pass zero-based attribute and level indices, which are stored one-based, so every
 * get subtracts one and every set or add adds one. Each change raises the dirty event. When
 * Enabled, QueryErrors turns level and two-attribute constraints into GreaterThan form and reports
 * at most one circular chain of each kind, using labels from the attribute info passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC
{
	public class ConstraintInfo : IConstraintInfo, ISupportDirtyEvents, ISupportErrorQueries
	{
		public bool Enabled { get; set; }

		/// <summary>
		/// The getter returns a copy, so editing that array leaves the list unchanged. The setter
		/// copies the given array and does not mark the object dirty.
		/// </summary>
		public Constraint[] Constraints
		{
			get { return _constraints.ToArray(); }
			set { _constraints = new List<Constraint>(value); }
		}
		private List<Constraint> _constraints = new List<Constraint>();

		#region Constructor(s)

		public ConstraintInfo()
		{
		}

		#endregion

		public int ConstraintCount
		{
			get
			{
				return _constraints.Count;
			}
		}
		public ConstraintType GetConstraintType(int idx)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			return _constraints[idx].Type;
		}
		public LevelConstraint GetLevelConstraint(int idx)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			return _constraints[idx] as LevelConstraint;
		}
		/// <summary>
		/// Unlike the overload above, which returns null for another kind, this one throws. Stored
		/// Attribute 2, Level1 1, Level2 3 come back as 1, 0, 2.
		/// </summary>
		public void GetLevelConstraint(int idx, ref int iAtt, ref int iLev1, ref int iLev2)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (!(_constraints[idx] is LevelConstraint))
			{
				throw new ArgumentException();
			}

			LevelConstraint con = _constraints[idx] as LevelConstraint;
			iAtt = con.Attribute - 1;
			iLev1 = con.Level1 - 1;
			iLev2 = con.Level2 - 1;
		}
		/// <summary>
		/// A constraint of another kind at idx is replaced, and the new one gets GreaterThan as its
		/// comparator. The returned IsDirty can already be true from an earlier change even when
		/// this call changed nothing, since only ClearDirty resets it.
		/// </summary>
		public bool SetLevelConstraint(int idx, int iAtt, int iLev1, int iLev2)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (_constraints[idx] is LevelConstraint)
			{
				LevelConstraint con = _constraints[idx] as LevelConstraint;
				if ((iAtt + 1 != con.Attribute) ||
					(iLev1 + 1 != con.Level1) ||
					(iLev2 + 1 != con.Level2))
				{
					con.Attribute = iAtt + 1;
					con.Level1 = iLev1 + 1;
					con.Level2 = iLev2 + 1;
					SetDirty();
				}
			}
			else
			{
				_constraints[idx] = new LevelConstraint(iAtt + 1, iLev1 + 1, iLev2 + 1);
				SetDirty();
			}
			return IsDirty;
		}
		public bool AddLevelConstraint(int iAtt, int iLev1, int iLev2)
		{
			_constraints.Add(new LevelConstraint(iAtt + 1, iLev1 + 1, iLev2 + 1));
			SetDirty();
			return IsDirty;
		}

		public LinearZeroConstraint GetLinearZeroConstraint(int idx)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			return _constraints[idx] as LinearZeroConstraint;
		}
		public void GetLinearZeroConstraint(int idx, ref int iAtt, ref ConstraintComparator comparator)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (!(_constraints[idx] is LinearZeroConstraint))
			{
				throw new ArgumentException();
			}

			LinearZeroConstraint con = _constraints[idx] as LinearZeroConstraint;
			iAtt = con.Attribute - 1;
			comparator = con.Comparator;
		}
		/// <summary>
		/// Replacing a constraint of another kind discards its fields; the replacement keeps only
		/// the attribute and comparator passed here.
		/// </summary>
		public bool SetLinearZeroConstraint(int idx, int iAtt, ConstraintComparator comparator)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (_constraints[idx] is LinearZeroConstraint)
			{
				LinearZeroConstraint con = _constraints[idx] as LinearZeroConstraint;
				if ((iAtt + 1 != con.Attribute) ||
					(comparator != con.Comparator))
				{
					con.Attribute = iAtt + 1;
					con.Comparator = comparator;
					SetDirty();
				}
			}
			else
			{
				_constraints[idx] = new LinearZeroConstraint(iAtt + 1, comparator);
				SetDirty();
			}
			return IsDirty;
		}
		public bool AddLinearZeroConstraint(int iAtt, ConstraintComparator comparator)
		{
			_constraints.Add(new LinearZeroConstraint(iAtt + 1, comparator));
			SetDirty();
			return IsDirty;
		}

		public TwoLinearsConstraint GetTwoLinearsConstraint(int idx)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			return _constraints[idx] as TwoLinearsConstraint;
		}
		public void GetTwoLinearsConstraint(int idx, ref int iAtt1, ref ConstraintComparator comparator, ref int iAtt2)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (!(_constraints[idx] is TwoLinearsConstraint))
			{
				throw new ArgumentException();
			}

			TwoLinearsConstraint con = _constraints[idx] as TwoLinearsConstraint;
			iAtt1 = con.Attribute1 - 1;
			comparator = con.Comparator;
			iAtt2 = con.Attribute2 - 1;
		}
		public bool SetTwoLinearsConstraint(int idx, int iAtt1, ConstraintComparator comparator, int iAtt2)
		{
			if ((idx < 0) || (idx >= _constraints.Count))
			{
				throw new ArgumentException();
			}

			if (_constraints[idx] is TwoLinearsConstraint)
			{
				TwoLinearsConstraint con = _constraints[idx] as TwoLinearsConstraint;
				if ((iAtt1 + 1 != con.Attribute1) ||
					(comparator != con.Comparator) ||
					(iAtt2 + 1 != con.Attribute2))
				{
					con.Attribute1 = iAtt1 + 1;
					con.Comparator = comparator;
					con.Attribute2 = iAtt2 + 1;
					SetDirty();
				}
			}
			else
			{
				_constraints[idx] = new TwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1);
				SetDirty();
			}
			return IsDirty;
		}
		public bool AddTwoLinearsConstraint(int iAtt1, ConstraintComparator comparator, int iAtt2)
		{
			_constraints.Add(new TwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1));
			SetDirty();
			return IsDirty;
		}

		public bool AddConstraint(Constraint con)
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

			_constraints.RemoveAt(idx);
			SetDirty();
			return IsDirty;
		}

		#region ISupportDirtyEvents Members

		private event DirtyEventHandler EventDirtyChanged;
		/// <summary>
		/// A handler that is already subscribed is not added again, so subscribing it twice still
		/// gives one call per change.
		/// </summary>
		public event DirtyEventHandler DirtyChanged
		{
			add
			{
				if ((EventDirtyChanged == null) || !EventDirtyChanged.GetInvocationList().Contains(value))
				{
					EventDirtyChanged += value;
				}
			}
			remove
			{
				EventDirtyChanged -= value;
			}
		}

		[XmlIgnore]
		public bool IsDirty { get; private set; }

		/// <summary>
		/// The event fires on every call, even when the object was already dirty.
		/// </summary>
		public void SetDirty()
		{
			IsDirty = true;
			if (EventDirtyChanged != null) { EventDirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty); }
		}

		public void ClearDirty()
		{
			IsDirty = false;
			if (EventDirtyChanged != null) { EventDirtyChanged(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty); }
		}

		#endregion


		/// <summary>
		/// Returns true if a chain of Level1-to-Level2 steps within attribute att leads from level
		/// b back to level a. Each recursive call drops the constraint it just followed, so the
		/// depth cannot exceed the number of constraints. For example, with 1&gt;2, 2&gt;3 and
		/// 3&gt;1 on one attribute, checking a=1, b=2 follows 2&gt;3 and then finds 3&gt;1, whose
		/// Level2 is 1.
		/// </summary>
		private bool LevelConstraintCycleCheck(IEnumerable<LevelConstraint> constraints, int att, int a, int b)
		{
			foreach (LevelConstraint con in constraints.Where(x => x.Attribute == att && x.Level1 == b))
			{
				if (con.Level2 == a || LevelConstraintCycleCheck(constraints.Where(y => y != con), att, a, con.Level2))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Does the same search over attributes: it follows Attribute1-to-Attribute2 steps from b
		/// and returns true if they lead back to a.
		/// </summary>
		private bool LinearConstraintCycleCheck(IEnumerable<TwoLinearsConstraint> constraints, int a, int b)
		{
			foreach (TwoLinearsConstraint con in constraints.Where(x => x.Attribute1 == b))
			{
				if (con.Attribute2 == a || LinearConstraintCycleCheck(constraints.Where(y => y != con), a, con.Attribute2))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When Enabled, obj must be an IAttributeInfo, because the cast throws otherwise.
		/// Linear-zero constraints are not checked.
		/// </summary>
		public IEnumerable<ErrorQueryInfo> QueryErrors(object obj)
		{
			var results = new ErrorQueryList();
			if (Enabled)
			{
				BRASATEC.Data.Conjoint.IAttributeInfo attributeInfo = (BRASATEC.Data.Conjoint.IAttributeInfo)obj;

				var logicalConstraints = new List<LevelConstraint>();
				// A LessThan constraint is stored with its levels swapped, so every edge points
				// from the preferred level to the other. Each copy gets GreaterThan from its
				// constructor.
				foreach (var con in _constraints.Where(c => c is LevelConstraint).Cast<LevelConstraint>())
				{
					// Single logicalConstraints get mapped into upside down logicalConstraints.  This will be handled below
					if (con.Comparator == ConstraintComparator.LessThan)
						logicalConstraints.Add(new LevelConstraint(con.Attribute, con.Level2, con.Level1));
					else
						logicalConstraints.Add(new LevelConstraint(con.Attribute, con.Level1, con.Level2));
				}

				foreach (LevelConstraint con in logicalConstraints)
				{
					// The loop stops at the first cycle found, so at most one level message is
					// added. The labels convert the stored one-based numbers back to zero-based
					// indices.
					if (LevelConstraintCycleCheck(logicalConstraints, con.Attribute, con.Level1, con.Level2))
					{
						results.Add("The constraints contain circular logic involving attribute '{0}', level '{1}'.",
							attributeInfo.GetAttributeLabel(con.Attribute - 1), attributeInfo.GetAttributeLevelLabel(con.Attribute - 1, con.Level1 - 1));
						break;
					}
				}

				var linearConstraints = new List<TwoLinearsConstraint>();
				// A LessThan constraint becomes GreaterThan with its two attributes swapped, so
				// the cycle search only needs to follow one direction.
				foreach (var con in _constraints.Where(c => c is TwoLinearsConstraint).Cast<TwoLinearsConstraint>())
				{
					// Single logicalConstraints get mapped into upside down logicalConstraints.  This will be handled below
					if (con.Comparator == ConstraintComparator.LessThan)
						linearConstraints.Add(new TwoLinearsConstraint(con.Attribute2, ConstraintComparator.GreaterThan, con.Attribute1));
					else
						linearConstraints.Add(new TwoLinearsConstraint(con.Attribute1, ConstraintComparator.GreaterThan, con.Attribute2));
				}

				foreach (TwoLinearsConstraint con in linearConstraints)
				{
					// As with level constraints, the loop stops at the first cycle and reports
					// only the attribute that starts the edge being checked.
					if (LinearConstraintCycleCheck(linearConstraints, con.Attribute1, con.Attribute2))
					{
						results.Add("The constraints contain circular logic involving attribute '{0}'.",
							attributeInfo.GetAttributeLabel(con.Attribute1 - 1));
						break;
					}
				}
			}
			return results;
		}
	}
}
