/*
 * Holds one task's item numbers. Clone returns a new task whose Items array comes from the Copy
 * extension.
 */
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffTask
    {
        public int[] Items { get; set; }

        public MaxDiffTask Clone()
        {
            return new MaxDiffTask()
            {
                Items = Items.Copy()
            };
        }
    }
}
