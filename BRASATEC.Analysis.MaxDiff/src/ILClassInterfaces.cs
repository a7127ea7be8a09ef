/*
 * Declares the progress, result and settings contracts for a latent class run over a range of
 * group counts from MinGroups to MaxGroups. Results give the utilities, standard errors and
 * membership for each solution. They also give each respondent's ID, weight, probabilities and
 * utilities for a chosen group count, all through ref parameters.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	public interface ILClassProgress
	{
		void ShowProgress();

		void AddMessage(string strText, double dProgress);

		bool CheckForCancel();

		void HideProgress();
	}

	public interface ILClassResults
	{
		int VariableCount { get; }
		int MinGroups { get; }
		int MaxGroups { get; }
		void GetSolution(int numgroups, ref double[][] aadUtilities, ref double[][] aadStdErrors, ref double[] adMembership);

		int RespondentCount { get; }
		void GetRespondent(int idx, int numgroups, ref string strID, ref double dWeight, ref double[] adProbabilities, ref double[] adUtilities);
	}

	public interface ILClassSettings
	{
		int MinGroups { get; }
		int MaxGroups { get; }
		int NumReplications { get; }
		int MaxIterations { get; }
		double ConvergenceLimit { get; }

		int[][] Constraints { get; }
		bool UseScaleConstraints { get; }

		bool ReportStandardErrors { get; }
		bool TabulateSolutions { get; }

		int RandomSeed { get; }
	}
}
