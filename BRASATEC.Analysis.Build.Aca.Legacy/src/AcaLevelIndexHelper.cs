using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Build.Aca.Legacy
{
    /// <summary>
    /// Helper class for looking up level indices in ACA data. This logic is specific to ACA and Conjoint data which is used in ACA
    /// should not use this class.
    /// </summary>
    internal class AcaLevelIndexHelper
    {
        private readonly IAttributeTable _attributeTable;
        private readonly VariableCodingMethod _variableCodingMethod;
        private readonly Dictionary<(int attrIdx, int lvlIdx), int> _buildIndexMapping;
        private readonly Dictionary<(int attrIdx, int lvlIdx), int> _levelIndexMapping;

        public AcaLevelIndexHelper(IAttributeTable attributeTable, VariableCodingMethod variableCodingMethod)
        {
            _attributeTable = attributeTable;
            _variableCodingMethod = variableCodingMethod;

            // Only effects and true (dummy) coding are supported; any other method fails at
            // construction.
            if (!_variableCodingMethod.IsOneOf(VariableCodingMethod.CategoricalDummyFirstOmitted, VariableCodingMethod.None))
            {
                throw new ArgumentException("The variable coding is not valid for ACA");
            }

            // build index mapping
            _buildIndexMapping = new Dictionary<(int attrIdx, int lvlIdx), int>();
            int buildIndex = 0;
            for (int attrIdx = 0; attrIdx < _attributeTable.Count; attrIdx++)
            {
                for (int lvlIdx = 0; lvlIdx < _attributeTable[attrIdx].Count; lvlIdx++)
                {
                    // Under effects coding, every attribute's first level maps to 0 and takes no
                    // model index. Example: with levels 3 and 2, build indices are 0,1,2,0,3.
                    if (lvlIdx == 0 && _variableCodingMethod == VariableCodingMethod.CategoricalDummyFirstOmitted)
                    {
                        _buildIndexMapping[(attrIdx, lvlIdx)] = 0;
                    }
                    else
                    {
                        // Pre-increment makes non-base indices start at 1.
                        _buildIndexMapping[(attrIdx, lvlIdx)] = ++buildIndex;
                    }
                }
            }

            // level index
            _levelIndexMapping = new Dictionary<(int attrIdx, int lvlIdx), int>();
            int levelIndex = 0;
            for (int attrIdx = 0; attrIdx < _attributeTable.Count; attrIdx++)
            {
                for (int lvlIdx = 0; lvlIdx < _attributeTable[attrIdx].Count; lvlIdx++)
                {
                    // Zero-based running index over all levels. With levels 3 and 2, it gives 0
                    // through 4.
                    _levelIndexMapping[(attrIdx, lvlIdx)] = levelIndex++;
                }
            }
        }

        /// <summary>
        /// Gets the build index of the level.
        /// </summary>
        /// <param name="attrIdx">The attribute index.</param>
        /// <param name="lvlIdx">The level index.</param>
        /// <returns>0 to indicate the base case (first level), or the index</returns>
        public int GetBuildIndex(int attrIdx, int lvlIdx)
        {
            // Under true coding every level gets its own variable: level index plus 1, so 1..N.
            if (_variableCodingMethod == VariableCodingMethod.None)
            {
                return GetLevelIndex(attrIdx, lvlIdx) + 1; // don't treat base case as dummy variable
            }

            // An attribute or level index outside the table throws KeyNotFoundException.
            return _buildIndexMapping[(attrIdx, lvlIdx)]; // skip the base case and start off index at zero
        }

        /// <summary>
        /// Gets the level index.
        /// </summary>
        /// <param name="attrIdx">Index of the attribute.</param>
        /// <param name="lvlIdx">Index of the LVL.</param>
        /// <returns>The enumerated index of all levels.</returns>
        public int GetLevelIndex(int attrIdx, int lvlIdx)
        {
            return _levelIndexMapping[(attrIdx, lvlIdx)];
        }
    }
}
