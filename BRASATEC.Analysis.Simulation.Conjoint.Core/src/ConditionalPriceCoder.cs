using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    /// <summary>
    /// Looks up the price of each conditional price attribute from the levels of its participating
    /// attributes. The tables come from the design (read-only) and from the simulator; an enabled
    /// simulator table replaces the design table of the same price attribute. Table keys hold one
    /// level index per participating attribute, in the table's attribute order.
    /// </summary>
    internal class ConditionalPriceCoder
    {
        private readonly IAttributeTable _attributes;
        private readonly Dictionary<int, ConditionalPriceTable> _tables = new Dictionary<int, ConditionalPriceTable>();

        public ConditionalPriceCoder(IAttributeTable attributes, ConditionalPriceInfo readOnlyConditionalPriceInfo, ConditionalPriceInfo conditionalPriceInfo)
        {
            _attributes = attributes;

            foreach (var table in (readOnlyConditionalPriceInfo ?? new ConditionalPriceInfo()).Where(t => t.Enabled))
            {
                _tables[table.PriceAttribute] = table;
            }

            foreach (var table in (conditionalPriceInfo ?? new ConditionalPriceInfo()).Where(t => t.Enabled))
            {
                _tables[table.PriceAttribute] = table;
            }
        }

        public IEnumerable<int> PriceAttributes => _tables.Keys;

        public int[] GetParticipatingAttributes(int priceAttribute)
        {
            return _tables[priceAttribute].ParticipatingAttributes;
        }

        /// <summary>
        /// values: the option's value of each participating attribute, in the order given by
        /// GetParticipatingAttributes. Other attributes take the level of their value (the nearest
        /// level); the price attribute's own value may lie between (or beyond) its levels and its
        /// price is then interpolated along the line through the two neighbouring levels' prices.
        /// An option without a value (double.Epsilon) gets no price.
        /// </summary>
        public double GetPriceValue(int priceAttribute, IList<double> values)
        {
            var table = _tables[priceAttribute];
            var participating = table.ParticipatingAttributes;

            if (values.Any(v => v == double.Epsilon))
            {
                return double.Epsilon;
            }

            var tuple = new int[participating.Length];
            var pricePosition = -1;

            for (var i = 0; i < participating.Length; i++)
            {
                if (participating[i] == priceAttribute)
                {
                    pricePosition = i;
                    continue;
                }

                tuple[i] = NearestLevel(_attributes[participating[i]].GetLevelValues(), values[i]);
            }

            if (pricePosition < 0)
            {
                return table[tuple].Item2;
            }

            var levelValues = _attributes[priceAttribute].GetLevelValues();
            var value = values[pricePosition];
            var exact = levelValues.IndexOf(value);

            if (exact >= 0 || levelValues.Count == 1)
            {
                tuple[pricePosition] = exact >= 0 ? exact : 0;
                return table[tuple].Item2;
            }

            // the pair of neighbouring levels around the value (the nearest pair when outside)
            var order = Enumerable.Range(0, levelValues.Count).OrderBy(l => levelValues[l]).ToArray();
            var upper = 1;
            while (upper < order.Length - 1 && levelValues[order[upper]] < value)
            {
                upper++;
            }

            var lowerLevel = order[upper - 1];
            var upperLevel = order[upper];

            tuple[pricePosition] = lowerLevel;
            var lowerPrice = table[tuple.ToArray()].Item2;
            tuple[pricePosition] = upperLevel;
            var upperPrice = table[tuple.ToArray()].Item2;

            var lambda = (value - levelValues[lowerLevel]) / (levelValues[upperLevel] - levelValues[lowerLevel]);
            return lowerPrice + lambda * (upperPrice - lowerPrice);
        }

        private static int NearestLevel(IList<double> levelValues, double value)
        {
            var nearest = 0;
            for (var l = 1; l < levelValues.Count; l++)
            {
                if (Math.Abs(levelValues[l] - value) < Math.Abs(levelValues[nearest] - value))
                {
                    nearest = l;
                }
            }

            return nearest;
        }
    }
}
