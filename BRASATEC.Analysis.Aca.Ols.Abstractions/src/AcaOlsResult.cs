/*
 * Bundles a utilities source with a results string in one container whose properties are both
 * settable.
 */
namespace BRASATEC.Analysis.Aca.Ols.Abstractions
{
    public class AcaOlsResult
    {
        public IAcaOlsUtilities Utilities { get; set; }
        public string Results { get; set; }
    }
}
