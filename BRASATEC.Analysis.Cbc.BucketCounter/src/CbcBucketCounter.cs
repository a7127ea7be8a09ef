/*
 * Accumulates per-concept choice counts across respondents' choice tasks and renders them as a
 * plain-text table or as cells on a report grid. The constructor fixes the response type, none
 * mode, optional per-task include filter and build options. Tally is then called once per
 * respondent: each included task may have its none, worst or best answer stripped, and is then
 * routed by none mode to one of three tally routines. Bucket lists grow to the widest task seen,
 * with slot 0 reserved for the none concept and concepts starting at slot 1, except the
 * dual-response counts, which are zero-based. Report and ReportToGrid read the accumulated lists
 * and pick the same one of three layouts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cbc.BucketCounter {
	/// <summary>
	/// Totals only ever grow: nothing in the class clears the lists, so one instance accumulates
	/// everything passed to Tally.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class CbcBucketCounter {
		/// <summary>
		/// Each getter returns a new array from ToArray, so the caller holds a snapshot that later
		/// Tally calls do not change.
		/// </summary>
		public double[] ConceptChosen => _conceptChosen.ToArray();
		public double[] ConceptChosenBest => _conceptChosenBest.ToArray();
		public double[] ConceptChosenWorst => _conceptChosenWorst.ToArray();
		public int[] DualResponseWouldChoose => _dualResponseWouldChoose.ToArray();
		public int[] DualResponseWouldNotChoose => _dualResponseWouldNotChoose.ToArray();
		public int[] DualResponseMissing => _dualResponseMissing.ToArray();
		/// <summary>
		/// Adds the three dual-response lists per concept. TallyDualResponse always extends all
		/// three together, so they share a length. Before any dual-response tally the result is an
		/// empty array.
		/// </summary>
		public int[] DualResponseTotal {
			get {
				int[] total = new int[_dualResponseWouldChoose.Count];
				for (int i = 0; i < total.Length; i++) {
					total[i] = _dualResponseWouldChoose[i] + _dualResponseWouldNotChoose[i] + _dualResponseMissing[i];
				}

				return total;
			}
		}

		private CbcChoiceTaskResponseType _responseType;
		private CbcChoiceTaskNoneOption _noneOption = CbcChoiceTaskNoneOption.NotPresent;
		/// <summary>
		/// May be null, in which case every task is included; otherwise it is indexed by task
		/// position and must line up with the respondent's tasks.
		/// </summary>
		private ICbcChoiceTaskListItemList _taskFilterInfo;
		private CbcBuildRespondentOptions _buildOptions = CbcBuildRespondentOptions.None;

		/// <summary>
		/// Index 0 collects the none concept's share and index k the k-th remaining concept. Best
		/// and worst lists are always extended together, so they keep equal lengths.
		/// </summary>
		private List<double> _conceptChosen = new List<double>();
		private List<double> _conceptChosenBest = new List<double>();
		private List<double> _conceptChosenWorst = new List<double>();
		/// <summary>
		/// Zero-based, one entry per concept position, with no none slot.
		/// </summary>
		private List<int> _dualResponseWouldChoose = new List<int>();
		private List<int> _dualResponseWouldNotChoose = new List<int>();
		private List<int> _dualResponseMissing = new List<int>();

		public CbcBucketCounter(
			CbcChoiceTaskResponseType response,
			CbcChoiceTaskNoneOption none,
			ICbcChoiceTaskListItemList taskfilters,
			CbcBuildRespondentOptions options = CbcBuildRespondentOptions.None) {
			// RemoveNone overrides the none mode given, so every later check sees NotPresent and
			// tallies with the NotPresent layout.
			if ((options & CbcBuildRespondentOptions.RemoveNone) == CbcBuildRespondentOptions.RemoveNone) {
				none = CbcChoiceTaskNoneOption.NotPresent;
			}

			_responseType = response;
			_noneOption = none;
			_taskFilterInfo = taskfilters;
			_buildOptions = options;
		}

		/// <summary>
		/// Walks one respondent's tasks in order. Stripping runs in a fixed order before routing:
		/// none first, then worst, then best.
		/// </summary>
		public void Tally(CbcRespondent resp) {
			for (int i = 0; i < resp.TaskCount; i++) {
				// With a null filter this compares null to false, which is false, so the task is
				// kept.
				if (_taskFilterInfo?[i].IncludeTask == false) {
					continue;
				}

				var task = resp.Tasks[i];
				// With RemoveNone set, the constructor has already made the mode NotPresent, so the
				// task's own none concept index decides whether there is a none to strip.
				if (task.NoneConceptIndex > -1 && (_buildOptions & CbcBuildRespondentOptions.RemoveNone) == CbcBuildRespondentOptions.RemoveNone) {
					task = task.CopyWithoutNone();
				}

				// Worst and best stripping apply only to best-worst tasks; other response types
				// ignore these options.
				if (_responseType == CbcChoiceTaskResponseType.BestWorst && (_buildOptions & CbcBuildRespondentOptions.RemoveWorst) == CbcBuildRespondentOptions.RemoveWorst) {
					task = task.CopyWithoutWorst();
				}

				if (_responseType == CbcChoiceTaskResponseType.BestWorst && (_buildOptions & CbcBuildRespondentOptions.RemoveBest) == CbcBuildRespondentOptions.RemoveBest) {
					task = task.CopyWithoutBest();
				}

				// A none mode outside these three cases matches nothing, and the task is not
				// tallied.
				switch (_noneOption) {
					case CbcChoiceTaskNoneOption.NotPresent:
						this.TallyNoNone(task);
						break;
					case CbcChoiceTaskNoneOption.Present:
						this.TallyNone(task);
						break;
					case CbcChoiceTaskNoneOption.DualResponse:
						this.TallyDualResponse(task);
						break;
				}
			}
		}

		/// <summary>
		/// Text form of the totals. Concept rows come from buckets 1 and up, and the NONE row from
		/// bucket 0 is printed last, only in Present mode. The dual-response layout wins whenever
		/// that mode is active.
		/// </summary>
		public string Report {
			get {
				var sb = new StringBuilder();
				if (_noneOption == CbcChoiceTaskNoneOption.DualResponse && (_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone) {
					sb.AppendLine("Total number of dual response choices in each response category:\nConcept      'Would Choose' 'Would Not Choose'       'Missing'           Total");
					sb.AppendLine("------------------------------------------------------------------------");
					// Rows are labelled i + 1 because the dual-response lists start at concept 0.
					for (int i = 0; i < this.DualResponseTotal.Length; i++) {
						int wouldChoose = _dualResponseWouldChoose[i];
						int wouldNotChoose = _dualResponseWouldNotChoose[i];
						int missing = _dualResponseMissing[i];
						sb.AppendLine(
							"{0,8} {1,15} {2,15} {3,15} {4,15}",
							i + 1,
							wouldChoose,
							wouldNotChoose,
							missing,
							this.DualResponseTotal[i]);
					}
				}
				else if (_responseType == CbcChoiceTaskResponseType.BestWorst) {
					// Make sure we don't divde by zero
					double sumBest = double.Epsilon + _conceptChosenBest.Sum();
					double sumWorst = double.Epsilon + _conceptChosenWorst.Sum();
					// Bucket 0 is part of the sum, so in Present mode the concept and NONE
					// percentages add up to 100. With nothing tallied, 0 / Epsilon gives 0 percent
					// rather than NaN.
					sb.AppendLine("Total number of choices in each response category:");
					sb.AppendLine("Concept     Number  Percent   Number  Percent");
					sb.AppendLine("                 Best             Worst");
					sb.AppendLine("-----------------------------------------------------");
					// Under RemoveBest the best columns print as zero, and the counts held in the
					// best buckets fill the worst columns.
					if ((_buildOptions & CbcBuildRespondentOptions.RemoveBest) == CbcBuildRespondentOptions.RemoveBest) {
						// The loop starts at 1 because bucket 0 is printed separately as the NONE
						// row, and only in Present mode.
						for (int i = 1; i < _conceptChosenBest.Count; i++) {
							sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%{3,9:F1}{4,8:F2}%", i, 0.0, 0.0, _conceptChosenBest[i], (_conceptChosenBest[i] / sumBest) * 100);
						}

						if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
							sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%{2,9:F1}{3,8:F2}%", 0.0, 0.0, _conceptChosenBest[0], (_conceptChosenBest[0] / sumBest) * 100);
						}
					}
					else {
						for (int i = 1; i < _conceptChosenBest.Count; i++) {
							// Example: best buckets [0, 3, 1] sum to 4, so concept 1 prints 3.0
							// and 75.00% and concept 2 prints 1.0 and 25.00%.
							sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%{3,9:F1}{4,8:F2}%", i, _conceptChosenBest[i], (_conceptChosenBest[i] / sumBest) * 100, _conceptChosenWorst[i], (_conceptChosenWorst[i] / sumWorst) * 100);
						}

						if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
							sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%{2,9:F1}{3,8:F2}%", _conceptChosenBest[0], (_conceptChosenBest[0] / sumBest) * 100, _conceptChosenWorst[0], (_conceptChosenWorst[0] / sumWorst) * 100);
						}
					}
				}
				else {
					// Make sure we don't divde by zero
					double total = double.Epsilon + _conceptChosen.Sum();
					sb.AppendLine("Total number of choices in each response category:");
					sb.AppendLine("Concept     Number  Percent");
					sb.AppendLine("-----------------------------------------------------");
					// Shares can be fractional. Buckets [0, 1.5, 0.5] print concept 1 as 1.5 and
					// 75.00%.
					for (int i = 1; i < _conceptChosen.Count; i++) {
						sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%", i, _conceptChosen[i], (_conceptChosen[i] / total) * 100);
					}

					if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
						sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%", _conceptChosen[0], (_conceptChosen[0] / total) * 100);
					}
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Writes the same three layouts as Report, one Write per cell and a LineFeed after each
		/// row. Numbers are passed as raw values rather than preformatted text, so rounding is left
		/// to the grid.
		/// </summary>
		public void ReportToGrid(IReportGrid grid) {
			if (_noneOption == CbcChoiceTaskNoneOption.DualResponse && (_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone) {
				grid.Write("Total number of dual response choices in each response category:");
				grid.LineFeed();
				grid.Write("Concept", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("'Would Choose'", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("'Would Not Choose'", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("'Missing'", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Total", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.LineFeed();
				for (int i = 0; i < this.DualResponseTotal.Length; i++) {
					int wouldChoose = _dualResponseWouldChoose[i];
					int wouldNotChoose = _dualResponseWouldNotChoose[i];
					int missing = _dualResponseMissing[i];
					grid.Write(i + 1, alignment: ReportGridAlignment.Right);
					grid.Write(wouldChoose, alignment: ReportGridAlignment.Right);
					grid.Write(wouldNotChoose, alignment: ReportGridAlignment.Right);
					grid.Write(missing, alignment: ReportGridAlignment.Right);
					grid.Write(this.DualResponseTotal[i], alignment: ReportGridAlignment.Right);
					grid.LineFeed();
				}
			}
			else if (_responseType == CbcChoiceTaskResponseType.BestWorst) {
				// Make sure we don't divde by zero
				double sumBest = double.Epsilon + _conceptChosenBest.Sum();
				double sumWorst = double.Epsilon + _conceptChosenWorst.Sum();
				grid.Write("Total number of choices in each response category:");
				grid.LineFeed();
				grid.Write("Concept", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Number Best", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Percent Best", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Number Worst", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Percent Worst", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.LineFeed();
				// Mirrors Report: best cells are zero and the best-bucket counts go under the
				// worst headers.
				if ((_buildOptions & CbcBuildRespondentOptions.RemoveBest) == CbcBuildRespondentOptions.RemoveBest) {
					for (int i = 1; i < _conceptChosenBest.Count; i++) {
						grid.Write(i, alignment: ReportGridAlignment.Right);
						grid.Write(0.0, alignment: ReportGridAlignment.Right);
						grid.Write(0.0, alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenBest[i], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenBest[i] / sumBest) * 100, alignment: ReportGridAlignment.Right);
						grid.LineFeed();
					}

					if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
						grid.Write("NONE", alignment: ReportGridAlignment.Right);
						grid.Write(0.0, alignment: ReportGridAlignment.Right);
						grid.Write(0.0, alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenBest[0], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenBest[0] / sumBest) * 100, alignment: ReportGridAlignment.Right);
						grid.LineFeed();
					}
				}
				else {
					for (int i = 1; i < _conceptChosenBest.Count; i++) {
						grid.Write(i, alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenBest[i], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenBest[i] / sumBest) * 100, alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenWorst[i], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenWorst[i] / sumWorst) * 100, alignment: ReportGridAlignment.Right);
						grid.LineFeed();
					}

					if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
						grid.Write("NONE", alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenBest[0], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenBest[0] / sumBest) * 100, alignment: ReportGridAlignment.Right);
						grid.Write(_conceptChosenWorst[0], alignment: ReportGridAlignment.Right);
						grid.Write((_conceptChosenWorst[0] / sumWorst) * 100, alignment: ReportGridAlignment.Right);
						grid.LineFeed();
					}
				}
			}
			else {
				// Make sure we don't divde by zero
				double total = double.Epsilon + _conceptChosen.Sum();
				grid.Write("Total number of choices in each response category:");
				grid.LineFeed();
				grid.Write("Concept", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Number", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.Write("Percent", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.RowHeader);
				grid.LineFeed();
				// Row labels start at 1 to match Report; bucket 0 only appears as the NONE row
				// below.
				for (int i = 1; i < _conceptChosen.Count; i++) {
					grid.Write(i, alignment: ReportGridAlignment.Right);
					grid.Write(_conceptChosen[i], alignment: ReportGridAlignment.Right);
					grid.Write((_conceptChosen[i] / total) * 100, alignment: ReportGridAlignment.Right);
					grid.LineFeed();
				}

				if ((_buildOptions & CbcBuildRespondentOptions.RemoveNone) != CbcBuildRespondentOptions.RemoveNone && _noneOption == CbcChoiceTaskNoneOption.Present) {
					grid.Write("NONE", alignment: ReportGridAlignment.Right);
					grid.Write(_conceptChosen[0], alignment: ReportGridAlignment.Right);
					grid.Write((_conceptChosen[0] / total) * 100, alignment: ReportGridAlignment.Right);
					grid.LineFeed();
				}
			}
		}

		/// <summary>
		/// Spreads a task's responses over buckets 1..n in proportion to their share of the
		/// response sum, so each answered task adds 1.0 in total. Example: responses {0, 2, 2} sum
		/// to 4, so buckets 2 and 3 each gain 0.5.
		/// </summary>
		private void TallyNoNone(CbcChoiceTask task) {
			if (_responseType == CbcChoiceTaskResponseType.BestWorst) {
				this.TallyBestWorst(task);
				return;
			}

			if (!task.HasResponse) {
				return; // For the 'NotPresent' case, if there were no responses, there are no choices tallied
			}

			int n = task.NumConcepts;
			this.ExtendLength(ref _conceptChosen, n + 1);
			double sumChoices = task.Responses.Sum();
			// A zero sum leaves the buckets padded but unchanged instead of dividing by zero.
			if (sumChoices != 0.0) {
				for (int i = 0; i < n; i++) {
					_conceptChosen[i + 1] += task.Responses[i] / sumChoices;
				}
			}
		}

		/// <summary>
		/// Like TallyNoNone, except the none concept's share goes to bucket 0 and later concepts
		/// close up over its slot. Example: n = 4, none at index 2, responses {0, 0, 1, 0}:
		/// concepts 0, 1 and 3 map to buckets 1, 2 and 3, and bucket 0 gains 1.0.
		/// </summary>
		private void TallyNone(CbcChoiceTask task) {
			if (_responseType == CbcChoiceTaskResponseType.BestWorst) {
				this.TallyBestWorst(task);
				return;
			}

			if (!task.HasResponse) {
				return; // For the 'Present' case, if there were no responses, there are no choices tallied
			}

			int n = task.NumConcepts;
			// Only n slots are needed because the none concept moves to bucket 0 instead of taking
			// a slot of its own. A task without a none concept needs n + 1.
			this.ExtendLength(ref _conceptChosen, task.NoneConceptIndex > -1 ? n : n + 1);

			double sumChoices = task.Responses.Sum();
			if (sumChoices != 0.0) {
				int filterIndex = 0;
				int bucketIndex = 1;
				// bucketIndex advances only for non-none concepts, which is what closes the gap
				// left by the none.
				while (filterIndex < n) {
					if (filterIndex != task.NoneConceptIndex) {
						_conceptChosen[bucketIndex++] += task.Responses[filterIndex] / sumChoices;
					}

					++filterIndex;
				}

				if (task.NoneConceptIndex > -1) {
					_conceptChosen[0] += task.Responses[task.NoneConceptIndex] / sumChoices;
				}
			}
		}

		/// <summary>
		/// Counts each response exactly equal to 1.0 under the category named by the task's
		/// follow-up answer. A best-worst task goes through TallyBestWorst first and, with no early
		/// return, is also counted here.
		/// </summary>
		private void TallyDualResponse(CbcChoiceTask task) {
			if (_responseType == CbcChoiceTaskResponseType.BestWorst) {
				this.TallyBestWorst(task);
			}

			// For the DualResponse case, a person can answer zero responses and zero/one option(s) will be included
			// Hence, every choice will be recorded if someone fills out this section
			int n = task.NumConcepts;
			this.ExtendLength(ref _dualResponseWouldChoose, n);
			this.ExtendLength(ref _dualResponseWouldNotChoose, n);
			this.ExtendLength(ref _dualResponseMissing, n);
			// A follow-up value outside the three cases counts nothing, though the lists have
			// already been extended.
			switch (task.DualResponseChoice) {
				case CbcDualNoneResponse.WouldChoose:
					for (int i = 0; i < n; i++) {
						if (task.Responses[i] == 1.0) {
							++_dualResponseWouldChoose[i];
						}
					}

					break;
				case CbcDualNoneResponse.WouldNotChoose:
					for (int i = 0; i < n; i++) {
						if (task.Responses[i] == 1.0) {
							++_dualResponseWouldNotChoose[i];
						}
					}

					break;
				case CbcDualNoneResponse.Missing:
					for (int i = 0; i < n; i++) {
						if (task.Responses[i] == 1.0) {
							++_dualResponseMissing[i];
						}
					}

					break;
			}
		}

		/// <summary>
		/// Counts one whole choice for the first response equal to 1.0 as best and the first equal
		/// to -1.0 as worst. An IndexOf result of -1 means no such answer, and nothing is added.
		/// </summary>
		private void TallyBestWorst(CbcChoiceTask task) {
			if (_noneOption == CbcChoiceTaskNoneOption.Present) {
				int n = task.NumConcepts;

				// A task without a none concept puts its last concept in bucket n.
				this.ExtendLength(ref _conceptChosenBest, task.NoneConceptIndex > -1 ? n : n + 1);
				int bestIndex = task.Responses.IndexOf(r => r == 1.0);
				if (bestIndex != -1) {
					if (bestIndex == task.NoneConceptIndex) // Strange case, but can happen
                    {
						_conceptChosenBest[0] += 1.0;
					}
					else {
						// Concepts after the none close up over its slot, as in TallyNone.
						_conceptChosenBest[task.NoneConceptIndex > -1 && bestIndex > task.NoneConceptIndex ? bestIndex : bestIndex + 1] += 1.0;
					}
				}

				this.ExtendLength(ref _conceptChosenWorst, task.NoneConceptIndex > -1 ? n : n + 1);
				var worstIndex = task.Responses.IndexOf(r => r == -1.0);
				if (worstIndex != -1) {
					if (worstIndex == task.NoneConceptIndex) // Strange case, but can happen
                    {
						_conceptChosenWorst[0] += 1.0;
					}
					else {
						_conceptChosenWorst[task.NoneConceptIndex > -1 && worstIndex > task.NoneConceptIndex ? worstIndex : worstIndex + 1] += 1.0;
					}
				}
			}
			else {
				// Outside Present mode, any none concept still in the task is counted like other
				// concepts, at bucket index + 1.
				int n = task.NumConcepts;

				// For the 'NotPresent' case, any non-filtered concept will add an entry in the list
				this.ExtendLength(ref _conceptChosenBest, n + 1);
				var bestIndex = task.Responses.IndexOf(r => r == 1.0);
				if (bestIndex != -1) {
					_conceptChosenBest[bestIndex + 1] += 1.0;
				}

				this.ExtendLength(ref _conceptChosenWorst, n + 1);
				var worstIndex = task.Responses.IndexOf(r => r == -1.0);
				if (worstIndex != -1) {
					_conceptChosenWorst[worstIndex + 1] += 1.0;
				}
			}
		}

		/// <summary>
		/// Only grows a list, padding with zeros. It never shrinks, so a narrower task after a
		/// wider one leaves the higher buckets' totals in place.
		/// </summary>
		private void ExtendLength(ref List<double> lst, int length) {
			while (lst.Count < length) {
				lst.Add(0.0);
			}
		}

		private void ExtendLength(ref List<int> lst, int length) {
			while (lst.Count < length) {
				lst.Add(0);
			}
		}
	}
}
