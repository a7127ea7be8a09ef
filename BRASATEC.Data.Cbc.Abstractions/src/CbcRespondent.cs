/*
 * Gathers one respondent's ID, demographic values and choice tasks. The lists are kept private,
 * and callers read them through array copies and add tasks through Create or AddTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Design;

namespace BRASATEC.Data.Cbc.Abstractions {
	public class CbcRespondent {
	    public string ID { get; set; }
	    private List<double> _demographics = new List<double>();
	    private readonly List<CbcChoiceTask> _tasks = new List<CbcChoiceTask>();

	    public int DemographicCount {
	        get { return _demographics.Count; }
	    }

	    /// <summary>
	    /// The getter returns a new array and the setter copies the input into a new list, so edits
	    /// on either side leave the respondent unchanged.
	    /// </summary>
	    public double[] Demographics {
	        get { return _demographics.ToArray(); }
            set { _demographics = new List<double>(value); }
	    }

        public int TaskCount {
            get { return _tasks.Count; }
        }

        /// <summary>
        /// Throws when there are no tasks. It is true only when every task has an all-zero concept
        /// row.
        /// </summary>
        public bool TasksHaveNoneOption {
            get {
                if (_tasks.Count == 0) {
                    throw new Exception("The respondent has no tasks.");
                }

                return _tasks.All(t => t.HasNoneConcept);
            }
        }

	    /// <summary>
	    /// This returns a new array on every read, so tasks must be added through AddTask or Create
	    /// rather than this array.
	    /// </summary>
	    public CbcChoiceTask[] Tasks {
	        get { return _tasks.ToArray(); }
	    }

	    public static CbcRespondent Create(string id, IEnumerable<CbcChoiceTask> tasks) {
	        var result = new CbcRespondent {
                ID = id
	        };
	        result._tasks.AddRange(tasks);
	        return result;
	    }

        public void AddTask(CbcChoiceTask task) {
	        _tasks.Add(task);
	    }
	}
}
