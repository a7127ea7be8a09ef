/*
 * Keeps a count for every pair of (attribute, level) cells over all attribute pairs, an attribute
 * with itself included. The jagged array is sized once from the attribute table. The indexer reads
 * and writes single counts, and Reset applies Initialize(0) to each innermost array without
 * reallocating.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    internal class JointFrequencyMatrix
    {
        private readonly IAttributeTable _attributeTable;
        /// <summary>
        /// Indexed [attribute1][level1][attribute2][level2]; for attributes with 3 and 2 levels,
        /// _jointFrequencies[0][2][1] has 2 cells.
        /// </summary>
        private readonly int[][][][] _jointFrequencies;

        public JointFrequencyMatrix(IAttributeTable attributeTable)
        {
            _attributeTable = attributeTable;

            _jointFrequencies = new int[_attributeTable.Count][][][];

            for (var i = 0; i < _attributeTable.Count; i++)
            {
                _jointFrequencies[i] = new int[_attributeTable[i].Count][][];

                for (var j = 0; j < _attributeTable[i].Count; j++)
                {
                    _jointFrequencies[i][j] = new int[_attributeTable.Count][];

                    for (var k = 0; k < _attributeTable.Count; k++)
                    {
                        _jointFrequencies[i][j][k] = new int[_attributeTable[k].Count];
                    }
                }
            }
        }

        /// <summary>
        /// Only the arrays' own bounds are checked; a level past an attribute's level count throws.
        /// </summary>
        public int this[int attribute1, int level1, int attribute2, int level2]
        {
            get
            {
                return _jointFrequencies[attribute1][level1][attribute2][level2];
            }

            set
            {
                _jointFrequencies[attribute1][level1][attribute2][level2] = value;
            }
        }

        public void Reset()
        {
            for (var i = 0; i < _attributeTable.Count; i++)
            {
                for (var j = 0; j < _attributeTable[i].Count; j++)
                {
                    for (var k = 0; k < _attributeTable.Count; k++)
                    {
                        _jointFrequencies[i][j][k].Initialize(0);
                    }
                }
            }
        }
    }
}
