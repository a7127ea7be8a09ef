/*
 * Represents one choice task: a matrix of concepts by attributes, a response code per concept, and
 * the task's weight, timings and dual-response answer. The counts come from the arrays and read
 * zero while they are null. A none concept is found by scanning for an all-zero row, and the
 * response checks then read Responses by concept index. Create fills a task from a ConjointTask
 * design and a response list. The copy methods derive variants: one drops the none row, and two
 * split best-worst coding into best-only and worst-only tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Concepts holds one row per concept and one column per attribute. Responses is aligned by
    /// concept index.
    /// </summary>
    public class ChoiceTask
    {
        public string TaskLabel { get; set; }
      	public ChoiceTaskType TaskType { get; set; }
        public double[,] Concepts { get; set; }
        public double[] Responses { get; set; }
        public double TaskWeight { get; set; }
        public int ResponseTime { get; set; }
        public DualNoneResponse DualResponseChoice { get; set; }
        public int DualResponseTime { get; set; }

        public int NumConcepts
        {
            get
            {
                if (this.Concepts == null)
                {
                    return 0;
                }
                else
                {
                    return this.Concepts.RowCount();
                }
            }
        }
        public int NumAttributes
        {
            get
            {
                if (this.Concepts == null)
                {
                    return 0;
                }
                else
                {
                    return this.Concepts.ColumnCount();
                }
            }
        }
        public int NumResponses
        {
            get
            {
                if (this.Responses == null)
                {
                    return 0;
                }
                else
                {
                    return this.Responses.Length;
                }
            }
        }

        /// <summary>
        /// Reads and writes the array directly, so it throws when Concepts is null or an index is
        /// out of range.
        /// </summary>
        public double this[int concept, int att]
        {
            get
            {
                return this.Concepts[concept, att];
            }
            set
            {
                this.Concepts[concept, att] = value;
            }
        }
        /// <summary>
        /// Each call copies one row into a new list, so changing the list leaves Concepts
        /// unchanged; with Concepts null, NumAttributes is 0 and the list comes back empty.
        /// </summary>
        public IEnumerable<double> this[int concept]
        {
            get
            {
                List<double> values = new List<double>();
                for (int i = 0; i < this.NumAttributes; i++)
                {
                    values.Add(this.Concepts[concept, i]);
                }

                return values;
            }
        }

        /// <summary>
        /// The none concept is any row whose attribute values are all zero. The first such row is
        /// taken.
        /// </summary>
        public bool HasNoneConcept
        {
            get
            {
                // Every row test builds a fresh list through the one-argument indexer, so the scan
                // costs rows times attributes; NoneConceptIndex uses the same test, so the two
                // always agree.
                for (int i = 0; i < this.NumConcepts; i++)
                {
                    if (this[i].All(x => x == 0))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public int NoneConceptIndex
        {
            get
            {
                // Returns -1 when no row is all zeros, which CopyWithoutNone reads as no row to
                // skip.
                for (int i = 0; i < this.NumConcepts; i++)
                {
                    if (this[i].All(x => x == 0))
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Responses must not be null. Any nonzero value counts, so best-worst -1 codes count as
        /// responses.
        /// </summary>
        public bool HasResponse
        {
            get
            {
                return this.Responses.Where(y => y != 0).Count() > 0;
            }
        }
        public bool HasResponseExcludingNone
        {
            get
            {
                if (!this.HasNoneConcept)
                {
                    return this.HasResponse;
                }
                else
                {
                    // This Where overload passes each element's position, which equals the concept
                    // index; NoneConceptIndex is evaluated again for every element. For example,
                    // responses {0,0,1} with the none row at index 2 give false.
                    return this.Responses.Where((y,i) => (i != this.NoneConceptIndex && y != 0)).Count() > 0;
                }
            }
        }
        /// <summary>
        /// True only when exactly one concept is coded 1 (best) and exactly one is coded -1
        /// (worst).
        /// </summary>
        public bool HasBestWorstResponse
        {
            get
            {
                // For example, {1,0,-1,0} gives true, while {1,1,-1} gives false because best
                // appears twice.
                return this.Responses.Where(y => (y == 1)).Count() == 1
                    && this.Responses.Where(y => (y == -1)).Count() == 1;
            }
        }

        
        public ChoiceTask()
        {
            this.TaskLabel = string.Empty;
            this.TaskType = ChoiceTaskType.Random;
            // Counts read 0 while these are null, but HasResponse, HasResponseExcludingNone and
            // HasBestWorstResponse throw until Responses is set.
            this.Concepts = null;
            this.Responses = null;
            this.TaskWeight = 1.0;
            this.ResponseTime = 0;
            this.DualResponseChoice = DualNoneResponse.Missing;
            this.DualResponseTime = 0;
        }
        /// <summary>
        /// The counts must match before the concepts are copied.
        /// </summary>
        public static ChoiceTask Create(ConjointTask design, IEnumerable<double> responses)
        {
            // The responses sequence is enumerated here and again by ToArray below.
            if(design.NumConcepts != responses.Count())
            {
                throw new Exception("The number of responses does not equal the number of concepts.");
            }

            // The other fields keep the constructor defaults: an empty label, the Random type and
            // a weight of 1.
            ChoiceTask task = new ChoiceTask() { Concepts = new double[design.NumConcepts, design.NumAttributes] };
            for(int i = 0; i < design.NumConcepts; i++)
            {
                for(int j = 0; j < design.NumAttributes; j++)
                {
                    task[i, j] = design[i, j];
                }
            }
            task.Responses = responses.ToArray();
            return task;
        }

        public CBCData.ChoiceTaskListItem ToListItem()
        {
            // Only Random tasks are included by default, so fixed tasks start excluded.
            return new CBCData.ChoiceTaskListItem(this.TaskLabel, this.TaskType, this.TaskType == ChoiceTaskType.Random);
        }
        /// <summary>
        /// This drops the concept at NoneConceptIndex. For example, 4 concepts with none gives 3.
        /// The dual response fields keep their defaults.
        /// </summary>
        public ChoiceTask CopyWithoutNone()
        {
            ChoiceTask newTask = new ChoiceTask()
            {
                TaskLabel = string.Copy(this.TaskLabel),
                TaskType = this.TaskType,
                TaskWeight = this.TaskWeight,
                ResponseTime = this.ResponseTime,
            };

            // Subtracts a row only when a none row exists, so a task without one is copied whole.
            int iNumConcepts = this.NumConcepts - (this.HasNoneConcept ? 1 : 0);
            // Read once before the loop, because the scan rebuilds every row's list.
            int iNoneIndex = this.NoneConceptIndex;

            newTask.Concepts = new double[iNumConcepts, this.NumAttributes];
            newTask.Responses = new double[iNumConcepts];

            for (int i = 0; i < iNumConcepts; i++)
            {
                // Rows from the none index onward read one position further down. For example,
                // with 4 concepts and none at index 1, new rows 0, 1 and 2 read source rows 0, 2
                // and 3; with no none row the index is -1 and the mapping is the identity.
                int iSource = (iNoneIndex >= 0 && i >= iNoneIndex) ? i + 1 : i;
                for (int j = 0; j < newTask.NumAttributes; j++)
                {
                    newTask[i, j] = this[iSource, j];
                }
                // Responses shift by the same mapping, so they stay aligned with their concepts;
                // Responses must be at least NumConcepts long.
                newTask.Responses[i] = this.Responses[iSource];
            }

            return newTask;
        }
        /// <summary>
        /// Worst answers (-1) become 0; every other response is copied unchanged.
        /// </summary>
        public ChoiceTask CopyWithoutWorst()
        {
            ChoiceTask newTask = new ChoiceTask()
            {
                TaskLabel = string.Copy(this.TaskLabel),
                TaskType = this.TaskType,
                TaskWeight = this.TaskWeight,
                ResponseTime = this.ResponseTime,
                DualResponseChoice = this.DualResponseChoice,
                DualResponseTime = this.DualResponseTime,
                Concepts = new double[this.NumConcepts,this.NumAttributes],
                Responses = new double[this.NumConcepts]
            };

            for (int i = 0; i < this.NumConcepts; i++)
            {
                for (int j = 0; j < newTask.NumAttributes; j++)
                {
                    newTask[i, j] = this[i, j];
                }

                // The new Responses array starts filled with zeros, so skipping a -1 leaves 0
                // there. For example, {1,0,-1} becomes {1,0,0}.
                if (this.Responses[i] != -1)
                {
                    newTask.Responses[i] = this.Responses[i];
                }
            }

            return newTask;
        }
        /// <summary>
        /// Only worst answers are kept, recoded to 1; every other response becomes 0.
        /// </summary>
        public ChoiceTask CopyWithoutBest()
        {
            ChoiceTask newTask = new ChoiceTask()
            {
                TaskLabel = string.Copy(this.TaskLabel),
                TaskType = this.TaskType,
                TaskWeight = this.TaskWeight,
                ResponseTime = this.ResponseTime,
                DualResponseChoice = this.DualResponseChoice,
                DualResponseTime = this.DualResponseTime,
                Concepts = new double[this.NumConcepts, this.NumAttributes],
                Responses = new double[this.NumConcepts]
            };

            for (int i = 0; i < this.NumConcepts; i++)
            {
                for (int j = 0; j < newTask.NumAttributes; j++)
                {
                    newTask[i, j] = this[i, j];
                }

                // Only -1 is written, so best answers and blanks stay at the zero the new array
                // starts with. For example, {1,0,-1} becomes {0,0,1}.
                if (this.Responses[i] == -1)
                {
                    newTask.Responses[i] = 1;
                }
            }

            return newTask;
        }
    }
}
