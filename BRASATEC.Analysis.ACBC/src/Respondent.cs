using System.Collections.Generic;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// One respondent's answers to an adaptive choice exercise, as the program collects them:
    /// the levels included in the study for this respondent, priors, the incremental level values
    /// used for summed prices, and the BYO, screener and choice tasks.
    /// </summary>
    public class Respondent
    {
        private readonly List<Task> _tasks = new List<Task>();

        public Respondent()
        {
            // Respondents count once unless a weight is set.
            Weight = 1.0;
        }

        public string ID { get; set; }
        public double Weight { get; set; }
        public double[] Demographics { get; set; }

        /// <summary>
        /// One flag per level of every attribute, attributes in order.
        /// </summary>
        public bool[] IncludedLevels { get; set; }

        public double[][] Priors { get; set; }
        public double[][] IncrementalLevelValues { get; set; }

        /// <summary>
        /// A new array on each read, so changing it never changes the stored tasks.
        /// </summary>
        public Task[] Tasks => _tasks.ToArray();

        public int TaskCount => _tasks.Count;

        public void AddTask(Task task)
        {
            _tasks.Add(task);
        }
    }

    /// <summary>
    /// One task: a concept by attribute grid of level numbers (1-based, 0 = not shown; the summed
    /// attribute holds its value) and one response per concept.
    /// </summary>
    public class Task
    {
        public Task()
        {
            Type = TaskType.Standard;
        }

        public TaskType Type { get; set; }
        public double[,] Concepts { get; set; }
        public double[] Responses { get; set; }

        public int NumConcepts => Concepts == null ? 0 : Concepts.GetLength(0);
        public int NumAttributes => Concepts == null ? 0 : Concepts.GetLength(1);

        public double this[int concept, int attribute]
        {
            get { return Concepts[concept, attribute]; }
            set { Concepts[concept, attribute] = value; }
        }
    }
}
