using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using IAttribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using IAttributeLevel = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel;
using Attribute = BRASATEC.LighthouseStudio.BinaryFormatter.AttributeBinaryFormatter;
using AttributeLevel = BRASATEC.LighthouseStudio.BinaryFormatter.AttributeLevelBinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions
{
	/// <summary>
	/// Maps attribute models between the core types and their binary-serializable counterparts, one
	/// enum value at a time in both directions.
	/// </summary>
	static internal class AttributeModelBinaryFormatExtensions
	{
		#region Import from Core model

		/// <summary>
		/// Create a binary serializable version of the core form of the attribute model
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static AttributeModelBinaryFormatter ToAttributeModelBinaryFormatter(this IAttributeModel model)
		{
			// Create a binary serializable version of the core form.
			return new AttributeModelBinaryFormatter
			{
				// Map the attributes from the core (Attribute) model
				//   to the Attributes in the binary serializable AttributeModel
				Attributes = model.Select((att, attributeIndex) =>
					new Attribute
					{
						Label = att.Label,
						CodingMethod = model.AttributeCodingMethods[attributeIndex].ToBinaryFormatterAttributeCodingMethod(),
						IsPrice = att.IsPrice,
						RankOrder = att.RankOrder.ToBinaryFormatterAttributeRankOrder(),
						VariableType = att.VariableType.ToBinaryFormatterVariableDataType(),
						Levels = att.Select(lev =>
							new AttributeLevel
							{
								Label = lev.Label,
								Value = lev.Value,
							})
							.ToArray()
					})
					.ToArray(),
				Interactions = model.Interactions
					.Select(interaction =>
						new AttributeInteractionBinaryFormatter
						{
							Attribute1 = interaction.Attribute1,
							Attribute2 = interaction.Attribute2,
						})
					.ToArray(),
			};
		}

		/// <summary>
		/// Create a binary serializable version of the core model for an attribute table
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static AttributeModelBinaryFormatter ToAttributeModelBinaryFormatter(this IAttributeTable model)
		{
			// Create a binary serializable version of the core form.
			return new AttributeModelBinaryFormatter
			{
				// Map the attributes from the core (Attribute) model
				//   to the Attributes in the binary serializable AttributeModel
				Attributes = model.Select((att, attributeIndex) =>
					new Attribute
					{
						Label = att.Label,
						CodingMethod = AttributeCodingMethodBinaryFormatter.Undefined,
						IsPrice = att.IsPrice,
						RankOrder = att.RankOrder.ToBinaryFormatterAttributeRankOrder(),
						VariableType = att.VariableType.ToBinaryFormatterVariableDataType(),
						Levels = att.Select(lev =>
							new AttributeLevel
							{
								Label = lev.Label,
								Value = lev.Value,
							})
							.ToArray()
					})
					.ToArray(),
			};
		}

		/// <summary>
		/// Convert to a Binary serializable attribute coding method.
		/// </summary>
		/// <param name="codingMethod"></param>
		/// <returns></returns>
		public static AttributeCodingMethodBinaryFormatter ToBinaryFormatterAttributeCodingMethod(this AttributeCodingMethod codingMethod) 
		{
			// Every core coding method needs a matching case here and in ToAttributeCodingMethod;
			// a value without one throws NotImplementedException.
			switch (codingMethod)
			{
				case AttributeCodingMethod.Undefined:
					return AttributeCodingMethodBinaryFormatter.Undefined;

				case AttributeCodingMethod.DummyCoded:
					return AttributeCodingMethodBinaryFormatter.DummyCoded;

				case AttributeCodingMethod.EffectsCoded:
					return AttributeCodingMethodBinaryFormatter.EffectsCoded;

				case AttributeCodingMethod.FactorialDesignCoded:
					return AttributeCodingMethodBinaryFormatter.FactorialDesignCoded;

				case AttributeCodingMethod.PriceCoded:
					return AttributeCodingMethodBinaryFormatter.PriceCoded;

				case AttributeCodingMethod.VariableCoded:
					return AttributeCodingMethodBinaryFormatter.VariableCoded;
				default:
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// Convert to a binary serializable attribute rank order type.
		/// </summary>
		/// <param name="rankOrder"></param>
		/// <returns></returns>
		public static AttributeRankOrderBinaryFormatter ToBinaryFormatterAttributeRankOrder(this AttributeRankOrder rankOrder) 
		{
			// Any rank order other than the three listed throws, so a new enum member needs cases
			// in both directions.
			switch (rankOrder)
			{
				case AttributeRankOrder.NotSet:
					return AttributeRankOrderBinaryFormatter.NotSet;

				case AttributeRankOrder.Ascending:
					return AttributeRankOrderBinaryFormatter.Ascending;

				case AttributeRankOrder.Descending:
					return AttributeRankOrderBinaryFormatter.Descending;
				default:
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// Convert to a binary serializable variable data type.
		/// </summary>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static VariableDataTypeBinaryFormatter ToBinaryFormatterVariableDataType(this BRASATEC.Data.Abstractions.VariableType dataType)
		{
			// Integer widths map by name: Int16 becomes Short, Int32 becomes Integer, Int64
			// becomes Long, and the reverse method undoes this.
			switch (dataType)
			{
				case BRASATEC.Data.Abstractions.VariableType.Undefined:
					return VariableDataTypeBinaryFormatter.Undefined;

				case BRASATEC.Data.Abstractions.VariableType.FloatingPoint:
					return VariableDataTypeBinaryFormatter.FloatingPoint;

				case BRASATEC.Data.Abstractions.VariableType.Text:
					return VariableDataTypeBinaryFormatter.Text;
				
				case BRASATEC.Data.Abstractions.VariableType.Int16:
					return VariableDataTypeBinaryFormatter.Short;
				
				case BRASATEC.Data.Abstractions.VariableType.Int32:
					return VariableDataTypeBinaryFormatter.Integer;
				
				case BRASATEC.Data.Abstractions.VariableType.Int64:
					return VariableDataTypeBinaryFormatter.Long;

				default:
					throw new System.NotImplementedException();
			}
		}

		#endregion
		#region Export to core model

		/// <summary>
		/// Convert from Binary Serializable form to core IAttributeModel.
		/// </summary>
		/// <param name="bfModel"></param>
		/// <returns></returns>
		public static IAttributeModel ToIAttributeModel(this AttributeModelBinaryFormatter bfModel)
		{
			// Create a core implementation model

			var model = new AttributeModel();

			// First create the collection of actual attributes.
			int attributeCount = bfModel.Attributes.Length;

			
			// Create the attribute coding methods dictionary
			model.AttributeCodingMethods = new System.Collections.Generic.Dictionary<int, AttributeCodingMethod>();

			// Populate with all the attributes.
			for (int attIdx = 0; attIdx < attributeCount; attIdx++)
			{
				// The binary Attributes array must not be null; its length sets how many
				// attributes and coding-method entries are created.
				Attribute att = bfModel.Attributes[attIdx];

				// Attributes are added in array order, so each attribute's position in the model
				// matches its coding-method key attIdx.
				model.Add(new IAttribute(att.Label, att.RankOrder.ToAttributeRankOrder(), att.IsPrice,
					att.VariableType.ToVariableDataType(),
					att.Levels.Select(lev => new IAttributeLevel(lev.Label, lev.Value))));

				// The coding method is keyed by attribute position; with three attributes the keys
				// are 0, 1 and 2.
				model.AttributeCodingMethods[attIdx] =att.CodingMethod.ToAttributeCodingMethod();
			}

			// Now add the interactions (if there were any)
			model.Interactions = (bfModel.Interactions != null)
				? new AttributeInteractionList(
					bfModel.Interactions
					.Select(interaction =>
						new AttributeInteraction(interaction.Attribute1, interaction.Attribute2)))
				: new AttributeInteractionList();

			// Interactions are always non-null on the returned model; a missing binary list yields
			// an empty AttributeInteractionList.
			return model;
		}


		/// <summary>
		/// Convert from a binary serializable attribute coding method.
		/// </summary>
		/// <param name="codingMethod"></param>
		/// <returns></returns>
		public static AttributeCodingMethod ToAttributeCodingMethod(this AttributeCodingMethodBinaryFormatter codingMethod) 
		{
			// Inverse of ToBinaryFormatterAttributeCodingMethod; an unlisted stored value throws
			// instead of falling back to Undefined.
			switch (codingMethod)
			{
				case AttributeCodingMethodBinaryFormatter.Undefined:
					return AttributeCodingMethod.Undefined;

				case AttributeCodingMethodBinaryFormatter.DummyCoded:
					return AttributeCodingMethod.DummyCoded;

				case AttributeCodingMethodBinaryFormatter.EffectsCoded:
					return AttributeCodingMethod.EffectsCoded;

				case AttributeCodingMethodBinaryFormatter.FactorialDesignCoded:
					return AttributeCodingMethod.FactorialDesignCoded;

				case AttributeCodingMethodBinaryFormatter.PriceCoded:
					return AttributeCodingMethod.PriceCoded;

				case AttributeCodingMethodBinaryFormatter.VariableCoded:
					return AttributeCodingMethod.VariableCoded;
				default:
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// Convert from a binary serializable attribute rank order type.
		/// </summary>
		/// <param name="rankOrder"></param>
		/// <returns></returns>
		public static AttributeRankOrder ToAttributeRankOrder(this AttributeRankOrderBinaryFormatter rankOrder) 
		{
			// Inverse of ToBinaryFormatterAttributeRankOrder; an unlisted stored value throws.
			switch (rankOrder)
			{
				case AttributeRankOrderBinaryFormatter.NotSet:
					return AttributeRankOrder.NotSet;

				case AttributeRankOrderBinaryFormatter.Ascending:
					return AttributeRankOrder.Ascending;

				case AttributeRankOrderBinaryFormatter.Descending:
					return AttributeRankOrder.Descending;
				default:
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// Convert from a binary serializable variable data type.
		/// </summary>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static BRASATEC.Data.Abstractions.VariableType ToVariableDataType(this VariableDataTypeBinaryFormatter dataType)
		{
			// Inverse of ToBinaryFormatterVariableDataType; an unlisted stored value throws.
			switch (dataType)
			{
				case VariableDataTypeBinaryFormatter.Undefined:
					return BRASATEC.Data.Abstractions.VariableType.Undefined;

				case VariableDataTypeBinaryFormatter.FloatingPoint:
					return BRASATEC.Data.Abstractions.VariableType.FloatingPoint;

				case VariableDataTypeBinaryFormatter.Text:
					return BRASATEC.Data.Abstractions.VariableType.Text;
				
				case VariableDataTypeBinaryFormatter.Short:
					return BRASATEC.Data.Abstractions.VariableType.Int16;
				
				case VariableDataTypeBinaryFormatter.Integer:
					return BRASATEC.Data.Abstractions.VariableType.Int32;
				
				case VariableDataTypeBinaryFormatter.Long:
					return BRASATEC.Data.Abstractions.VariableType.Int64;

				default:
					throw new System.NotImplementedException();
			}
		}

		#endregion
	}
}
