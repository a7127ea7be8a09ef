/*
 * Writes coded MaxDiff respondents to a plain-text choice file, and their item labels to a
 * companion ".att" file. The constructor opens the main file, overwriting it, and sets up a coder
 * from the item count, anchor method and included responses. Each AddRespondentAsync call codes
 * one respondent and appends that respondent's header, design rows and chosen row. It also updates
 * the respondent and task counters that GetReport reads. Close or Dispose releases the main
 * writer, so they must come after the last respondent is added.
 */
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace BRASATEC.Files.Writers.MaxDiff.Cho
{
	public class MaxDiffChoiceFileExport : IDisposable
	{
		private readonly string _fileName;
		private StreamWriter _writer;
		private readonly MaxDiffCodedBuild _codedBuild;

		private bool _alphaNumericIDs = false;
		private int _expandedTasksWritten = 0;
		private int _respondentsWritten = 0;
		private readonly HashSet<string> _writtenIDs = new HashSet<string>();


		public int ItemCount { get; private set; }
		public MaxDiffAnchorMethod AnchorMethod { get; private set; }
		public MaxDiffIncludedResponses Responses { get; private set; }
		public int CodedParameterCount { get; private set; }

		//----------------------------------------------------------------------------
		#region Constructors

		public MaxDiffChoiceFileExport(string fileName, int itemCount, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo)
		{
			_fileName = fileName;
			_writer = new StreamWriter(fileName, false, Encoding.ASCII);

			ItemCount = itemCount;
			AnchorMethod = anchorMethod;
			Responses = includedResponses;

			_codedBuild = new MaxDiffCodedBuild(itemCount, anchorMethod, includedResponses, missingItemInfo);
			// The coder decides the number of coded columns, and this count is written into every
			// respondent header.
			CodedParameterCount = _codedBuild.CodedParameterCount;
		}

		#endregion // Constructors


		//----------------------------------------------------------------------------
		#region Public Methods

		public async Task<OperationResult> AddRespondentAsync(MaxDiffRespondent respondent)
		{
			try
			{
				// check if respondent IDs are alpha-numeric
				_alphaNumericIDs |= !respondent.ID.IsInteger();

				MaxDiffCodedBuildRespondent codedRespondent = await _codedBuild.CodeAsync(respondent);

				// A respondent with no tasks after coding writes nothing, is not counted and
				// returns a Warning rather than a Failure.
				if (codedRespondent.Tasks.Length > 0)
				{
					string id = codedRespondent.ID;
					// The flag never resets, so once one non-integer ID is seen, this and every
					// later respondent gets a sequential number; earlier respondents keep their
					// own IDs. The number counts only written respondents, so the third written
					// gets "3", unless that ID is already written, in which case the next unused number is taken.
					if (_alphaNumericIDs)
					{
						int next = _respondentsWritten + 1;
						while (_writtenIDs.Contains(next.ToString()))
							next++;
						id = next.ToString();
					}

					// The header holds the ID, 0, the parameter count, the task count and 0. For
					// example, respondent "7" with 10 parameters and 12 tasks gives "7 0 10 12 0".
					_writer.WriteLine(String.Format("{0} 0 {1} {2} 0", id, CodedParameterCount, codedRespondent.Tasks.Length));

					foreach (MaxDiffCodedBuildRespondent.Task task in codedRespondent.Tasks)
					{
						// Each task starts with its design row count, followed by 1.
						_writer.WriteLine(String.Format("{0} 1", task.X.RowCount()));

						for (int row = 0; row < task.X.RowCount(); row++)
						{
							for (int column = 0; column < task.X.ColumnCount(); column++)
								_writer.Write(String.Format(" {0}", task.X[row][column]));

							_writer.WriteLine();
						}

						// The choice line holds the 1-based position of the first Y entry equal to
						// 1, followed by 99. For example, Y = {0, 0, 1, 0} gives "3 99".
						_writer.WriteLine(String.Format("{0} 99", task.Y.IndexOf((double y) => (y == 1)) + 1));
					}

					_expandedTasksWritten += codedRespondent.Tasks.Length;
					_respondentsWritten++;
					// The ID actually written is recorded so that later sequential numbering skips
					// it.
					_writtenIDs.Add(id);
				}
				else
				{
					return new OperationResult(OperationResultStatus.Warning, "Respondent " + codedRespondent.ID + " was skipped because there were no eligible tasks.");
				}
			}
			catch (Exception ex)
			{
				// Lines already written for this respondent stay in the file, but the counters and
				// the ID set are not updated.
				return new OperationResult(OperationResultStatus.Failure, ex.Message);
			}

			return new OperationResult();
		}

		public void WriteAttributeFile(IList<string> itemLabels)
		{
			// build list of attribute labels
			IList<string> attributeLabels = new List<string>();

			if (AnchorMethod == MaxDiffAnchorMethod.None)
			{
				// Without anchors the last item is the reference, which has no coded parameter,
				// so its label is left out of the label list.
				for (int i = 0; i < itemLabels.Count - 1; i++)
					attributeLabels.Add(itemLabels[i]);
			}
			else
			{
				for (int i = 0; i < itemLabels.Count; i++)
					attributeLabels.Add(itemLabels[i]);
			}

			// This label matches the extra coded column that the coder adds for the inferior
			// threshold.
			if (_codedBuild.HasCodedInferiorThresholdParameter)
				attributeLabels.Add("InferiorThreshold");

			// write to file
			using (StreamWriter attWriter = new StreamWriter(Path.ChangeExtension(_fileName, ".att"), false, Encoding.UTF8))
			{
				foreach (string label in attributeLabels)
				{
					// Each label becomes a five-line block: the label, a blank line, the label
					// again and two blank lines. A null or empty label is written as ":".
					attWriter.WriteLine(String.IsNullOrEmpty(label) ? ":" : label);
					attWriter.WriteLine();
					attWriter.WriteLine(String.IsNullOrEmpty(label) ? ":" : label);
					attWriter.WriteLine();
					attWriter.WriteLine();
				}
			}
		}
		/// <summary>
		/// The success branch appends to the caller's results, while the other branches replace
		/// them. The method returns false only when an exception is caught.
		/// </summary>
		public bool GetReport(ref int respondentsBuilt, ref int totalTasks, ref string results)
		{
			try
			{
				respondentsBuilt = _respondentsWritten;
				totalTasks = _expandedTasksWritten;

				if ((_respondentsWritten > 0) && (_expandedTasksWritten > 0))
				{
					results += String.Format("\nThe file '{0}' was exported successfully with {1} respondents.\n", _fileName, _respondentsWritten);
				}
				else if (_respondentsWritten == 0)
				{
					results = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
				}
				else if (_expandedTasksWritten == 0)
				{
					results = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
				}
			}
			catch (Exception ex)
			{
				results = ex.Message;
				return false;
			}

			return true;
		}
		public void Close()
		{
			// The null-conditional call and the reset to null let Close and Dispose run more than
			// once without error.
			_writer?.Close();
			_writer = null;
		}

		#endregion // Public Methods

		//----------------------------------------------------------------------------
		#region IDisposable Members

		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
