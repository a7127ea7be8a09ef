using System;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using System.Linq;

namespace BRASATEC.Data.Conjoint.Attributes.Core.Extensions
{
	public static class AttributeModelExtensions
	{
		public static string GetAttributeSummary(this IAttributeModel model, int att)
		{
			// Valid indices run from 0 to model.Count - 1; anything else throws before the
			// attribute is read.
			if (att < 0 || att >= model.Count)
			{
				throw new ArgumentException("The attribute is invalid");
			}
			string attLabel = model[att].Label;
			// Only PartWorth attributes show their level count in the summary; the other known
			// codings show just the label and the coding description.
			switch (model.AttributeCodingMethods[att])
			{
				case AttributeCodingMethod.PartWorth:
					return String.Format("{0} [{1}, {2} levels]", attLabel, model.AttributeCodingMethods[att].ToDescription(), model[att].Count);
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
				case AttributeCodingMethod.Piecewise:
				case AttributeCodingMethod.Excluded:
					return String.Format("{0} [{1}]", attLabel, model.AttributeCodingMethods[att].ToDescription());
				default:
					throw new Exception("The attribute coding method is invalid.");
			}
		}

		/// <summary>
		/// Count the number of coded parameters for the given attribute
		/// </summary>
		public static int GetCodedParameterCount(this IAttributeModel model, int iAtt, VariableCodingMethod varcoding, bool bExpanded)
		{
			// This counts main-effect parameters only. The overload below uses it per attribute
			// and then adds the interaction terms.
			switch (model.AttributeCodingMethods[iAtt])
			{
				case AttributeCodingMethod.PartWorth:
				case AttributeCodingMethod.Piecewise:
						// Level-coded attributes drop one reference level unless expanded or
						// indicator coding is used. For example, 4 levels under effects coding
						// give 3 parameters, while 4 levels under indicator coding give 4.
						return model[iAtt].Count - (bExpanded || varcoding == VariableCodingMethod.CategoricalDummyFull ? 0 : 1);
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					return 1;
				case AttributeCodingMethod.Excluded:
					return 0;
				default:
					throw new Exception("An invalid attribute coding was specified");
			}
		}

		/// <summary>
		/// Total is main effects, plus the product of the two attributes' parameter counts for each
		/// interaction, plus one for the none option when requested.
		/// </summary>
		public static int GetCodedParameterCount(this IAttributeModel model, VariableCodingMethod varcoding, bool bExpanded, Boolean bIncludeNone = false)
		{
			// the number of reference levels to exclude per attribute
			int nRef = 1;
			if (varcoding == VariableCodingMethod.CategoricalDummyFull || bExpanded)
			{
				// there are no reference levels to worry about
				nRef = 0;
			}

			// the number of coded parameters
			int n = 0;

			// add parameters for main effect terms
			for (int i = 0; i < model.Count; ++i)
			{
				n += model.GetCodedParameterCount(i, varcoding, bExpanded);
			}

			// add parameters for each interaction term
			foreach (AttributeInteraction ti in model.Interactions)
			{
				// number of levels should exclude the reference level
				int nLevelsI = 0;
				int nLevelsJ = 0;
				// If Attribute1 is Excluded, nLevelsI stays 0, so the product below adds nothing
				// for this interaction.
				switch (model.AttributeCodingMethods[ti.Attribute1])
				{
					case AttributeCodingMethod.PartWorth:
					case AttributeCodingMethod.Piecewise:
						nLevelsI = model[ti.Attribute1].Count - nRef;
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.UserSpecified:
					case AttributeCodingMethod.LogLinear:
						nLevelsI = 1;
						break;
					case AttributeCodingMethod.Excluded:
						break;
				}
				switch (model.AttributeCodingMethods[ti.Attribute2])
				{
					// If Attribute2 is Excluded, the interaction is skipped outright, which has
					// the same effect as adding zero.
					case AttributeCodingMethod.Excluded:
						continue;
					case AttributeCodingMethod.PartWorth:
					case AttributeCodingMethod.Piecewise:
						nLevelsJ = model[ti.Attribute2].Count - nRef;
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.UserSpecified:
					case AttributeCodingMethod.LogLinear:
						nLevelsJ = 1;
						break;
				}

				// For example, a 3-level effects-coded attribute crossed with a linear one adds (3
				// - 1) * 1 = 2 parameters.
				n += nLevelsI * nLevelsJ;
			}

			// The none alternative takes one extra parameter.
			if (bIncludeNone)
			{
				++n;
			}
			return n;
		}

		public static bool HasInteraction(this IAttributeModel model, int att1, int att2)
		{
			AttributeInteraction testInt = new AttributeInteraction(att1, att2);
			foreach (AttributeInteraction ti in model.Interactions)
			{
				if (testInt == ti)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Always removes one reference level, whatever coding scheme is in use. For example, 4 and
		/// 3 levels give 3 * 2 = 6. A Excluded side leaves its count at 0, so the result is 0.
		/// Piecewise throws.
		/// </summary>
		public static int GetEffectsCodedInteractionTermCount(this IAttributeModel model, int idx)
		{
			AttributeInteraction ti = model.Interactions[idx];
			int nLevelsI = 0;
			int nLevelsJ = 0;
			switch (model.AttributeCodingMethods[ti.Attribute1])
			{
				case AttributeCodingMethod.PartWorth:
					nLevelsI = model[ti.Attribute1].Count - 1;
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					nLevelsI = 1;
					break;
				case AttributeCodingMethod.Piecewise:
					throw new Exception("Piecewise coding is not allowed with interactions.");
			}
			switch (model.AttributeCodingMethods[ti.Attribute2])
			{
				case AttributeCodingMethod.PartWorth:
					nLevelsJ = model[ti.Attribute2].Count - 1;
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					nLevelsJ = 1;
					break;
				case AttributeCodingMethod.Piecewise:
					throw new Exception("Piecewise coding is not allowed with interactions.");
			}
			return nLevelsI * nLevelsJ;
		}

		public static int GetInteractionTermCount(this IAttributeModel model, int idx)
		{
			// Unlike the effects-coded variant, this overload checks the interaction index before
			// reading it.
			if (idx < 0 || idx >= model.Interactions.Count)
			{
				throw new ArgumentException();
			}
			return model.GetInteractionTermCount(model.Interactions[idx].Attribute1, model.Interactions[idx].Attribute2);
		}

		/// <summary>
		/// Uses full level counts with no reference level removed. For example, 4 and 3 levels give
		/// 12. A Excluded side counts as 0, and Piecewise throws.
		/// </summary>
		public static int GetInteractionTermCount(this IAttributeModel model, int att1, int att2)
		{
			int nLevelsI = 0;
			int nLevelsJ = 0;
			switch (model.AttributeCodingMethods[att1])
			{
				case AttributeCodingMethod.PartWorth:
					nLevelsI = model[att1].Count;
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					nLevelsI = 1;
					break;
				case AttributeCodingMethod.Piecewise:
					throw new Exception("Piecewise coding is not allowed with interactions.");
			}
			switch (model.AttributeCodingMethods[att2])
			{
				case AttributeCodingMethod.PartWorth:
					nLevelsJ = model[att2].Count;
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					nLevelsJ = 1;
					break;
				case AttributeCodingMethod.Piecewise:
					throw new Exception("Piecewise coding is not allowed with interactions.");
			}
			return nLevelsI * nLevelsJ;
		}

		public static int GetTotalInteractionTerms(this IAttributeModel model)
		{
			int n = 0;
			// Sums the full-level counts, so the total is larger than the effects-coded count
			// whenever a level-coded attribute takes part.
			for (int ixInt = 0; ixInt < model.Interactions.Count; ++ixInt)
			{
				n += model.GetInteractionTermCount(ixInt);
			}
			return n;
		}

		/// <summary>
		/// Returns one label per term in row-major order, with Attribute1 in the outer loop. For
		/// example, levels "A" and "B" crossed with linear "Price" give "A x Price" and "B x
		/// Price". Returns null when either attribute is Excluded.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<string> GetInteractionLabels(this IAttributeModel model, int idx)
		{
			int att1 = model.Interactions[idx].Attribute1;
			int att2 = model.Interactions[idx].Attribute2;

			// first the row attribute headers
			System.Collections.Generic.List<string> rowAttributes = new System.Collections.Generic.List<string>();
			switch (model.AttributeCodingMethods[att1])
			{
				case AttributeCodingMethod.PartWorth:
				case AttributeCodingMethod.Piecewise:
					// Level-coded attributes contribute one label per level with no reference
					// level removed, so the list can be longer than the effects-coded term count.
					rowAttributes.AddRange(model[att1].GetLevelLabels());
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					rowAttributes.Add(model[att1].Label);
					break;
				default:
					return null;
			}

			System.Collections.Generic.List<string> colAttributes = new System.Collections.Generic.List<string>();
			switch (model.AttributeCodingMethods[att2])
			{
				case AttributeCodingMethod.PartWorth:
				case AttributeCodingMethod.Piecewise:
					colAttributes.AddRange(model[att2].GetLevelLabels());
					break;
				case AttributeCodingMethod.Linear:
				case AttributeCodingMethod.UserSpecified:
				case AttributeCodingMethod.LogLinear:
					colAttributes.Add(model[att2].Label);
					break;
				default:
					return null;
			}

			System.Collections.Generic.List<string> e = new System.Collections.Generic.List<string>();
			for (int irow = 0; irow < rowAttributes.Count; ++irow)
			{
				for (int icol = 0; icol < colAttributes.Count; ++icol)
				{
					e.Add(string.Format("{0} x {1}", rowAttributes[irow], colAttributes[icol]));
				}
			}
			return e;
		}

		public static bool IsInteractionExcluded(this AttributeInteraction attributeInteraction, IAttributeModel model)
		{
			// An interaction is excluded as soon as either of its attributes is Excluded.
			return (model.AttributeCodingMethods[attributeInteraction.Attribute1] == AttributeCodingMethod.Excluded || model.AttributeCodingMethods[attributeInteraction.Attribute2] == AttributeCodingMethod.Excluded);
		}

		public static bool AppearsUserSpecified(this IAttributeModel model, int att)
		{
			if (model.AttributeCodingMethods[att] == AttributeCodingMethod.UserSpecified)
			{
				return true;
			}
			// A linear attribute with zero levels is also treated as user specified.
			if (model.AttributeCodingMethods[att] == AttributeCodingMethod.Linear && model[att].Count == 0)
			{
				return true;
			}
			return false;
		}
	}
}
