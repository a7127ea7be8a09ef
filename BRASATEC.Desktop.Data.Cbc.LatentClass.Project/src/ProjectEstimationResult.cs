/*
 * Holds latent class CBC results in an operation result that starts with Success status and null
 * for both other base arguments, plus a report grid.
 */
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
	public class ProjectEstimationResult : OperationResult<ICbcLatentClassResults>
	{
		public ReportGridData BuildReport { get; set; }

		public ProjectEstimationResult():base(OperationResultStatus.Success, null, null)
		{ }
	}
}
