using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.Constraints
{
	/// <summary>
	/// Base for algorithms that push estimated utilities until every constraint holds. Subclasses
	/// differ in how a coded utility vector maps to per-level values.
	/// </summary>
	public abstract class CbcConstraintAlgorithmBase
	{
		/// <summary>
		/// Number of variables (different depending on whether dummy or effects coding is used).
		/// </summary>
		protected internal int NumVariables { get; set; }
		protected internal IAttributeModel Model { get; set; }
		protected internal int[] NumLevels { get; set; }
		protected internal int NumAttributes { get; set; }
		protected internal CbcConstraint[] Constraints { get; set; }

		/// <summary>
		/// Cap on full passes over the constraints. Reaching it means the constraints kept moving
		/// values and never settled, which is reported as unsatisfiable.
		/// </summary>
		protected const int MAXTRIES = 10000;

		/// <summary>
		/// When an ordering rule is violated, both values are set to their mean plus or minus this
		/// amount, so the preferred one ends up strictly higher. For example 1.0 and 1.4 become
		/// 1.2001 and 1.1999.
		/// </summary>
		public double TyingOffsetValue { get; set; } = .0001;

		/// <summary>
		/// Uses the constraints stored by the factory.
		/// </summary>
		public double[] Constrain(double[] adUtils)
		{
			return Constrain(Constraints, adUtils);
		}

		public abstract string ConstraintCheck { get; }

		public abstract double[] Constrain(IEnumerable<CbcConstraint> constraints, double[] adUtils);

		/// <summary>
		/// True for attributes coded by one column (not by levels) and for excluded attributes.
		/// </summary>
		protected bool IsSingleColumnOrExcluded(int attribute)
		{
			var method = Model.AttributeCodingMethods[attribute];
			return method != AttributeCodingMethod.PartWorth && method != AttributeCodingMethod.Piecewise;
		}
	}

	public static class CbcConstraintAlgorithmFactory
	{
		/// <summary>
		/// Builds the algorithm for the coding and stores a copy of the constraints; a null
		/// sequence is no constraints. ConstraintCheck runs after setup, so an incompatible model
		/// throws here instead of during Constrain.
		/// </summary>
		public static CbcConstraintAlgorithmBase CreateConstraintAlgorithm(IEnumerable<CbcConstraint> constraints, VariableCodingMethod varcoding, IAttributeModel model, int iNumVariables)
		{
			CbcConstraintAlgorithmBase alg;
			switch (varcoding)
			{
				case VariableCodingMethod.CategoricalEffects:
					alg = new CbcEffectsConstraintAlgorithm();
					break;
				case VariableCodingMethod.CategoricalDummyLastOmitted:
					alg = new CbcDummyConstraintAlgorithm();
					break;
				case VariableCodingMethod.CategoricalDummyFull:
					alg = new CbcDummyFullConstraintAlgorithm();
					break;
				default:
					throw new Exception("A constraint algorithm cannot be created for the specified variable coding.");
			}

			alg.Model = model;
			alg.NumAttributes = model.Count;
			alg.NumLevels = model.Select(a => a.Count).ToArray();
			alg.NumVariables = iNumVariables;
			// ConstraintCheck and Constrain enumerate this array, so it must be empty rather than
			// null.
			alg.Constraints = constraints?.ToArray() ?? new CbcConstraint[0];
			string sCheck = alg.ConstraintCheck;
			if (!string.IsNullOrEmpty(sCheck))
			{
				throw new Exception(sCheck);
			}
			return alg;
		}
	}
}
