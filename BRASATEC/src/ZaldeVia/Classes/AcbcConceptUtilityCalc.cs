using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The utility of an ACBC concept (a calibration concept of the .cal file: the level number of
    /// each normal attribute and the price of the summed price attribute) under a respondent's
    /// utilities. The concept is coded with the attribute model's coding, the way the choice
    /// simulator codes a product, so a price between two price points takes the utilities of both
    /// in proportion; attributes not in the concept add nothing.
    /// </summary>
    public class AcbcConceptUtilityCalc
    {
        /// <summary>
        /// The variable coding of each attribute coding method, as the choice simulator codes them.
        /// </summary>
        private static readonly Dictionary<AttributeCodingMethod, VariableCodingMethod> CodingMethods = new Dictionary<AttributeCodingMethod, VariableCodingMethod>
        {
            [AttributeCodingMethod.UserSpecified] = VariableCodingMethod.ContinuousLinear,
            [AttributeCodingMethod.Linear] = VariableCodingMethod.CategoricalLinear,
            [AttributeCodingMethod.LogLinear] = VariableCodingMethod.ContinuousLogLinear,
            [AttributeCodingMethod.Piecewise] = VariableCodingMethod.ContinuousPiecewise,
            [AttributeCodingMethod.PartWorth] = VariableCodingMethod.CategoricalDummyFull,
            [AttributeCodingMethod.Excluded] = VariableCodingMethod.Excluded,
        };

        private readonly IAttributeModel _attributeModel;
        private readonly int _summedPriceIndex;
        private readonly ConceptCoder _coder;

        /// <summary>
        /// summedPriceIndex is the summed price attribute's index, -1 when there is none.
        /// </summary>
        public AcbcConceptUtilityCalc(IAttributeModel attributeModel, int summedPriceIndex)
        {
            _attributeModel = attributeModel;
            _summedPriceIndex = summedPriceIndex;
            _coder = new ConceptCoder(attributeModel, CodingMethods, double.Epsilon);
        }

        /// <summary>
        /// Sums the utilities of the coded concept; a None utility after the coded parameters is
        /// not part of a concept.
        /// </summary>
        public double GetConceptUtility(bool[] includedAtts, double[] concept, double[] utilities)
        {
            var values = new double[_attributeModel.Count];
            for (int a = 0; a < values.Length; a++)
            {
                if (!includedAtts[a])
                    values[a] = double.Epsilon;
                else if (a == _summedPriceIndex)
                    values[a] = concept[a];
                else
                    values[a] = _attributeModel[a][(int)concept[a] - 1].Value;
            }

            var coded = _coder.CodeValues(values, false);
            double utility = 0;
            for (int i = 0; i < coded.Count; i++)
                utility += coded[i] * utilities[i];
            return utility;
        }
    }
}
