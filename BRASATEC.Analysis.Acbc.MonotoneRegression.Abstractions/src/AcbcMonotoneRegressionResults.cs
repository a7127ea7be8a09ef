/*
 * Pairs a utilities source with a results string; both properties are settable.
 */
namespace BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions
{
    public class AcbcMonotoneRegressionResults
    {
        public IAcbcMonotoneRegressionUtilities Utilities { get; set; }

        public string Results { get; set; }
    }
}
