/*
 * Declares the contracts an empirical Bayes run works through: a data provider that also carries
 * its estimation settings, a source of per-respondent utilities and fit read by index, and a
 * progress sink polled for cancellation.
 */
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
	public interface IEmpiricalBayesUtilities
	{
		int RespondentCount { get; }

		/// <summary>
		/// Results come back through the ref parameters; because adUtilities is passed by ref, an
		/// implementation may replace the array instead of filling it.
		/// </summary>
		void GetUtilities(int idx, ref double dFit, ref double[] adUtilities);
	}

	/// <summary>
	/// Inheriting the settings interface lets one object supply both respondent data and estimation
	/// parameters.
	/// </summary>
	public interface IEmpiricalBayesDataProvider : IEmpiricalBayesSettings
	{
		IAttributeModel AttributeModel { get; }
		ChoiceTaskNoneOption NoneOption { get; }
		IEnumerable<string> VariableLabels { get; }

		int VariableCount { get; }
		int RespondentCount { get; }
		BuildRespondent GetRespondent(int idx);
		string GetRespondentID(int idx);
		double[][] GetRespondentRatings(int idx);
	}

	public interface IEmpiricalBayesSettings
	{
		int MaxDegreeOfParallelism { get; }
		int[] SolutionGroupSizes { get; }
		double Lambda { get; }
		double ParameterCutoff { get; }
		int MaxIterations { get; }
		double ConvergenceLimit { get; }
		IEnumerable<Constraint> Constraints { get; }
	}

	public interface IEmpiricalBayesProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		bool CheckForCancel();
	}
}
