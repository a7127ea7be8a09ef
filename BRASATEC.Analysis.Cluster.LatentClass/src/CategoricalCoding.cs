using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    /// <summary>
    /// The mapping between the signed integer codes used by categorical variables and the zero
    /// based category slots assigned within the latent class model. The codes present in the
    /// data are determined once per cluster run so that the lookup is constant time.
    /// </summary>
    internal sealed class CategoricalCoding
    {
        /// <summary>
        /// Indexed by variable. Entries for non-categorical variables stay null, so lookups on them
        /// are only valid through CategoryCount.
        /// </summary>
        private readonly Dictionary<int, int>[] _slotByCode;
        private readonly int[][] _codeBySlot;

        private CategoricalCoding(Dictionary<int, int>[] slotByCode, int[][] codeBySlot)
        {
            _slotByCode = slotByCode;
            _codeBySlot = codeBySlot;
        }

        /// <summary>
        /// Collects the category codes present for every categorical variable of the data source.
        /// </summary>
        public static CategoricalCoding Build(IClusteringDataProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            var variableCount = provider.VariableInfo.Count;
            var slotByCode = new Dictionary<int, int>[variableCount];
            var codeBySlot = new int[variableCount][];

            for (var v = 0; v < variableCount; v++)
            {
                if (provider.VariableInfo[v].VariableType != VariableType.Categorical)
                {
                    continue;
                }

                // A sorted set removes duplicate codes and orders them ascending, so slots follow
                // code order: codes -3, 0 and 7 take slots 0, 1 and 2.
                var codes = new SortedSet<int>();
                for (var i = 0; i < provider.Count; i++)
                {
                    // Values are rounded to the nearest integer by Convert.ToInt32, so 2.6 is
                    // collected as code 3; SlotOf rounds the same way so both sides agree.
                    codes.Add(Convert.ToInt32(provider[i].Variables[v]));
                }

                var codeArray = new int[codes.Count];
                var lookup = new Dictionary<int, int>(codes.Count);
                var slot = 0;
                foreach (var code in codes)
                {
                    codeArray[slot] = code;
                    lookup[code] = slot;
                    slot++;
                }

                codeBySlot[v] = codeArray;
                slotByCode[v] = lookup;
            }

            return new CategoricalCoding(slotByCode, codeBySlot);
        }

        /// <summary>
        /// Gets the number of category slots for the given (zero based) variable.
        /// </summary>
        public int CategoryCount(int variable)
        {
            // Returns zero for non-categorical variables, whose slot arrays were never built.
            return _codeBySlot[variable]?.Length ?? 0;
        }

        /// <summary>
        /// Gets the zero based slot of the given category value.
        /// </summary>
        public int SlotOf(int variable, double value)
        {
            var code = Convert.ToInt32(value);
            // Only codes seen during Build have a slot; any other value throws rather than being
            // assigned a new one.
            if (!_slotByCode[variable].TryGetValue(code, out var slot))
            {
                throw new InvalidOperationException($"The value {code} of categorical variable {variable + 1} was not present when the categories were collected.");
            }

            return slot;
        }

        /// <summary>
        /// Gets the signed integer code of the given category slot.
        /// </summary>
        public int CodeAt(int variable, int slot)
        {
            return _codeBySlot[variable][slot];
        }
    }
}
