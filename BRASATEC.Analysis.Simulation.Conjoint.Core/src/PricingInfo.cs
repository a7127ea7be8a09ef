using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    public class PricingInfo : List<PricingTable>, IPricingInfo
    {
        public IDictionary<string, string> UserDefinedVariables { get; } = new SerializableDictionary<string, string>();

        /// <summary>
        /// Adds a new empty table and returns it, so its tuples can be set.
        /// </summary>
        public PricingTable AddTable(string label, int[] participatingAttributes, int priceAttribute)
        {
            var table = new PricingTable(label, participatingAttributes, priceAttribute);
            Add(table);
            return table;
        }
    }

    public class HoldoutTaskInfo : IHoldoutTaskInfo
    {
    }
}
