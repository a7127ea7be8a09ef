/*
 * Holds one respondent: an ID, a list of numeric demographic values and a list of choice tasks.
 * The array properties hand out copies of the lists. Create builds a respondent from an ID and a
 * task sequence, and AddTask appends further tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.CBC
{
    public class CBCRespondent
    {
        public string ID { get; set; }
        private List<double> _demographics = new List<double>();
        public int DemographicCount
        {
            get
            {
                return this._demographics.Count;
            }
        }
        /// <summary>
        /// The getter returns a copy, and the setter copies the given array into a new list, so
        /// later edits to either array do not reach the respondent. A null value throws
        /// ArgumentNullException.
        /// </summary>
        public double[] Demographics
        {
            get
            {
                return this._demographics.ToArray();
            }
            set
            {
                this._demographics = new List<double>(value);
            }
        }
        private List<ChoiceTask> _tasks = new List<ChoiceTask>();
        public int TaskCount
        {
            get
            {
                return this._tasks.Count;
            }
        }
        /// <summary>
        /// Throws when there are no tasks. Otherwise it is true only when every task has a none
        /// concept, so one task without one makes it false.
        /// </summary>
        public bool TasksHaveNoneOption
        {
            get
            {
                if (this._tasks.Count == 0)
                {
                    throw new Exception("The respondent has no tasks.");
                }

                return this._tasks.All(t => t.HasNoneConcept);
            }
        }
        public ChoiceTask[] Tasks
        {
            get
            {
                return this._tasks.ToArray();
            }
        }

        public CBCRespondent() { }
        /// <summary>
        /// A null task sequence makes AddRange throw ArgumentNullException.
        /// </summary>
        public static CBCRespondent Create(string id, IEnumerable<ChoiceTask> tasks)
        {
            CBCRespondent resp = new CBCRespondent() { ID = id.Copy() };
            resp._tasks.AddRange(tasks);
            return resp;
        }

        public void AddTask(ChoiceTask task)
        {
            this._tasks.Add(task);
        }
    }
}
