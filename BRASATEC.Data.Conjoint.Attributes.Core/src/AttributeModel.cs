using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint.Attributes.Core
{
	/// <summary>
	/// An attribute table plus a coding method per attribute index and a list of pairwise attribute
	/// interactions.
	/// </summary>
	public class AttributeModel : AttributeTable, IAttributeModel
	{
		/// <inheritdoc cref="IAttributeModel.AttributeCodingMethods"/>
		public IDictionary<int, AttributeCodingMethod> AttributeCodingMethods { get; set; } = new Dictionary<int, AttributeCodingMethod>();

		/// <inheritdoc cref="IAttributeModel.Interactions"/>
		public IAttributeInteractions Interactions { get; set; } = new AttributeInteractionList();

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeModel"/> class.
		/// </summary>
		public AttributeModel()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeModel"/> class.
		/// </summary>
		/// <param name="levelCounts"></param>
		/// <param name="variableTypes"></param>
		/// <param name="rankOrders"></param>
		/// <param name="arePrices"></param>
		/// <param name="levelValues"></param>
		/// <param name="codings"></param>
		/// <param name="attributeInteractions"></param>
		public AttributeModel(IList<int> levelCounts, IList<VariableType> variableTypes = null, IList<AttributeRankOrder> rankOrders = null, IList<bool> arePrices = null, double[][] levelValues = null, IList<AttributeCodingMethod> codings = null, IAttributeInteractions attributeInteractions = null) :
			base(levelCounts, variableTypes, rankOrders, arePrices, levelValues)
		{
			// codings and variableTypes must have at least as many entries as levelCounts, or the
			// loop below throws.
			var count = levelCounts.Count();
			if (codings == null)
			{
				codings = Enumerable.Repeat(AttributeCodingMethod.PartWorth, count).ToArray();
			}

			// When no variable types are given they follow the codings, e.g. UserSpecified gives Numeric
			// and LogLinear gives Ordinal; these replace the types the base constructor set.
			if (variableTypes == null)
			{
				var varTypeList = new List<VariableType>();
				foreach (var dat in codings)
				{
					switch (dat)
					{
						case AttributeCodingMethod.PartWorth:
						case AttributeCodingMethod.Linear:
						case AttributeCodingMethod.Piecewise:
						case AttributeCodingMethod.Excluded:
							varTypeList.Add(VariableType.Categorical);
							break;
						case AttributeCodingMethod.UserSpecified:
							varTypeList.Add(VariableType.Numeric);
							break;
						case AttributeCodingMethod.LogLinear:
							varTypeList.Add(VariableType.Ordinal);
							break;
					}
				}

				variableTypes = varTypeList;
			}

			AttributeCodingMethods = new Dictionary<int, AttributeCodingMethod>();
			for (var i = 0; i < count; i++)
			{
				AttributeCodingMethods[i] = codings[i];
				this[i].VariableType = variableTypes[i];
			}

			// A null interaction list becomes an empty one, so Interactions is never null after
			// this constructor.
			Interactions = attributeInteractions ?? new AttributeInteractionList();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeModel"/> class.
		/// </summary>
		/// <param name="model"></param>
		public AttributeModel(IAttributeModel model) : base(model)
		{
			AttributeCodingMethods = new Dictionary<int, AttributeCodingMethod>(model.AttributeCodingMethods);
			// The copied interactions are re-sorted by the list constructor.
			Interactions = new AttributeInteractionList(model.Interactions);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeModel"/> class.
		/// </summary>
		/// <param name="table"></param>
		public AttributeModel(IAttributeTable table) : base(table)
		{
			// Every attribute gets Categorical coding; Interactions stays the empty default list.
			for (var i = 0; i < table.Count; i++)
			{
				AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
			}
		}

		public override bool Equals(object obj)
		{
			var model = obj as AttributeModel;
			if (model == null)
			{
				return false;
			}

			if (this.Count != model.Count)
			{
				return false;
			}

			for (var i = 0; i < this.Count; i++)
			{
				if (!this[i].Equals(model[i]))
				{
					return false;
				}
			}

			if (this.AttributeCodingMethods.Count != model.AttributeCodingMethods.Count)
			{
				return false;
			}

			foreach (var kvp in this.AttributeCodingMethods)
			{
				// Throws KeyNotFoundException if the other model lacks a key, since the counts
				// match but the keys may differ.
				if (kvp.Value != model.AttributeCodingMethods[kvp.Key])
				{
					return false;
				}
			}

			if (!this.Interactions.Equals(model.Interactions))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			var hash = 17;

			foreach (var att in this)
			{
				hash = hash * 31 + att.GetHashCode();
			}

			// XOR makes the coding part independent of dictionary enumeration order, matching
			// Equals, which looks up by key.
			var attCode = 0;
			foreach (var kvp in this.AttributeCodingMethods)
			{
				attCode = attCode ^ (kvp.Key * 31 + kvp.Value.GetHashCode());
			}
			hash = hash * 31 + attCode;

			hash = hash * 31 + this.Interactions.GetHashCode();

			return hash;
		}
	}
}
