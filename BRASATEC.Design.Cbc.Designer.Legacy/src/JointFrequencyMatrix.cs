/*
 * Keeps an integer count for every pair of (attribute, level) cells from an attribute table, in a
 * jagged array indexed [attribute1][level1][attribute2][level2]. All sizes are read from the table
 * once, in the constructor. Set, Get and Increment each address one cell, and Reset walks every
 * innermost row.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cbc.Designer.Legacy
{
    internal class JointFrequencyMatrix
    {
        private readonly IAttributeTable _attributeTable;

        /// <summary>
        /// Each innermost row is sized by the level count of attribute2. Pairs of an attribute with
        /// itself also get rows.
        /// </summary>
        private readonly int[][][][] _jointFrequencies;

        public JointFrequencyMatrix(IAttributeTable attributeTable)
        {
            _attributeTable = attributeTable;

            _jointFrequencies = new int[_attributeTable.Count][][][];
            for (var a = 0; a < _attributeTable.Count; a++)
            {
                _jointFrequencies[a] = new int[_attributeTable[a].Count][][];
                for (var l = 0; l < _attributeTable[a].Count; l++)
                {
                    _jointFrequencies[a][l] = new int[_attributeTable.Count][];
                    for (var m = 0; m < _attributeTable.Count; m++)
                    {
                        _jointFrequencies[a][l][m] = new int[_attributeTable[m].Count];
                    }
                }
            }
        }

        /// <summary>
        /// Indices are not checked here, so an out-of-range attribute or level throws from the
        /// array access.
        /// </summary>
        public void Set(int attribute1, int level1, int attribute2, int level2, int value)
        {
            _jointFrequencies[attribute1][level1][attribute2][level2] = value;
        }

        public int Get(int attribute1, int level1, int attribute2, int level2)
        {
            return _jointFrequencies[attribute1][level1][attribute2][level2];
        }

        public void Increment(int attribute1, int level1, int attribute2, int level2, int increment = 1)
        {
            // (a,l,b,k) and (b,k,a,l) are separate cells, so changing one leaves the other
            // unchanged.
            _jointFrequencies[attribute1][level1][attribute2][level2] += increment;
        }

        public void Reset()
        {
            for (var a = 0; a < _attributeTable.Count; a++)
            {
                for (var l = 0; l < _attributeTable[a].Count; l++)
                {
                    for (var m = 0; m < _attributeTable.Count; m++)
                    {
                        _jointFrequencies[a][l][m].Initialize(0);
                    }
                }
            }
        }
    }
}
