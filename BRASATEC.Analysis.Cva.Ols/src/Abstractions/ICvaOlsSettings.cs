/*
 * Supplies the list of constraints that the OLS estimation applies to each respondent's fitted
 * coefficients.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Cva.Constraints;

namespace BRASATEC.Analysis.Cva.Ols.Abstractions
{
	public interface ICvaOlsSettings
	{
		IList<CvaConstraint> Constraints { get; }
	}
}
