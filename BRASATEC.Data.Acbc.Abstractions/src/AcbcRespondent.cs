/*
 * Holds one respondent's data: an identifier, a weight that starts at 1.0, level-inclusion flags,
 * optional demographics, priors, incremental level values and a private task list.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Acbc.Abstractions
{
    public class AcbcRespondent
    {
        private List<AcbcTask> _tasks = new List<AcbcTask>();

        public AcbcRespondent()
        {
            Weight = 1.0d;
        }

        public string ID { get; set; }
        public double Weight { get; set; }
        public bool[] IncludedLevels { get; set; }

        /// <summary>
        /// Null demographics give a count of zero rather than throwing.
        /// </summary>
        public int DemographicCount => Demographics == null ? 0 : Demographics.Length;
        public double[] Demographics { get; set; }

        public int TaskCount => _tasks.Count;

        /// <summary>
        /// Builds a new array on each call, so editing the result never adds or removes tasks; use
        /// AddTask or AddTasks for that.
        /// </summary>
        public AcbcTask[] Tasks => _tasks.ToArray();

        public double[][] Priors { get; set; }

        public double[][] IncrementalLevelValues { get; set; }

        public void AddTask(AcbcTask task)
        {
            _tasks.Add(task);
        }

        public void AddTasks(IEnumerable<AcbcTask> tasks)
        {
            _tasks.AddRange(tasks);
        }
    }
}
