/*
 * Groups the tasks of one design version. Clone builds a new task array whose entries each come
 * from that task's own Clone.
 */
using System.Linq;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffDesignVersion
    {
        public MaxDiffTask[] Tasks { get; set; }

        public MaxDiffDesignVersion Clone()
        {
            return new MaxDiffDesignVersion()
            {
                Tasks = Tasks.Select(t => t.Clone()).ToArray()
            };
        }
    }
}
