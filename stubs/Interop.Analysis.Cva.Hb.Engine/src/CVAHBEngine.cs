// Stand-in for the COM CVA/HB engine's interop type CVAHBEngine (the interop assembly is not available here).
// Only the member the callers use; nothing implements it, so an engine can only come from the installed COM
// component (created by CLSID), and without it every CVA HB run fails with the creation error.
namespace Interop.Analysis.Cva.Hb.Engine.CoCvaHbEngine
{
    /// <summary>
    /// The CVA/HB estimation engine: estimates utilities from a build file, reporting through the evaluator.
    /// </summary>
    public interface CVAHBEngine
    {
        bool Estimate(string bstrBuildFile, BRASATEC.Analysis.LegacyHb.IUtilityGraph pEvaluator);
    }
}
