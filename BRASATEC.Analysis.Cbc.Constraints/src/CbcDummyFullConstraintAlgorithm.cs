/*
 * Constrain copies the flat vector into per-attribute arrays that hold every level. It repeats
 * passes over the constraints until a pass ties or clamps nothing, or until MAXTRIES passes have
 * all made a change. It then writes each multi-column attribute as differences from its last
 * level. The interaction check is the one from the last-omitted dummy algorithm, and the arrays
 * are allocated once and reused by later calls on the same instance.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.Constraints
{
	/// <summary>
	/// Applies order and sign constraints to one respondent's full dummy-coded part-worths (one
	/// value per level) and returns them relative to each attribute's last level.
	/// </summary>
	public class CbcDummyFullConstraintAlgorithm : CbcConstraintAlgorithmBase
	{
		/// <summary>
		/// One array per attribute: NumLevels slots for a multi-column attribute, one slot for a
		/// single-column one; allocated on the first Constrain call.
		/// </summary>
		private double[][] _respondentPartWorths;

		public override string ConstraintCheck => CbcDummyConstraintAlgorithm.CheckInteractions(Model, Constraints);

		public override double[] Constrain(IEnumerable<CbcConstraint> constraints, double[] adUtils)
		{
			int i;

			if (_respondentPartWorths == null)
			{
				_respondentPartWorths = new double[NumAttributes][];
				for (int attrib = 0; attrib < NumAttributes; attrib++)
				{
					_respondentPartWorths[attrib] = new double[Model.GetCodedParameterCount(attrib, VariableCodingMethod.CategoricalDummyFull, false)];
				}
			}

			i = 0;
			for (int att = 0; att < NumAttributes; att++)
			{
				// Full dummy coding gives one value per level, so the reference level is read in
				// too.
				var count = Model.GetCodedParameterCount(att, VariableCodingMethod.CategoricalDummyFull, false);
				if (count > 1)
				{
					for (int l = 0; l < NumLevels[att]; l++)
					{
						_respondentPartWorths[att][l] = adUtils[i++];
					}
				}
				else if (count != 0)
				{
					// constant or linear
					_respondentPartWorths[att][0] = adUtils[i++];
				}
			}

			//  Now apply the constraints
			for (i = 0; i < MAXTRIES; i++)
			{
				// Set when any constraint in this pass ties or clamps a value; a pass that leaves
				// it false ends the loop.
				bool bViol = false;
				foreach (CbcConstraint c in constraints)
				{
					switch (c.Type)
					{
						case CbcConstraintType.Level:
							var ml = (CbcLevelConstraint)c;
							var levels = _respondentPartWorths[ml.Attribute - 1];
							if (levels[ml.Level1 - 1] < levels[ml.Level2 - 1])
							{
								// Ties the two levels around their mean, then splits them by
								// TyingOffsetValue so the preferred one ends strictly higher.
								double dav = (levels[ml.Level1 - 1] + levels[ml.Level2 - 1]) / 2;
								levels[ml.Level1 - 1] = dav + TyingOffsetValue;
								levels[ml.Level2 - 1] = dav - TyingOffsetValue;
								bViol = true;
							}
							break;
						case CbcConstraintType.LinearZero:
							var mz = (CbcLinearZeroConstraint)c;
							var linear = _respondentPartWorths[mz.Attribute - 1];
							// Here GreaterThan clamps a negative coefficient to zero and LessThan
							// clamps a positive one.
							if (mz.Comparator == CbcConstraintComparator.GreaterThan && linear[0] < 0
								|| mz.Comparator == CbcConstraintComparator.LessThan && linear[0] > 0)
							{
								linear[0] = 0;
								bViol = true;
							}
							break;
						case CbcConstraintType.TwoLinears:
							var m2 = (CbcTwoLinearsConstraint)c;
							var first = _respondentPartWorths[m2.Attribute1 - 1];
							var second = _respondentPartWorths[m2.Attribute2 - 1];
							if (m2.Comparator == CbcConstraintComparator.GreaterThan && first[0] < second[0])
							{
								// Both values move to their mean and split by TyingOffsetValue:
								// under GreaterThan, 0.2 and 0.6 become 0.4001 and 0.3999.
								double dav = (first[0] + second[0]) / 2;
								first[0] = dav + TyingOffsetValue;
								second[0] = dav - TyingOffsetValue;
								bViol = true;
							}
							else if (m2.Comparator == CbcConstraintComparator.LessThan && second[0] < first[0])
							{
								double dav = (first[0] + second[0]) / 2;
								first[0] = dav - TyingOffsetValue;
								second[0] = dav + TyingOffsetValue;
								bViol = true;
							}
							break;
					}
				}
				if (!bViol)
					break;
			}
			// i equals MAXTRIES only when no pass finished without a change.
			if (i == MAXTRIES)
			{
				throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
			}

			//  Copy the partworths to the flat structure
			double[] adPartWorths = new double[adUtils.Length];
			i = 0;
			for (int attrib = 0; attrib < NumAttributes; attrib++)
			{
				// A multi-column attribute is written as NumLevels - 1 values, one fewer than were
				// read, so the last level becomes the zero reference of the result.
				var count = Model.GetCodedParameterCount(attrib, VariableCodingMethod.CategoricalDummyFull, true);
				if (count > 1)
				{
					for (int l = 0; l < NumLevels[attrib] - 1; l++)
					{
						// Example: levels [0.3, 0.5, 0.1] are written as 0.2 and 0.4.
						adPartWorths[i++] = _respondentPartWorths[attrib][l] - _respondentPartWorths[attrib][NumLevels[attrib] - 1];
					}
				}
				else if (count == 1)
				{
					adPartWorths[i++] = _respondentPartWorths[attrib][0];
				}
			}
			return adPartWorths;
		}
	}
}
