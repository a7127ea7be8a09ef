using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Names of the respondent repository's system respondent-number columns.
    /// </summary>
    internal static class RespondentRepositoryColumnNameConstants
    {
        public const string RespNumName = ZaldeViaConstants.RespRecRespNum;

        public const string SequentialRespNumName = ZaldeViaConstants.RespRecSequentialRespNum;
    }
}
