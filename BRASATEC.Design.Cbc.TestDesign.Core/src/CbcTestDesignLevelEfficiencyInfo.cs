/*
 * Holds one level's legacy efficiency result: its standard error, the ideal standard error from
 * the attribute's block, and efficiency as their variance ratio. All three are fixed at
 * construction.
 */
namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    public class CbcTestDesignLevelEfficiencyInfo
    {
        public CbcTestDesignLevelEfficiencyInfo(double stdError, double idealStdError, double efficiency)
        {
            StandardError = stdError;
            IdealStandardError = idealStdError;
            Efficiency = efficiency;
        }

        public double StandardError { get; }

        public double IdealStandardError { get; }

        public double Efficiency { get; }
    }
}
