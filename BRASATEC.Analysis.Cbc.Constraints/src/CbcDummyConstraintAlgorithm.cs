/*
 * Applies order and sign constraints to one respondent's utilities coded with each part-worth
 * attribute's last level omitted. Constrain unpacks the flat vector into per-attribute arrays,
 * with the omitted level set to zero. It then repeats passes over the constraints, tying violated
 * pairs, until a pass changes nothing. Finally it writes each level back as its difference from
 * the last level. The working arrays are allocated on the first call and reused by later calls on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.Constraints
{
	public class CbcDummyConstraintAlgorithm : CbcConstraintAlgorithmBase
	{
		/// <summary>
		/// Filled by the read loop in Constrain; a part-worth attribute needs NumLevels slots here,
		/// because the last slot holds the omitted level.
		/// </summary>
		double[][] _respondentPartWorths;

		public override string ConstraintCheck => CheckInteractions(Model, Constraints);

		/// <summary>
		/// Shared with the full dummy algorithm: returns the message as soon as any constraint
		/// names an attribute of any interaction, and an empty string otherwise, including when
		/// there are no interactions or no constraints.
		/// </summary>
		internal static string CheckInteractions(IAttributeModel model, IEnumerable<CbcConstraint> constraints)
		{
			foreach (var interaction in model.Interactions)
			{
				int iAtt1 = interaction.Attribute1, iAtt2 = interaction.Attribute2;

				foreach (CbcConstraint con in constraints)
				{
					bool bError = false;
					switch (con.Type)
					{
						case CbcConstraintType.Level:
							var lc = (CbcLevelConstraint)con;
							// Constraint attributes are 1-based while interaction attributes are
							// 0-based, hence the subtraction.
							bError = lc.Attribute - 1 == iAtt1 || lc.Attribute - 1 == iAtt2;
							break;
						case CbcConstraintType.LinearZero:
							var lzc = (CbcLinearZeroConstraint)con;
							bError = lzc.Attribute - 1 == iAtt1 || lzc.Attribute - 1 == iAtt2;
							break;
						case CbcConstraintType.TwoLinears:
							var tlc = (CbcTwoLinearsConstraint)con;
							bError = tlc.Attribute1 - 1 == iAtt1 || tlc.Attribute1 - 1 == iAtt2 ||
								tlc.Attribute2 - 1 == iAtt1 || tlc.Attribute2 - 1 == iAtt2;
							break;
					}
					if (bError)
					{
						return "Variables involved in interactions cannot be constrained when using dummy coding.";
					}
				}
			}
			return string.Empty;
		}

		public override double[] Constrain(IEnumerable<CbcConstraint> constraints, double[] adUtils)
		{
			if (_respondentPartWorths == null)
			{
				_respondentPartWorths = new double[NumAttributes][];
				for (int i = 0; i < NumAttributes; i++)
				{
					_respondentPartWorths[i] = new double[Model.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyLastOmitted, true)];
				}
			}

			//Pulling in utilities into the respondent part worths
			int iOrigIdx = 0;
			for (int i = 0; i < NumAttributes; i++)
			{
				switch (Model.AttributeCodingMethods[i])
				{
					case AttributeCodingMethod.PartWorth:
						int j;
						for (j = 0; j < NumLevels[i] - 1; j++)
						{
							_respondentPartWorths[i][j] = adUtils[iOrigIdx++];
						}
						// The omitted level is the zero reference; a level constraint may still
						// move it, which is why the write-back subtracts it from every level.
						_respondentPartWorths[i][j] = 0.0;
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.UserSpecified:
					case AttributeCodingMethod.LogLinear:
						_respondentPartWorths[i][0] = adUtils[iOrigIdx++];
						break;
				}
			}

			int iTries;
			// Tying one pair can break a constraint already passed, so whole passes repeat until
			// one changes nothing; iTries reaches MAXTRIES only if every pass changed something.
			for (iTries = 0; iTries < MAXTRIES; iTries++)
			{
				bool changed = false;
				foreach (CbcConstraint cons in constraints)
				{
					switch (cons.Type)
					{
						case CbcConstraintType.Level:
							var lc = (CbcLevelConstraint)cons;
							var levels = _respondentPartWorths[lc.Attribute - 1];
							// Ties the pair around its mean and splits it by TyingOffsetValue:
							// with .0001, values 1.0 and 2.0 become 1.5001 and 1.4999, keeping
							// their sum.
							if (levels[lc.Level1 - 1] < levels[lc.Level2 - 1])
							{
								double dObserved = (levels[lc.Level1 - 1] + levels[lc.Level2 - 1]) / 2.0;
								levels[lc.Level1 - 1] = dObserved + TyingOffsetValue;
								levels[lc.Level2 - 1] = dObserved - TyingOffsetValue;
								changed = true;
							}
							break;
						case CbcConstraintType.LinearZero:
							var lzc = (CbcLinearZeroConstraint)cons;
							var linear = _respondentPartWorths[lzc.Attribute - 1];
							// A LessThan with a negative value, or a GreaterThan with a positive
							// one, is clamped to zero; any other value is left as it is.
							if (lzc.Comparator == CbcConstraintComparator.LessThan && linear[0] < 0.0
								|| lzc.Comparator == CbcConstraintComparator.GreaterThan && linear[0] > 0.0)
							{
								linear[0] = 0;
								changed = true;
							}
							break;
						case CbcConstraintType.TwoLinears:
							var tlc = (CbcTwoLinearsConstraint)cons;
							var first = _respondentPartWorths[tlc.Attribute1 - 1];
							var second = _respondentPartWorths[tlc.Attribute2 - 1];
							if (tlc.Comparator == CbcConstraintComparator.LessThan && first[0] < second[0])
							{
								double dObserved = (first[0] + second[0]) / 2.0;
								first[0] = dObserved + TyingOffsetValue;
								second[0] = dObserved - TyingOffsetValue;
								changed = true;
							}
							else if (tlc.Comparator == CbcConstraintComparator.GreaterThan && second[0] < first[0])
							{
								double dObserved = (first[0] + second[0]) / 2.0;
								first[0] = dObserved - TyingOffsetValue;
								second[0] = dObserved + TyingOffsetValue;
								changed = true;
							}
							break;
					}
				}
				if (!changed)
				{
					break;
				}
			}
			if (iTries == MAXTRIES)
			{
				throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
			}

			//Storing the respondent part worths back into the return utility values
			var retval = new double[adUtils.Length];
			iOrigIdx = 0;
			for (int i = 0; i < NumAttributes; i++)
			{
				var count = Model.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyLastOmitted, true);
				if (count > 1)
				{
					for (int j = 0; j < NumLevels[i] - 1; j++)
					{
						// Re-references each level to the last one: stored [1.0, 2.0, 0] with
						// level 3 preferred to level 1 becomes [0.4999, 2.0, 0.5001], written out
						// as -0.0002 and 1.4999.
						retval[iOrigIdx++] = _respondentPartWorths[i][j] - _respondentPartWorths[i][NumLevels[i] - 1];
					}
				}
				else if (count == 1)
				{
					retval[iOrigIdx++] = _respondentPartWorths[i][0];
				}
			}
			return retval;
		}
	}
}
