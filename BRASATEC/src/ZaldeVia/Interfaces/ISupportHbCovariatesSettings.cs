using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Implemented by analyses that expose HB covariate settings, a prior covariance matrix and a
    /// flag for using a custom matrix.
    /// </summary>
    public interface ISupportHbCovariatesSettings
    {
        CCovariatesSettings CovariatesSettings { get; }
        PriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; }
        BooleanSetting UseCustomPriorCovarianceMatrix { get; }
    }
}
