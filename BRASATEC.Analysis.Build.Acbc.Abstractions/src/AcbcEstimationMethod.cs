namespace BRASATEC.Analysis.Build.Acbc.Abstractions
{
	/// <summary>
	/// The estimation an ACBC build file is written for. Logit codes the attributes with dummy
	/// coding; MonotoneRegression codes linear and log-linear values onto 0..8.
	/// </summary>
	public enum AcbcEstimationMethod
	{
		HierarchicalBayes,
		MonotoneRegression,
		Logit
	}
}
