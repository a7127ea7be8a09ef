/*
 * Represents one choice task as a concepts-by-attributes matrix of level values plus one response
 * per concept, tagged with a task type that starts as Standard. Create checks that the design and
 * response counts match, allocates the matrix, copies the design cell by cell through the row
 * indexer, and then attaches the responses.
 */
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Acbc.Abstractions
{
    public class AcbcTask
    {
        
        public AcbcTaskType Type { get; set; }

        public double[][] Concepts { get; set; }
        public double[] Responses { get; set; }

        /// <summary>
        /// Each count is zero while its array is null.
        /// </summary>
        public int ConceptCount => Concepts == null ? 0 : Concepts.RowCount();
        public int AttributeCount => Concepts == null ? 0 : Concepts.ColumnCount();
        public int ResponseCount => Responses == null ? 0 : Responses.Length;

        
        public AcbcTask()
        {
            Type = AcbcTaskType.Standard;
            Concepts = null;
            Responses = null;
        }
        public static AcbcTask Create(ConjointTask design, IEnumerable<double> responses)
        {
            // The counts must match, so a three-concept design with two responses throws; the
            // responses sequence is enumerated here and again further down.
            if (design.ConceptCount != responses.Count())
            {
                throw new Exception("The number of responses does not equal the number of concepts.");
            }

            var task = new AcbcTask() { Concepts = MatrixExtensions.AllocateMatrix<double>(design.ConceptCount, design.AttributeCount) };
            for(int c = 0; c < design.ConceptCount; c++)
            {
                for(int a = 0; a < design.AttributeCount; a++)
                {
                    // The indexer's getter returns the row array itself, so this assignment writes
                    // straight into Concepts.
                    task[c][a] = design[c][a];
                }
            }

            task.Responses = responses.AsArray();

            return task;
        }

        public IList<double> this[int concept]
        {
            get
            {
                return Concepts[concept];
            }
            set
            {
                Concepts[concept] = value.AsArray();
            }
        }
        
        public bool HasResponse
        {
            get
            {
                // True when at least one response is nonzero; all-zero or empty responses give
                // false, and null Responses makes the LINQ query throw.
                return (from y in Responses where y != 0.0d select y).Count() > 0;
            }
        }
    }
}
