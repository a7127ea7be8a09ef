/*
 * Keeps one integer counter per attribute level in a jagged array whose rows are sized from the
 * attribute table's level counts at construction; the indexer reads and writes a single counter,
 * and Reset clears the rows one by one.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    internal class LevelFrequencyMatrix
    {
        private readonly int[][] _levelFrequencies;

        public LevelFrequencyMatrix(IAttributeTable attributeTable)
        {
            this._levelFrequencies = new int[attributeTable.Count][];
            for (int a = 0; a < attributeTable.Count; a++)
            {
                this._levelFrequencies[a] = new int[attributeTable[a].Count];
            }
        }

        public int this[int attribute, int level]
        {
            get
            {
                return this._levelFrequencies[attribute][level];
            }
            set
            {
                this._levelFrequencies[attribute][level] = value;
            }
        }

        public void Reset()
        {
            for (int a = 0; a < this._levelFrequencies.Length; a++)
            {
                // Rows keep their lengths, so the matrix stays shaped to the attribute table it
                // was built from.
                this._levelFrequencies[a].Initialize(0);
            }
        }
    }
}
