/*
 * Turns a concept, one value per attribute by index, into a flat coded vector for a model. The
 * constructor builds one variable coder per attribute from the model's coding methods. CodeValues
 * then emits each attribute's codes in attribute order, then for each interaction the products of
 * its two attributes' codes, then an optional trailing 0. CodeNone builds a vector with the same
 * layout, holding zeros and a final 1, so the two methods must keep their block order and sizes in
 * step.
 */
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.VariableCoding.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint.Attributes.Core
{
	public class ConceptCoder
	{
		readonly IAttributeModel _model;
		readonly IVariableCoder[] _variableCoders;

		/// <summary>
		/// model.AttributeCodingMethods needs a key for every index from 0 to model.Count - 1.
		/// notavailablevalue is passed unchanged to every coder.
		/// </summary>
		public ConceptCoder(IAttributeModel model, IDictionary<AttributeCodingMethod, VariableCodingMethod> codingMethodMapping, double notavailablevalue = double.Epsilon)
		{
			this._model = model;
			var factory = VariableCoderFactory.That;
			this._variableCoders = new IVariableCoder[model.Count];
			for (var a = 0; a < model.Count; a++)
			{
				// LogLinear and Piecewise use fixed coding methods; the other methods look up
				// codingMethodMapping, which must contain an entry for each one in use, or a
				// KeyNotFoundException is thrown.
				switch (model.AttributeCodingMethods[a])
				{
					case AttributeCodingMethod.LogLinear:
						this._variableCoders[a] = factory.Create(VariableType.Numeric, VariableCodingMethod.ContinuousLogLinear, model[a].GetLevelValues(), notavailablevalue);
						break;
					case AttributeCodingMethod.Piecewise:
						this._variableCoders[a] = factory.Create(VariableType.Categorical, VariableCodingMethod.ContinuousPiecewise, model[a].GetLevelValues(), notavailablevalue);
						break;
					case AttributeCodingMethod.PartWorth:
						this._variableCoders[a] = factory.Create(VariableType.Categorical, codingMethodMapping[AttributeCodingMethod.PartWorth], model[a].GetLevelValues(), notavailablevalue);
						break;
					case AttributeCodingMethod.UserSpecified:
						this._variableCoders[a] = factory.Create(VariableType.Numeric, codingMethodMapping[AttributeCodingMethod.UserSpecified], model[a].GetLevelValues(), notavailablevalue);
						break;
					case AttributeCodingMethod.Linear:
						this._variableCoders[a] = factory.Create(VariableType.Categorical, codingMethodMapping[AttributeCodingMethod.Linear], model[a].GetLevelValues(), notavailablevalue);
						break;
					case AttributeCodingMethod.Excluded:
						this._variableCoders[a] = factory.Create(VariableType.Categorical, codingMethodMapping[AttributeCodingMethod.Excluded], model[a].GetLevelValues(), notavailablevalue);
						break;
					default:
						throw new Exception("Unknown attribute coding method");
				}
			}
		}

		/// <summary>
		/// concept must hold at least as many values as there are attributes, since both the main
		/// loop and the interaction attributes index into it.
		/// </summary>
		public IList<double> CodeValues(IList<double> concept, bool none)
		{
			var codedValues = new List<double>();
			for (var i = 0; i < this._variableCoders.Length; i++)
			{
				codedValues.AddRange(this._variableCoders[i].CodeValue(concept[i]));
			}

			for (var i = 0; i < this._model.Interactions.Count; i++)
			{
				var att1 = this._model.Interactions[i].Attribute1;
				var att2 = this._model.Interactions[i].Attribute2;
				// The outer loop runs over Attribute1's codes and the inner over Attribute2's, so
				// codes [a, b] and [c, d, e] give a*c, a*d, a*e, b*c, b*d, b*e, six values in that
				// order.
				foreach (var val1 in this._variableCoders[att1].CodeValue(concept[att1]))
				{
					foreach (var val2 in this._variableCoders[att2].CodeValue(concept[att2]))
					{
						codedValues.Add(val1 * val2);
					}
				}
			}

			// The 0 fills the slot where CodeNone puts 1, so both vectors have the same length.
			if (none)
			{
				codedValues.Add(0.0);
			}

			return codedValues;
		}

		/// <summary>
		/// Filled on the first CodeNone call and reused after that. The same array is returned
		/// every time, and later changes to the model's interactions do not alter it.
		/// </summary>
		double[] _noneconcept;
		public IList<double> CodeNone()
		{
			if (this._noneconcept == null)
			{
				var lst = new List<double>();
				for (var i = 0; i < this._variableCoders.Length; i++)
				{
					lst.AddRange(new double[this._variableCoders[i].CodedParameterCount]);
				}

				for (var i = 0; i < this._model.Interactions.Count; i++)
				{
					var count1 = this._variableCoders[this._model.Interactions[i].Attribute1].CodedParameterCount;
					var count2 = this._variableCoders[this._model.Interactions[i].Attribute2].CodedParameterCount;
					lst.AddRange(new double[count1 * count2]);
				}

				lst.Add(1.0);
				this._noneconcept = lst.ToArray();
			}

			return this._noneconcept;
		}
	}
}
