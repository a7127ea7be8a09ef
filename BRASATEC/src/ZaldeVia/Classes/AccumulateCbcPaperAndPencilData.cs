/*
 * Checks and tallies paper-and-pencil answers for one CBC exercise, one respondent at a time. The
 * Exercise setter must run first, because every other member reads m_oExercise. Initialize then
 * reads design identity and constant-sum limits and creates the dictionaries that later calls use.
 * NamesInAccumulateFile lists the expected field names. For each respondent, PrepRespondent clears
 * the running state, Verify checks each field and records sums or best/worst picks, and
 * FinishRespondentVerify applies the rules that span several fields. AdditionalData writes the
 * design ID field when random tasks exist.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
	public class AccumulateCbcPaperAndPencilData : IProvidePaperAndPencilData
	{
		/// <summary>
		/// The project whose questions and design files are used for verification.
		/// </summary>
		private readonly ILighthouseProject _lighthouseProject;

		public AccumulateCbcPaperAndPencilData(ILighthouseProject lighthouseProject)
		{
			_lighthouseProject = lighthouseProject;
		}

		#region Private Fields

		private bool m_bCheckConstSumTotal;

		private bool m_bWriteDesignId;
		private double m_dConstSumMaxTotal;
		private double m_dConstSumMinTotal;
		/// <summary>
		/// Running point total per task, keyed by the field name cut after its last underscore; it
		/// exists only when Initialize turned on the total check.
		/// </summary>
		private Dictionary<string, double> m_dictConstSums;
		/// <summary>
		/// Integer answer per "_b"/"_w" field for the current respondent; it is created only for
		/// best/worst exercises.
		/// </summary>
		private Dictionary<string, int> m_dictBestWorst;

		private int m_lDesignId;
		private int m_lDesignerVersion;
		private CbcExercise m_oExercise;

		#endregion

		/// <summary>
		/// Suffix that marks the extra field Verify limits to 1 or 2.
		/// </summary>
		private const string NoneEnding = "_none";

		#region IProvidePaperAndPencilData Members

		public IExercise Exercise
		{
			// The cast throws if the exercise is not a CbcExercise.
			set { m_oExercise = (CbcExercise)value; }
		}

		public void AdditionalData(ref string strName, ref string strValue)
		{
			strName = "";
			strValue = "";

			if (m_bWriteDesignId)
			{
				// If exercise ID already has CBC on the front, don't put it on again
				// For example if we are using CBC1 and have an exercise ID of CBC1, don't put it on.  If exercise ID is
				// 1 and have an exercise name of CBC, do put it on.
				string strCbcToAdd = (m_oExercise.ExerciseId.StartsWith("CBC") ? "" : "CBC");

				strName = $"sys_CBCDesignID_{m_oExercise.Name}";
				// For example, ExerciseId "1" with design ID 5 and designer version 3 gives
				// "CBC1_5_3".
				strValue = string.Format("{0}{1}_{2}_{3}", strCbcToAdd, m_oExercise.ExerciseId, m_lDesignId,
					m_lDesignerVersion);
			}
		}

		public string CsvValueToDatValue(string strName, string strValue)
		{
			return strValue;
		}

		public string FinalMessage()
		{
			return "";
		}

		public void FinishRespondentVerify(ref string strError)
		{
			// An empty error means the respondent passed.
			strError = "";

			// Check the constant sum tasks for the specified total points.
			if (m_bCheckConstSumTotal
			    && m_dictConstSums.Values.Any(dValue =>
				    (!dValue.AlmostEquals(m_dConstSumMinTotal) && dValue < m_dConstSumMinTotal)
				    || (!dValue.AlmostEquals(m_dConstSumMaxTotal) && dValue > m_dConstSumMaxTotal)))
			{
				// The bounds come from Initialize; with total 100 and both errors 5, a task
				// summing 106 or 94 is reported, while one that is only AlmostEquals to 95 or 105
				// is not.
				strError =
					"Accumulate Paper-and-Pencil encountered a CBC constant sum task in exercise '" + m_oExercise.Name +
					"' that has a total number of points allocated that is different from the exercise specifications.";
			}

			// Check Best/Worst exercises for a response where the same profile is both chosen as best and worst.
			if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
			{
				var prefix = $"{m_oExercise.Name}_";
				// Both random and fixed CBC questions count, provided their name starts with the
				// exercise name plus an underscore.
				var questions = _lighthouseProject.QuestionManager.Where(q =>
					(q.QuestionType == Modules.QuestionType.CbcRandom || q.QuestionType == Modules.QuestionType.CbcFixed)
					&& q.Name.StartsWith(prefix)).ToList();
				// A task matches only when both its best and worst fields were stored as integers
				// and are equal; a missing or blank side never matches.
				var tasks = questions.Where(question => m_dictBestWorst.TryGetValue(question.Name + "_b", out var iBest)
				                                        && m_dictBestWorst.TryGetValue(question.Name + "_w", out var iWorst)
				                                        && iBest == iWorst);
				foreach (var question in tasks)
				{
					strError =
						$"Accumulate Paper-and-Pencil encountered a CBC task ('{question.Name}') in exercise '{m_oExercise.Name}' that has the same best and worst response.";
					// Only the first matching task is reported.
					return;
				}
			}
		}

		public void Initialize(CvaPaperAndPencilResponseType enumCvaAnsType,
			MaxDiffPaperAndPencilResponseType enumMaxDiffAnsType)
		{
			// Read first design file for design ID and version.
			m_bWriteDesignId = false;
			m_lDesignId = 0;
			m_lDesignerVersion = 0;

			// Only random tasks cause a design file read, so exercises with only fixed tasks write
			// no design ID field.
			if (m_oExercise.GetTaskCount(Modules.QuestionType.CbcRandom) > 0)
			{
				m_bWriteDesignId = true;

				CbcDesignFile pFile = new CbcDesignFile(_lighthouseProject);
				pFile.ReadDesignFile(m_oExercise.GetDesignFilePath(false));

				m_lDesignId = pFile.DesignId;
				m_lDesignerVersion = pFile.DesignerVersion;
			}

			// Check to see if we need to total the given constant sum exercise point allocation tasks.
			m_bCheckConstSumTotal = false;
			// All three settings must parse as doubles, or the total check stays off and
			// m_dictConstSums is not created.
			if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.PerConcept
			    && NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.Total, out var dTotal, true)
			    && NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.ErrorOver, out var dErrorOver, true)
			    && NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.ErrorUnder, out var dErrorUnder, true))
			{
				m_bCheckConstSumTotal = true;
				// For example, Total 100, ErrorOver 10 and ErrorUnder 5 allow sums from 95 to 110.
				m_dConstSumMaxTotal = NumericHelpers.ToDouble(m_oExercise.ConstantSumSettings.Total, true)
				                      + NumericHelpers.ToDouble(m_oExercise.ConstantSumSettings.ErrorOver, true);
				m_dConstSumMinTotal = NumericHelpers.ToDouble(m_oExercise.ConstantSumSettings.Total, true)
				                      - NumericHelpers.ToDouble(m_oExercise.ConstantSumSettings.ErrorUnder, true);
				m_dictConstSums = new Dictionary<string, double>();
			}

			// Setup the dictionary to retain the best and worst selection for each task.
			if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
			{
				m_dictBestWorst = new Dictionary<string, int>();
			}
		}

		public List<string> NamesInAccumulateFile()
		{
			// The version field always comes first, ahead of every task field.
			var v_strarrRetValue = new List<string> { GetVersionName() };

			string strStart = m_oExercise.Name + "_";
			// A negative index ends the walk through questions that carry the exercise prefix.
			int nInd = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(strStart);
			while (nInd >= 0)
			{
				IQuestion oQuestion = _lighthouseProject.QuestionManager[nInd];

				// For a task "CBC_1", PerTask gives "CBC_1", plus "CBC_1_none" under dual
				// response. PerConcept with 3 concepts and a None shown gives "CBC_1_1" through
				// "CBC_1_4".
				if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.PerTask)
				{
					v_strarrRetValue.Add(oQuestion.Name);
					if (m_oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
					{
						v_strarrRetValue.Add(oQuestion.Name + NoneEnding);
					}
				}
				else if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.PerConcept)
				{
					int nNumConcepts = m_oExercise.ConceptsPerTask;
					if (m_oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
					{
						nNumConcepts += 1;
					}

					// The loop counts from zero, but the field suffixes start at 1.
					for (int nConcept = 0; nConcept <= nNumConcepts - 1; nConcept++)
					{
						v_strarrRetValue.Add(oQuestion.Name + "_" + (nConcept + 1));
					}
				}
				else if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
				{
					v_strarrRetValue.Add(oQuestion.Name + "_b");
					v_strarrRetValue.Add(oQuestion.Name + "_w");
					if (m_oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
					{
						v_strarrRetValue.Add(oQuestion.Name + NoneEnding);
					}
				}

				nInd = _lighthouseProject.QuestionManager.GetNextIdxWithPrefix(strStart, nInd);
			}

			return v_strarrRetValue;
		}

		public void PrepRespondent()
		{
			// Reset the constant sum total counters if needed.
			if (m_bCheckConstSumTotal)
			{
				// The totals and best/worst picks belong to one respondent and must not carry over
				// to the next.
				m_dictConstSums.Clear();
			}
			if (m_oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
			{
				m_dictBestWorst.Clear();
			}
		}

		public bool Verify(string strName, string strValue, ref string strReason)
		{
			strReason = "";

			// The version field is checked before the blank test because it has its own rule for
			// empty values.
			if (strName == GetVersionName())
			{
				return VerifyVersion(strValue, ref strReason);
			}

			// A blank value counts as missing data: it is accepted and adds nothing to sums or
			// best/worst picks.
			if (strValue == "")
			{
				return true;
			}

			switch (m_oExercise.ResponseType)
			{
				case CbcChoiceTaskResponseType.BestWorst:
					if (int.TryParse(strValue, out var nValue))
					{
						// A value that is not an integer is not stored, but the validation below
						// still rejects it.
						m_dictBestWorst[strName] = nValue;
					}
					return VerifyDiscreteChoiceResponse(strName, strValue, ref strReason);
				case CbcChoiceTaskResponseType.PerTask:
					return VerifyDiscreteChoiceResponse(strName, strValue, ref strReason);
				case CbcChoiceTaskResponseType.PerConcept:
					return VerifyConstSumResponse(strName, strValue, ref strReason);
				default:
					// A response type not handled here makes every non-blank answer fail.
					return false;
			}
		}

		#endregion

		private string GetVersionName()
		{
			return "sys_CBCVersion_" + m_oExercise.Name;
		}

		private bool VerifyConstSumResponse(string strName, string strValue, ref string strReason)
		{
			var validator = new NumericValidator
			{
				AllowDecimal = true,
				AllowEmpty = false,
				AllowNegative = false,
				AllowScript = false,
				Text = strValue
			};
			if (!validator.Verify())
			{
				strReason = "The value must be greater than or equal to zero.";
				return false;
			}

			if (m_bCheckConstSumTotal)
			{
				// For example, "CBC_1_3" gives the key "CBC_1_", so every concept field of one
				// task adds to a single total.
				string strKey = strName.Substring(0, strName.LastIndexOf("_") + 1);
				if (!m_dictConstSums.ContainsKey(strKey))
				{
					m_dictConstSums.Add(strKey, NumericHelpers.ToDouble(strValue, false));
				}
				else
				{
					// The existing total is replaced with the new sum.
					var doubleStored = m_dictConstSums[strKey];
					doubleStored += NumericHelpers.ToDouble(strValue, false);
					m_dictConstSums.Remove(strKey);
					m_dictConstSums.Add(strKey, doubleStored);
				}
			}

			return true;
		}

		private bool VerifyDiscreteChoiceResponse(string strName, string strValue, ref string strReason)
		{
			int nMin;
			int nMax;

			// A field ending in "_none" takes 1 or 2, whatever the concept count.
			if (strName.Substring(strName.Length - NoneEnding.Length) == NoneEnding)
			{
				nMin = 1;
				nMax = 2;
			}
			else
			{
				nMin = 1;
				// For example, 3 concepts with a None shown allows 1 to 4.
				nMax = m_oExercise.ConceptsPerTask;
				if (m_oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
				{
					nMax += 1;
				}
			}

			var validator = new NumericValidator
			{
				AllowDecimal = false,
				AllowEmpty = false,
				AllowNegative = false,
				AllowScript = false,
				Text = strValue
			};
			if (!validator.VerifyBetween(nMin, nMax))
			{
				strReason = $"The value must be an integer between {nMin} and {nMax}.  Use a blank value for missing data.";
				return false;
			}

			return true;
		}

		private bool VerifyVersion(string strValue, ref string strReason)
		{
			var validator = new NumericValidator
			{
				AllowDecimal = false,
				AllowEmpty = true,
				AllowNegative = false,
				AllowScript = false,
				Text = strValue
			};
			// Empty passes, and otherwise the value must be an integer from 1 up to the exercise's
			// design version count.
			if (!validator.VerifyBetween(1, m_oExercise.CBCDesignParams.DesignVersionCount))
			{
				strReason =
					$"The version number must be empty or an integer between 1 and the current number of versions which is {m_oExercise.CBCDesignParams.DesignVersionCount}.";
				return false;
			}

			return true;
		}
	}
}
