using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Comparers;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// The price of a price attribute by the levels of its participating attributes: each key
    /// holds one level per participating attribute (in their order) and maps to a label and a
    /// price. Keys are compared by content.
    /// </summary>
    public class ConditionalPriceTable : Dictionary<int[], (string, double)>
    {
        public ConditionalPriceTable() : base(new Int32ArrayComparer())
        {
        }

        public bool Enabled { get; set; }
        public int PriceAttribute { get; set; }
        public int[] ParticipatingAttributes { get; set; } = new int[0];

        public ConditionalPriceTable(int priceAttribute, int[] participatingAttributes, int[][] tuples, string[] labels, double[] values) : this()
        {
            Enabled = true;
            PriceAttribute = priceAttribute;
            ParticipatingAttributes = participatingAttributes;

            for (var i = 0; i < tuples.Length; i++)
            {
                this[tuples[i]] = (labels[i], values[i]);
            }
        }

        public IEnumerable<int[]> Tuples => Keys;

        /// <summary>
        /// The same table with the price attribute moved to the last participating position.
        /// </summary>
        public ConditionalPriceTable ReorderAttributes()
        {
            var reordered = ParticipatingAttributes.Where(a => a != PriceAttribute).Concat(new[] { PriceAttribute }).ToArray();
            return ReorderAttributes(ParticipatingAttributes, reordered);
        }

        /// <summary>
        /// The same table with its participating attributes in the order given by to (the same
        /// attributes as from); each key's levels are moved along with their attributes.
        /// </summary>
        public ConditionalPriceTable ReorderAttributes(int[] from, int[] to)
        {
            var positions = to.Select(a => Array.IndexOf(from, a)).ToArray();
            var table = new ConditionalPriceTable
            {
                Enabled = Enabled,
                PriceAttribute = PriceAttribute,
                ParticipatingAttributes = to,
            };

            foreach (var pair in this)
            {
                table[positions.Select(p => pair.Key[p]).ToArray()] = pair.Value;
            }

            return table;
        }

        /// <summary>
        /// The label and price of each given tuple, in the order given (the stored prices are
        /// kept as they are).
        /// </summary>
        public (string, double)[] GetValuesAsOrderedArray(IEnumerable<int[]> tuples, bool freezePriceInfo)
        {
            return tuples.Select(t => this[t]).ToArray();
        }

        public static ConditionalPriceTable Create(int priceAttribute, int[] participatingAttributes, int[][] tuples, string[] labels, double[] values)
        {
            return new ConditionalPriceTable(priceAttribute, participatingAttributes, tuples, labels, values);
        }
    }

    public interface IConditionalPriceInfo : IList<ConditionalPriceTable>
    {
    }

    public class ConditionalPriceInfo : List<ConditionalPriceTable>, IConditionalPriceInfo
    {
    }

    /// <summary>
    /// A labelled table giving, for each combination of levels of its participating attributes, a
    /// value (as entered: a number, a rule or an expression) for its price attribute.
    /// </summary>
    public class PricingTable
    {
        public PricingTable()
        {
        }

        public PricingTable(string label, int[] participatingAttributes, int priceAttribute)
        {
            Label = label;
            ParticipatingAttributes = participatingAttributes;
            PriceAttribute = priceAttribute;
        }

        public string Label { get; set; }
        public int PriceAttribute { get; set; }
        public int[] ParticipatingAttributes { get; set; } = new int[0];
        public PricingTableType Type { get; set; }

        public IDictionary<int[], string> Tuples { get; } = new Dictionary<int[], string>(new Int32ArrayComparer());

        public int Count => Tuples.Count;

        public int TupleCount => Tuples.Count;

        public int[] GetTuple(int index)
        {
            return Tuples.Keys.ElementAt(index);
        }

        public void SetValue(int[] tuple, string value)
        {
            Tuples[tuple] = value;
        }

        public string GetValue(int[] tuple)
        {
            return Tuples.TryGetValue(tuple, out var value) ? value : null;
        }
    }

    public interface IPricingInfo : IList<PricingTable>
    {
        IDictionary<string, string> UserDefinedVariables { get; }
    }
}
