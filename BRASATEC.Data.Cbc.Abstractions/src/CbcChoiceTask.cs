/*
 * Holds one choice task as a concept-by-attribute matrix with one response value per concept, plus
 * label, type, weight and timing data. Create fills it from a design task and a response list. The
 * other members read that data: an all-zero concept row counts as the none option, and response
 * values of 1 and -1 mark best and worst picks. The Copy methods build new tasks that drop the
 * none row or rewrite the responses, reading rows through the indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.Cbc.Abstractions {
	public class CbcChoiceTask {
        public string TaskLabel { get; set; }
        public CbcChoiceTaskType TaskType { get; set; }
        public double[][] Concepts { get; set; } // 1 task has [ConceptCount][AttributeCount] concepts
        public double[] Responses { get; set; }
        public double TaskWeight { get; set; }
        public int ResponseTime { get; set; }
        public CbcDualNoneResponse DualResponseChoice { get; set; }
        public int DualResponseTime { get; set; }

        public int NumConcepts {
            get { return Concepts != null ? Concepts.RowCount() : 0; }
        }

        public int NumAttributes {
            get { return Concepts != null ? Concepts.ColumnCount() : 0; }
        }

        public int NumResponses {
            get { return Responses != null ? Responses.Length : 0; }
        }

	    /// <summary>
	    /// Starts with no concepts or responses, weight 1, a random task and a missing dual
	    /// response, so the counts report 0 until Concepts is set.
	    /// </summary>
	    public CbcChoiceTask() {
	        TaskLabel = string.Empty;
            TaskType = CbcChoiceTaskType.Random;
	        Concepts = null;
	        Responses = null;
	        TaskWeight = 1;
	        ResponseTime = 0;
            DualResponseChoice = CbcDualNoneResponse.Missing;
            DualResponseTime = 0;
	    }

        /// <summary>
        /// Hands back the stored row array as an IList, so writes through the returned list change
        /// this task's matrix.
        /// </summary>
        public IList<double> this[int concept] {
            get { return Concepts[concept]; }
            set { Concepts[concept] = value.AsArray(); }
        }

        /// <summary>
        /// Throws when the response count differs from the design's concept count. Otherwise it
        /// copies each design cell one by one into a freshly allocated matrix.
        /// </summary>
        public static CbcChoiceTask Create(ConjointTask design, IEnumerable<double> responses) {
            if (design.ConceptCount != responses.Count()) {
                throw new Exception("The number of responses does not equal the number of concepts.");
            }

            var result = new CbcChoiceTask {
                Concepts = MatrixExtensions.AllocateMatrix<double>(design.ConceptCount, design.AttributeCount),
            };

            for (var i = 0; i < design.ConceptCount; i++) {
                for (var j = 0; j < design.AttributeCount; j++) {
                    result[i][j] = design[i][j];
                }
            }
            
            result.Responses = responses.ToArray();
            return result;
        }

        /// <summary>
        /// A concept counts as none only when every attribute value is exactly 0.
        /// </summary>
        public bool HasNoneConcept {
            get {
                for (var i = 0; i < NumConcepts; i++) {
                    if (this[i].All(x => x == 0d)) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gives the first all-zero row, or -1 when there is none, so it agrees with
        /// HasNoneConcept.
        /// </summary>
        public int NoneConceptIndex {
            get {
                for (var i = 0; i < NumConcepts; i++) {
                    if (this[i].All(x => x == 0d)) return i;
                }
                return -1;
            }
        }

        public bool HasResponse {
            get { return Responses.Count(y => y != 0d) > 0; }
        }

        /// <summary>
        /// With a none row at index 2 and responses {0, 0, 1}, only the none concept was chosen, so
        /// this is false while HasResponse is true.
        /// </summary>
        public bool HasResponseExcludingNone {
            get { return HasNoneConcept
                ? Responses.Where((y, i) => i != NoneConceptIndex && y != 0d).Count() > 0
                : HasResponse; }
        }

        /// <summary>
        /// True only for exactly one 1 and exactly one -1, so {1, -1, 0} qualifies but {1, -1, -1}
        /// does not.
        /// </summary>
        public bool HasBestWorstResponse {
            get {
                return Responses.Count(y => y == 1d) == 1
                    && Responses.Count(y => y == -1d) == 1;
            }
        }

        /// <summary>
        /// Counts any task with two or more nonzero responses that is not best-worst, so {0.5, 0.5,
        /// 0} gives true and {1, -1, 0} gives false.
        /// </summary>
        public bool HasConstantSumResponse {
            get { return !HasBestWorstResponse && Responses.Count(y => y != 0d) > 1; }
        }

        public CbcChoiceTask CopyWithoutNone() {
            var result = new CbcChoiceTask {
                TaskLabel = TaskLabel,
                TaskType = TaskType,
                TaskWeight = TaskWeight,
                ResponseTime = ResponseTime
            };
            // Drops the first none row and its response when a none row exists.
            // Dual-response fields are left at their defaults.
            var numConcepts = NumConcepts - (HasNoneConcept ? 1 : 0);
            var noneIndex = NoneConceptIndex;
            result.Concepts = MatrixExtensions.AllocateMatrix<double>(numConcepts, NumAttributes);
            result.Responses = new double[numConcepts];

            for (var i = 0; i < numConcepts; i++) {
                // Output rows from the none index onward read one row further down: with 4
                // concepts and none at 1, outputs 0, 1, 2 take rows 0, 2, 3.
                var src = (noneIndex >= 0 && i >= noneIndex) ? i + 1 : i;
                for (var j = 0; j < result.NumAttributes; j++) {
                    result[i][j] = this[src][j];
                }
                result.Responses[i] = Responses[src];
            }
            
            return result;
        }

        /// <summary>
        /// Keeps every concept row and every response except -1, which becomes 0, so {1, -1, 0}
        /// turns into {1, 0, 0}.
        /// </summary>
        public CbcChoiceTask CopyWithoutWorst() {
            var result = new CbcChoiceTask {
                TaskLabel = TaskLabel,
                TaskType = TaskType,
                TaskWeight = TaskWeight,
                ResponseTime = ResponseTime,
                DualResponseChoice = DualResponseChoice,
                DualResponseTime = DualResponseTime,
                Concepts = MatrixExtensions.AllocateMatrix<double>(NumConcepts, NumAttributes),
                Responses = new double[NumConcepts]
            };

            for (var i = 0; i < NumConcepts; i++) {
                for (var j = 0; j < result.NumAttributes; j++) {
                    result[i][j] = this[i][j];
                }

                if (Responses[i] != -1d) {
                    result.Responses[i] = Responses[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Turns each worst (-1) response into a pick of 1 and sets all others to 0, so {1, -1, 0}
        /// becomes {0, 1, 0}.
        /// </summary>
        public CbcChoiceTask CopyWithoutBest() {
            var result = new CbcChoiceTask {
                TaskLabel = TaskLabel,
                TaskType = TaskType,
                TaskWeight = TaskWeight,
                ResponseTime = ResponseTime,
                DualResponseChoice = DualResponseChoice,
                DualResponseTime = DualResponseTime,
                Concepts = MatrixExtensions.AllocateMatrix<double>(NumConcepts, NumAttributes),
                Responses = new double[NumConcepts]
            };

            for (var i = 0; i < NumConcepts; i++) {
                for (var j = 0; j < result.NumAttributes; j++) {
                    result[i][j] = this[i][j];
                }

                if (Responses[i] == -1d) {
                    result.Responses[i] = 1d;
                }
            }

            return result;
        }
    }
}
